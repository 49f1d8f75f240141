/// <summary>
/// The player's PVP standing: place (rank, below 1 for none), score, honour, wins and fights,
/// team combat value (attack), free searches of the day (totalSCount, leftSCount) and the stone a
/// search costs once they are used up (costStone, 0 while free), unread reports (newInfoCount)
/// and the PVP task.
/// </summary>
public class PVPBaseInfo
{
    public int rank;
    public int score;
    public int honor;
    public int winCount;
    public int totalCount;
    public int attack;
    public int costStone;
    public int totalSCount;
    public int leftSCount;
    public int newInfoCount;
    public PVPTaskInfo task;
}
