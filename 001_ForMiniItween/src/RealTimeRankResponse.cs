/// <summary>
/// GET_YOUR_RANK: the rank of the team asked about.
/// </summary>
public class RealTimeRankResponse : Response
{
    public RealTimeRank data;

    public RealTimeRankResponse()
    {
    }
}
