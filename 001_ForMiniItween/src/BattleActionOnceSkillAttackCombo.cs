// Battle playback record: built by BattleProcess from a round's results, played by PetManager.
using System.Collections.Generic;

/// <summary>
/// A combo skill attack (op 36): one entire hurt per target.
/// </summary>
public class BattleActionOnceSkillAttackCombo : BattleActionOnceSkill
{
    public List<BattleActionOnceEntireHurt> list_Hurt = new List<BattleActionOnceEntireHurt>();

    public BattleActionOnceSkillAttackCombo(int skillID) : base(skillID, BattleAction.SkillType.AttackCombo)
    {

    }
}
