/// <summary>
/// QQDAILY_REWARD / QQDAILY_REWARD_GET: the player only.
/// </summary>
public class QQDailyRewardParam
{
    public int ur_id;

    public QQDailyRewardParam()
    {
    }

    public QQDailyRewardParam(int ur_id)
    {
        this.ur_id = ur_id;
    }
}
