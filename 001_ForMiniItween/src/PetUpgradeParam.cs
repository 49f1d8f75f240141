/// <summary>
/// PET_UPGRADE: the pet fed (up_petid), the pets eaten, and type: 1 levels the pet up, any other
/// value trains its passive skill.
/// </summary>
public class PetUpgradeParam
{
    public int ur_id;
    public int up_petid;
    public int[] mat_petList;
    public int type;

    public PetUpgradeParam()
    {
    }

    public PetUpgradeParam(int ur_id, int up_petid, int[] mat_petList, int type)
    {
        this.ur_id = ur_id;
        this.up_petid = up_petid;
        this.mat_petList = mat_petList;
        this.type = type;
    }
}
