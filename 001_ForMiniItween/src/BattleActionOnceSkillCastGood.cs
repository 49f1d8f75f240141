// Battle playback record: built by BattleProcess from a round's results, played by PetManager.
using System.Collections.Generic;

/// <summary>
/// A good effect (ice piece or body enhance) cast on the listed fighters for some rounds.
/// </summary>
public class BattleActionOnceSkillCastGood : BattleActionOnceSkill
{
    public enum WhichType
    {
        IcePiece,
        EnhanceBWH,
    }
    public int i_CurRound;
    public List<int> list_TargetID;
    public WhichType myWhichType;

    public BattleActionOnceSkillCastGood(int curRound, int skillID, List<int> targets, WhichType which) : base(skillID, BattleAction.SkillType.CastGood)
    {
        i_CurRound = curRound;
        list_TargetID = targets;
        myWhichType = which;
    }
}
