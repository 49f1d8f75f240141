// Battle playback record: one skill inside a skill step; the subclasses carry what each kind shows.

/// <summary>One skill shown in a step: its id and the tag PetManager dispatches on.</summary>
public class BattleActionOnceSkill
{
    public int i_SkillID;
    public BattleAction.SkillType skillType;

    public BattleActionOnceSkill(int skillID, BattleAction.SkillType type)
    {
        i_SkillID = skillID;
        skillType = type;
    }
}
