/// <summary>
/// PVP_SHOP_INFO: the PVP shop.
/// </summary>
public class PvpShopInfoResponse : Response
{
    public PVPNetData data;

    public PvpShopInfoResponse()
    {
    }

    public override void handleResponse()
    {
        PVPDataManager.Instance.Receive(this, data);
    }
}
