/// <summary>
/// SKILL_LEARN: a pet learned a skill book's skill.
/// </summary>
public class SkillLearnResponse : Response
{
    public LearnSkillInfo data;

    public SkillLearnResponse()
    {
    }
}
