// Battle playback record: built by BattleProcess from a round's results, played by PetManager.
using System.Collections.Generic;

/// <summary>
/// Damage reflected on the attacker by a fighter's skill.
/// </summary>
public class BattleActionOnceSkillReflect : BattleActionOnceSkill
{
    public int i_AttackerIndex;
    public BattleActionOnceHurt aBAOH;

    public BattleActionOnceSkillReflect(int attackerIndex, BattleActionOnceHurt hurt, int skillID) : base(skillID, BattleAction.SkillType.Reflect)
    {
        i_AttackerIndex = attackerIndex;
        aBAOH = hurt;
    }
}
