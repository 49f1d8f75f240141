/// <summary>
/// One row of the userlevel table: a player level, the total exp that completes it (the next
/// level starts there), and the level's energy cap, friend cap and team overload cap.
/// </summary>
public class LevelInformation
{
    public int level;
    public int exp;
    public int power;
    public int fd;
    public int overload;
}
