/// <summary>
/// BUY_ITEM answered for items or pets, and PVP_SHOP_BUY: the purchase with what it gave.
/// </summary>
public class GetShopResp2 : Response
{
    public GetShopResp_2 data;

    public GetShopResp2()
    {
    }

    public override void handleResponse()
    {
        if (data != null)
        {
            SuperEVOResponse.TransNetPets(data.data);
        }
    }
}
