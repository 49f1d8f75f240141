/// <summary>
/// The QQ daily reward state: the week's rewards, and curDay 0 while today's is not taken.
/// </summary>
public class QQDailyRewardData
{
    public QQRewardList data;
    public int curDay;
}
