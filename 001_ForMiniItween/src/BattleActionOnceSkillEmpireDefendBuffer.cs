// Battle playback record: built by BattleProcess from a round's results, played by PetManager.
using System.Collections.Generic;

/// <summary>
/// The hits the empire defence sends back to the attackers.
/// </summary>
public class BattleActionOnceSkillEmpireDefendBuffer : BattleActionOnceSkill
{
    public List<BattleActionOnceHurt> list_TargetEmpire;

    public BattleActionOnceSkillEmpireDefendBuffer(int skillID, List<BattleActionOnceHurt> hurts) : base(skillID, BattleAction.SkillType.EmpireDefendBuffer)
    {
        list_TargetEmpire = hurts;
    }
}
