/// <summary>
/// Kinds of skill a skill icon shows (TALVENOSkillView.skillType): 0 active, 1 passive, as a
/// skill's booktype.
/// </summary>
public static class SkillType
{
    public const int ACTIVE = 0;
}
