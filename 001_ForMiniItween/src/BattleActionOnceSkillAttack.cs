// Battle playback record: built by BattleProcess from a round's results, played by PetManager.
using System.Collections.Generic;

/// <summary>
/// A skill attack of one element, with the hurt of each target.
/// </summary>
public class BattleActionOnceSkillAttack : BattleActionOnceSkill
{
    public BattleAction.PropertyType propertyType;
    public List<BattleActionOnceHurt> list_Hurts = new List<BattleActionOnceHurt>();
    /// <summary>Plays each attack of a batch on its own; nothing in the battle turns it on.</summary>
    public bool moreTimesEnable;

    public BattleActionOnceSkillAttack(int skillID, BattleAction.PropertyType type) : base(skillID, BattleAction.SkillType.Attack)
    {
        propertyType = type;
    }
}
