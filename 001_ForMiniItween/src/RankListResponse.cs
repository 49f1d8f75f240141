/// <summary>
/// RANK_LIST: the team rank lists; only the status is read here.
/// </summary>
public class RankListResponse : Response
{
    public RankListResponse()
    {
    }
}
