/// <summary>
/// One honour level (PVPLevel table): its number, name, score range and the honour it adds.
/// </summary>
public class PVPLevelInfo
{
    public int level;
    public string name;
    public int minScore;
    public int maxScore;
    public int addHonor;
}
