/// <summary>
/// QQDAILY_REWARD: the QQ daily reward state.
/// </summary>
public class QQDailyRewardResponse : Response
{
    public QQDailyRewardData data;

    public QQDailyRewardResponse()
    {
    }
}
