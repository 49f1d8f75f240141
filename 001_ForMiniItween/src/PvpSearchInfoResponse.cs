/// <summary>
/// PVP_SEARCH_INFO: PVP rivals found; only the status is read here.
/// </summary>
public class PvpSearchInfoResponse : Response
{
    public PvpSearchInfoResponse()
    {
    }
}
