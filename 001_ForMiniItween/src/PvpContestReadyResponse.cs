/// <summary>
/// PVP_CONTEST_READY: a friend match is ready.
/// </summary>
public class PvpContestReadyResponse : Response
{
    public PVPNetData data;

    public PvpContestReadyResponse()
    {
    }

    public override void handleResponse()
    {
        PVPDataManager.Instance.Receive(this, data);
    }
}
