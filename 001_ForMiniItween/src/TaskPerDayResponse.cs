/// <summary>
/// GETTASKPERDAY: the player's daily tasks and their reward tiers.
/// </summary>
public class TaskPerDayResponse : Response
{
    public TaskPerDayInfo data;

    public TaskPerDayResponse()
    {
    }
}
