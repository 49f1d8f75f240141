/// <summary>
/// One ranking reward band (PVPRankInfo table): the places minRank to maxRank (maxRank below 0 for
/// "minRank and below") earn addHonor.
/// </summary>
public class PVPRankConfig
{
    public int minRank;
    public int maxRank;
    public int addHonor;
}
