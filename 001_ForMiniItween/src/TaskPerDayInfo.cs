/// <summary>
/// GETTASKPERDAY's data: today's tasks, the texts of tasks new to the client, the reward tiers.
/// </summary>
public class TaskPerDayInfo
{
    public TaskPerDayData[] task;
    public NewTaskData[] nw;
    public TaskPerDayReward[] gift;
}
