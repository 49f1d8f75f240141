/// <summary>
/// GET_YOUR_RANK: a team (1-based number) and its score, for its rank now.
/// </summary>
public class RealTimeRankParam
{
    public int ur_id;
    public int team;
    public int score;

    public RealTimeRankParam()
    {
    }

    public RealTimeRankParam(int ur_id, int team, int score)
    {
        this.ur_id = ur_id;
        this.team = team;
        this.score = score;
    }
}
