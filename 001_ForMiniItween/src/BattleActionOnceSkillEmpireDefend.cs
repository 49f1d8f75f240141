// Battle playback record: built by BattleProcess from a round's results, played by PetManager.
using System.Collections.Generic;

/// <summary>
/// The empire defence cast by one fighter, reflecting for some rounds.
/// </summary>
public class BattleActionOnceSkillEmpireDefend : BattleActionOnceSkill
{
    public int i_Index;
    public int i_RoundCount;

    public BattleActionOnceSkillEmpireDefend(int skillID, int index, int roundCount) : base(skillID, BattleAction.SkillType.EmpireDefend)
    {
        i_Index = index;
        i_RoundCount = roundCount;
    }
}
