/// <summary>
/// SHOP_ON_SALE: the stone shop's gem offers.
/// </summary>
public class ShopOnSaleResponse : Response
{
    public ItemOnSale[] data;

    public ShopOnSaleResponse()
    {
    }
}
