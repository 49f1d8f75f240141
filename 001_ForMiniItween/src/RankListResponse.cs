using System.Collections.Generic;

/// <summary>
/// RANK_LIST: the player ranking by team strength, the player's own row first.
/// </summary>
public class RankListResponse : Response
{
    public List<RankItemBaseData> data;

    public RankListResponse()
    {
    }
}
