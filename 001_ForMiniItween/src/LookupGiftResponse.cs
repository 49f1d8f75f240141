/// <summary>
/// LOOKUP_GIFT: a gift looked up; only the status is read.
/// </summary>
public class LookupGiftResponse : Response
{
    public LookupGiftResponse()
    {
    }
}
