/// <summary>
/// GET_VIP_INFO / GET_LEADERBOARD: the player only.
/// </summary>
public class ShopMenuParam
{
    public int ur_id;

    public ShopMenuParam()
    {
    }

    public ShopMenuParam(int ur_id)
    {
        this.ur_id = ur_id;
    }
}
