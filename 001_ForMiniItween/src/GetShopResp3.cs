/// <summary>
/// BUY_ITEM answered for batteries (data.type TYPE_BATTERY): the gems are taken and the batteries
/// added.
/// </summary>
public class GetShopResp3 : Response
{
    public const int TYPE_BATTERY = 3;

    public GetShopResp_3 data;

    public GetShopResp3()
    {
    }
}
