/// <summary>
/// PVP_CONTEST_INFO: the friend matches.
/// </summary>
public class PvpContestInfoResponse : Response
{
    public PVPNetData data;

    public PvpContestInfoResponse()
    {
    }

    public override void handleResponse()
    {
        PVPDataManager.Instance.Receive(this, data);
    }
}
