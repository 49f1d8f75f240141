/// <summary>
/// SKILL_LEARN: a pet learns the skill of a skill book (skill_id is the book's id).
/// </summary>
public class SkillLearnParam
{
    public int ur_id;
    public int pet_id;
    public int skill_id;

    public SkillLearnParam()
    {
    }

    public SkillLearnParam(int ur_id, int pet_id, int skill_id)
    {
        this.ur_id = ur_id;
        this.pet_id = pet_id;
        this.skill_id = skill_id;
    }
}
