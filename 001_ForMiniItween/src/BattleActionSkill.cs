// Battle playback record: a batch of skills of one fighter, played together by PetManager.
using System.Collections.Generic;

/// <summary>The skills fighter i_SelfID shows in one step.</summary>
public class BattleActionSkill : BattleAction
{
    public List<BattleActionOnceSkill> skills;

    public BattleActionSkill(List<BattleActionOnceSkill> skills) : base(Type.Skill)
    {
        this.skills = skills;
    }
}
