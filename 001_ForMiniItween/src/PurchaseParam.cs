/// <summary>
/// PURCHASE: an order paid through a third-party store, with that store's platform number.
/// </summary>
public class PurchaseParam
{
    public int ur_id;
    public string order;
    public int platform;

    public PurchaseParam()
    {
    }

    public PurchaseParam(int ur_id, string order, int platform)
    {
        this.ur_id = ur_id;
        this.order = order;
        this.platform = platform;
    }
}
