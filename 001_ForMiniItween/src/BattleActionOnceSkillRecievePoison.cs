// Battle playback record: built by BattleProcess from a round's results, played by PetManager.
using System.Collections.Generic;

/// <summary>
/// A poison tick received: the damage, the hp left and the rounds still to come.
/// </summary>
public class BattleActionOnceSkillRecievePoison : BattleActionOnceSkill
{
    public int i_CurRound;
    public int i_Damage;
    public int i_Hp;
    public int i_ShieldEnergy;

    public BattleActionOnceSkillRecievePoison(int curRound, int damage, int hp, int skillID, int shieldEnergy) : base(skillID, BattleAction.SkillType.RecievePoison)
    {
        i_CurRound = curRound;
        i_Damage = damage;
        i_Hp = hp;
        i_ShieldEnergy = shieldEnergy;
    }
}
