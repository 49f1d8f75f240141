/// <summary>
/// PVP_RANK_INFO: the PVP ranking.
/// </summary>
public class PvpRankInfoResponse : Response
{
    public PVPNetData data;

    public PvpRankInfoResponse()
    {
    }

    public override void handleResponse()
    {
        PVPDataManager.Instance.Receive(this, data);
    }
}
