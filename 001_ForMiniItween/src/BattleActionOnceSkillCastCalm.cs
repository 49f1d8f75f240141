// Battle playback record: built by BattleProcess from a round's results, played by PetManager.
using System.Collections.Generic;

/// <summary>
/// An enemy calm (op 55) on the listed fighters. Read fills caster, targets and rounds.
/// </summary>
public class BattleActionOnceSkillCastCalm : BattleActionOnceSkill
{
    public int from;
    public List<int> to;
    public int round;

    public BattleActionOnceSkillCastCalm(int skillID) : base(skillID, BattleAction.SkillType.CastCalm)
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
