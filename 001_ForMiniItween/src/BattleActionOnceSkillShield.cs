// Battle playback record: built by BattleProcess from a round's results, played by PetManager.
using System.Collections.Generic;

/// <summary>
/// A protection shield put on the listed fighters.
/// </summary>
public class BattleActionOnceSkillShield : BattleActionOnceSkill
{
    public List<int> list_TargetShieldIndex;

    public BattleActionOnceSkillShield(List<int> targets, int skillID) : base(skillID, BattleAction.SkillType.Shiled)
    {
        list_TargetShieldIndex = targets;
    }
}
