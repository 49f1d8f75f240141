/// <summary>
/// The limited-time purchase's reply body: what it gave (at).
/// </summary>
public class LimitedTimePurchaseData
{
    public LimitedTimePurchase at = new LimitedTimePurchase();
}
