/// <summary>
/// A daily-task reward tier: the score k that earns it and what it gives.
/// </summary>
public class TaskPerDayReward
{
    public int k;
    public TaskPerDayRewardData[] d;
}
