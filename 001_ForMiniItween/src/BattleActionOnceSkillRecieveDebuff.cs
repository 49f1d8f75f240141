// Battle playback record: built by BattleProcess from a round's results, played by PetManager.
using System.Collections.Generic;

/// <summary>
/// A debuff received by the acting fighter; i_DebuffIndex picks its icon.
/// </summary>
public class BattleActionOnceSkillRecieveDebuff : BattleActionOnceSkill
{
    public int i_CurRound;
    public int i_DebuffIndex;

    public BattleActionOnceSkillRecieveDebuff(int curRound, int skillID, int debuffIndex) : base(skillID, BattleAction.SkillType.RecieveOtherDebuff)
    {
        i_CurRound = curRound;
        i_DebuffIndex = debuffIndex;
    }
}
