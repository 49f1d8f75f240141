/// <summary>
/// PVP_SHOP_INFO: the PVP shop; only the status is read here.
/// </summary>
public class PvpShopInfoResponse : Response
{
    public PvpShopInfoResponse()
    {
    }
}
