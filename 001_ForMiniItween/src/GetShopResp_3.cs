/// <summary>
/// A battery purchase: how many (nm) and the batteries' shop data (shopId 4, 5, 6 and the gems
/// paid).
/// </summary>
public class GetShopResp_3
{
    public int nm;
    public BuyPowerInfo data;
}
