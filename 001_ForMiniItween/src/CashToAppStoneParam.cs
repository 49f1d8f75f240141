/// <summary>
/// CASH_TO_APPSTONE / LIMITED_TIME_PURCHASE: an App Store receipt and the product it is for.
/// </summary>
public class CashToAppStoneParam
{
    public int ur_id;
    public string receipt;
    public string productId;

    public CashToAppStoneParam()
    {
    }

    public CashToAppStoneParam(int ur_id, string receipt, string productId)
    {
        this.ur_id = ur_id;
        this.receipt = receipt;
        this.productId = productId;
    }
}
