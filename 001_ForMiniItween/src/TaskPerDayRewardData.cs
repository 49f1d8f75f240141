/// <summary>
/// One item of a daily-task reward tier: its reward type t and amount d.
/// </summary>
public class TaskPerDayRewardData
{
    public int t;
    public int d;
}
