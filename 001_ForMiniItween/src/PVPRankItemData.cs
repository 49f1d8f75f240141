/// <summary>
/// One row of the PVP ranking: the ranking row plus the player's PVP score and number of wins.
/// </summary>
public class PVPRankItemData : RankItemBaseData
{
    public int score;
    public int winCount;
}
