/// <summary>
/// SHOP_ON_SALE: the gem offers for the player's store platform.
/// </summary>
public class ShopOnSaleParam
{
    public int ur_id;
    public int platformId;

    public ShopOnSaleParam()
    {
    }

    public ShopOnSaleParam(int ur_id, int platformId)
    {
        this.ur_id = ur_id;
        this.platformId = platformId;
    }
}
