/// <summary>
/// GETTASKREWARD: claims the daily-task reward tier reached with this many points.
/// </summary>
public class GetTaskRewardParam
{
    public int ur_id;
    public int jifen;

    public GetTaskRewardParam()
    {
    }

    public GetTaskRewardParam(int ur_id, int jifen)
    {
        this.ur_id = ur_id;
        this.jifen = jifen;
    }
}
