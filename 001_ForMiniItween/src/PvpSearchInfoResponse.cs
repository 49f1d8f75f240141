/// <summary>
/// PVP_SEARCH_INFO: PVP rivals found.
/// </summary>
public class PvpSearchInfoResponse : Response
{
    public PVPNetData data;

    public PvpSearchInfoResponse()
    {
    }

    public override void handleResponse()
    {
        PVPDataManager.Instance.Receive(this, data);
    }
}
