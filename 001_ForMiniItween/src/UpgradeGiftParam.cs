/// <summary>
/// UPGRADE_GIFT: raises one gift (talent, skill_id is the gift id) by a level.
/// </summary>
public class UpgradeGiftParam
{
    public int ur_id;
    public int skill_id;

    public UpgradeGiftParam()
    {
    }

    public UpgradeGiftParam(int ur_id, int skill_id)
    {
        this.ur_id = ur_id;
        this.skill_id = skill_id;
    }
}
