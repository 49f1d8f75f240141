/// <summary>
/// A coin purchase (type 1): data is the coins bought, propId the shop item.
/// </summary>
public class GetShopResp_1
{
    public int type;
    public int data;
    public int propId;
}
