// Battle playback record: built by BattleProcess from a round's results, played by PetManager.
using System.Collections.Generic;

/// <summary>
/// A roar: the hit it costs and the fighters that get its buff.
/// </summary>
public class BattleActionOnceSkillRoar : BattleActionOnceSkill
{
    public BattleActionOnceHurt aBAOH;
    public List<BattleActionOnceSkillRecieceGood> list_BAOSRG;

    public BattleActionOnceSkillRoar(int skillID, BattleActionOnceHurt hurt, List<BattleActionOnceSkillRecieceGood> benefit) : base(skillID, BattleAction.SkillType.Roar)
    {
        aBAOH = hurt;
        list_BAOSRG = benefit;
    }
}
