/// <summary>
/// LIMITED_TIME_EVENT: the limited-time bundles on offer (the first is shown).
/// </summary>
public class LimitedTimeResponse : Response
{
    public Bundle[] data;

    public LimitedTimeResponse()
    {
    }
}
