// Battle playback record: built by BattleProcess from a round's results, played by PetManager.
using System.Collections.Generic;

/// <summary>
/// A heal over time on the listed fighters for some rounds.
/// </summary>
public class BattleActionOnceSkillContinueRecover : BattleActionOnceSkill
{
    public List<int> list_TargetContinueRecoverIndex;
    public int i_ContinueRecoverRounds;

    public BattleActionOnceSkillContinueRecover(List<int> targets, int skillID, int rounds) : base(skillID, BattleAction.SkillType.ContinueRecover)
    {
        list_TargetContinueRecoverIndex = targets;
        i_ContinueRecoverRounds = rounds;
    }
}
