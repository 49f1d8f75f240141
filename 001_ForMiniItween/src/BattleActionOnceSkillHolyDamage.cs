// Battle playback record: built by BattleProcess from a round's results, played by PetManager.
using System.Collections.Generic;

/// <summary>
/// A holy-damage skill (op 61): one entire hurt per target.
/// </summary>
public class BattleActionOnceSkillHolyDamage : BattleActionOnceSkill
{
    public List<BattleActionOnceEntireHurt> list_Hurt = new List<BattleActionOnceEntireHurt>();

    public BattleActionOnceSkillHolyDamage(int skillID) : base(skillID, BattleAction.SkillType.HolyDamage)
    {

    }
}
