/// <summary>
/// BUY_ITEM answered for coins (data.type TYPE_COIN): the coins are added and the item's gem price
/// (from the shop table) taken.
/// </summary>
public class GetShopResp1 : Response
{
    public const int TYPE_COIN = 1;

    public GetShopResp_1 data;

    public GetShopResp1()
    {
    }
}
