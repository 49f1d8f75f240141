/// <summary>
/// LIMITED_TIME_PURCHASE: a limited-time bundle bought. EventCenter reads data.at before it checks
/// the status, so both are there even in a reply that lacks them; request is the purchase it
/// answers, attached by EventCenter.
/// </summary>
public class LimitedTimePurchaseResponse : Response
{
    public LimitedTimePurchaseData data = new LimitedTimePurchaseData();
    public Request request;

    public LimitedTimePurchaseResponse()
    {
    }
}
