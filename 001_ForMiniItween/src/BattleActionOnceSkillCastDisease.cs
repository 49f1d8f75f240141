// Battle playback record: built by BattleProcess from a round's results, played by PetManager.
using System.Collections.Generic;

/// <summary>
/// A disease cast on one fighter for some rounds.
/// </summary>
public class BattleActionOnceSkillCastDisease : BattleActionOnceSkill
{
    public int i_CurRound;
    public int i_TargetID;

    public BattleActionOnceSkillCastDisease(int curRound, int targetID, int skillID) : base(skillID, BattleAction.SkillType.CastDisease)
    {
        i_CurRound = curRound;
        i_TargetID = targetID;
    }
}
