/// <summary>
/// PVP_HISTORY_INFO: the player's PVP history.
/// </summary>
public class PvpInformationResponse : Response
{
    public PVPNetData data;

    public PvpInformationResponse()
    {
    }

    public override void handleResponse()
    {
        PVPDataManager.Instance.Receive(this, data);
    }
}
