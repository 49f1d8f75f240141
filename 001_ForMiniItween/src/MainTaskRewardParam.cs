/// <summary>
/// GETMAINTASKREWARD: claims the reward of one finished main task.
/// </summary>
public class MainTaskRewardParam
{
    public int ur_id;
    public int taskId;

    public MainTaskRewardParam()
    {
    }

    public MainTaskRewardParam(int ur_id, int taskId)
    {
        this.ur_id = ur_id;
        this.taskId = taskId;
    }
}
