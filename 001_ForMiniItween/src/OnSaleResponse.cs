/// <summary>
/// GET_ON_SALE: the sale offered after a lost battle (data); handed whole to OnSale.
/// </summary>
public class OnSaleResponse : Response
{
    public SaleInfo data;

    public OnSaleResponse()
    {
    }
}
