/// <summary>
/// PVP_RANK_INFO: the PVP ranking; only the status is read here.
/// </summary>
public class PvpRankInfoResponse : Response
{
    public PvpRankInfoResponse()
    {
    }
}
