// Battle playback record: built by BattleProcess from a round's results, played by PetManager.
using System.Collections.Generic;

/// <summary>
/// A freeze cast on one fighter for some rounds.
/// </summary>
public class BattleActionOnceSkillCastFrozen : BattleActionOnceSkill
{
    public int i_CurRound;
    public int i_TargetID;

    public BattleActionOnceSkillCastFrozen(int curRound, int targetID, int skillID) : base(skillID, BattleAction.SkillType.CastFrozen)
    {
        i_CurRound = curRound;
        i_TargetID = targetID;
    }
}
