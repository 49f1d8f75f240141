/// <summary>
/// ANDROID_PURCHASE / LIMITED_TIME_PURCHASE: a Google Play purchase to check and credit: the order,
/// the platform, the app's store key, and the purchase data with its signature.
/// </summary>
public class AndroidPurchaseParam
{
    public int ur_id;
    public string orderId;
    public int platformId;
    public string publicKey;
    public string signature;
    public string purchaseData;

    public AndroidPurchaseParam()
    {
    }

    public AndroidPurchaseParam(int ur_id, string orderId, int platformId, string publicKey, string signature, string purchaseData)
    {
        this.ur_id = ur_id;
        this.orderId = orderId;
        this.platformId = platformId;
        this.publicKey = publicKey;
        this.signature = signature;
        this.purchaseData = purchaseData;
    }
}
