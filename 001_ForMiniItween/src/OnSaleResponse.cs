/// <summary>
/// GET_ON_SALE: the sale offered after a lost battle; handed whole to OnSale.
/// </summary>
public class OnSaleResponse : Response
{
    public OnSaleResponse()
    {
    }
}
