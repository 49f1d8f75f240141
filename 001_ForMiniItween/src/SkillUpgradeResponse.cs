/// <summary>
/// SKILL_UPGRADE: a pet's skills trained with skill books.
/// </summary>
public class SkillUpgradeResponse : Response
{
    public UpgradeSkillInfo data;

    public SkillUpgradeResponse()
    {
    }
}
