/// <summary>
/// EXTEND_PET_SLOT: the player and the pet (ur_petid) whose skill slots grow by one.
/// </summary>
public class AddNegSlotParam
{
    public int ur_id;
    public int pid;

    public AddNegSlotParam()
    {
    }

    public AddNegSlotParam(int ur_id, int pid)
    {
        this.ur_id = ur_id;
        this.pid = pid;
    }
}
