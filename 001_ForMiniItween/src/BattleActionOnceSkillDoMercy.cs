// Battle playback record: built by BattleProcess from a round's results, played by PetManager.
using System.Collections.Generic;

/// <summary>
/// A mercy mark on the listed fighters for some rounds.
/// </summary>
public class BattleActionOnceSkillDoMercy : BattleActionOnceSkill
{
    public List<int> list_TargetMercy;
    public int i_Round;

    public BattleActionOnceSkillDoMercy(List<int> targets, int skillID, int round) : base(skillID, BattleAction.SkillType.DoMercy)
    {
        list_TargetMercy = targets;
        i_Round = round;
    }
}
