/// <summary>
/// PVP_REVENGE_INFO: the rival of a revenge match.
/// </summary>
public class PvpRevengeInfoResponse : Response
{
    public PVPNetData data;

    public PvpRevengeInfoResponse()
    {
    }

    public override void handleResponse()
    {
        PVPDataManager.Instance.Receive(this, data);
    }
}
