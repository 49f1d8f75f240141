/// <summary>
/// SKILL_UPGRADE: a pet's skills are trained with skill books (their ids).
/// </summary>
public class SkillUpgradeParam
{
    public int ur_id;
    public int pet_id;
    public int[] skillIds;

    public SkillUpgradeParam()
    {
    }

    public SkillUpgradeParam(int ur_id, int pet_id, int[] skillIds)
    {
        this.ur_id = ur_id;
        this.pet_id = pet_id;
        this.skillIds = skillIds;
    }
}
