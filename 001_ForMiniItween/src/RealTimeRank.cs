/// <summary>
/// A team's rank now.
/// </summary>
public class RealTimeRank
{
    public int ranking;
}
