/// <summary>
/// GETTASKPERDAY / GETMAINTASK: the player and the highest task id the client already knows; the
/// server describes every task above it in the reply's nw list.
/// </summary>
public class TaskPerDayParam
{
    public int ur_id;
    public int max_id;

    public TaskPerDayParam()
    {
    }

    public TaskPerDayParam(int ur_id, int max_id)
    {
        this.ur_id = ur_id;
        this.max_id = max_id;
    }
}
