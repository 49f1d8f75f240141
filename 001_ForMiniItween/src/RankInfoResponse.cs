/// <summary>
/// RANK_INFO: one rank list's details; only the status is read here.
/// </summary>
public class RankInfoResponse : Response
{
    public RankInfoResponse()
    {
    }
}
