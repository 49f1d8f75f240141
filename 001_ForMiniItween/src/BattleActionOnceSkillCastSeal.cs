// Battle playback record: built by BattleProcess from a round's results, played by PetManager.
using System.Collections.Generic;

/// <summary>
/// A seal cast on one fighter for some rounds.
/// </summary>
public class BattleActionOnceSkillCastSeal : BattleActionOnceSkill
{
    public int i_CurRound;
    public int i_TargetID;

    public BattleActionOnceSkillCastSeal(int curRound, int targetID, int skillID) : base(skillID, BattleAction.SkillType.CastSeal)
    {
        i_CurRound = curRound;
        i_TargetID = targetID;
    }
}
