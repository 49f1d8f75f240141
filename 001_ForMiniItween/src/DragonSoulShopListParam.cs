/// <summary>
/// DRAGONSOUL_SHOP_LIST (the player only) and DRAGONSOUL_SHOP_BUY (also the shop item bought).
/// </summary>
public class DragonSoulShopListParam
{
    public int ur_id;
    public int shopId;

    public DragonSoulShopListParam()
    {
    }

    public DragonSoulShopListParam(int ur_id)
    {
        this.ur_id = ur_id;
    }

    public DragonSoulShopListParam(int ur_id, int shopId)
    {
        this.ur_id = ur_id;
        this.shopId = shopId;
    }
}
