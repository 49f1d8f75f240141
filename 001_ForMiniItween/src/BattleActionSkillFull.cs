// Battle playback record: skills shown over the whole board (round prompts, keep-fighting heals).
using System.Collections.Generic;

/// <summary>Skills that are not one fighter's attack step: round prompts and keep-fighting effects.</summary>
public class BattleActionSkillFull : BattleAction
{
    public List<BattleActionOnceSkill> skills;

    public BattleActionSkillFull(List<BattleActionOnceSkill> skills) : base(Type.SkillFull)
    {
        this.skills = skills;
    }
}
