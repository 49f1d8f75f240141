// Battle playback record: built by BattleProcess from a round's results, played by PetManager.
using System.Collections.Generic;

/// <summary>
/// An enemy attack bonus (op 54) on the listed fighters. Read fills caster, targets and rounds.
/// </summary>
public class BattleActionOnceSkillAddAttack : BattleActionOnceSkill
{
    public int from;
    public List<int> to;
    public int round;

    public BattleActionOnceSkillAddAttack(int skillID) : base(skillID, BattleAction.SkillType.AddAttack)
    {

    }

    /// <summary>Takes caster, targets and rounds from the enemy skill message.</summary>
    public void Read(EnemyNormalSkill skill)
    {
        from = skill.pveindex;
        to = skill.affect_Pet;
        round = skill.duration;
    }
}
