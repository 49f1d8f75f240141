/// <summary>
/// Parameter of the requests that only name the player (or, for GET_PARTITION_SERVER, the
/// platform id).
/// </summary>
public class CommonParam
{
    public int ur_id;

    public CommonParam()
    {
    }

    public CommonParam(int ur_id)
    {
        this.ur_id = ur_id;
    }
}
