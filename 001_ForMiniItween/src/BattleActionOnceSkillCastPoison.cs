// Battle playback record: built by BattleProcess from a round's results, played by PetManager.
using System.Collections.Generic;

/// <summary>
/// A poison cast on one fighter for some rounds.
/// </summary>
public class BattleActionOnceSkillCastPoison : BattleActionOnceSkill
{
    public int i_CurRound;
    public int i_TargetID;

    public BattleActionOnceSkillCastPoison(int curRound, int targetID, int skillID) : base(skillID, BattleAction.SkillType.CastPoison)
    {
        i_CurRound = curRound;
        i_TargetID = targetID;
    }
}
