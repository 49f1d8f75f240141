/// <summary>
/// The QQ daily rewards of the seven days (o1 … o7; the seventh day gives three items).
/// </summary>
public class QQRewardList
{
    public QQRewardItem[] o1;
    public QQRewardItem[] o2;
    public QQRewardItem[] o3;
    public QQRewardItem[] o4;
    public QQRewardItem[] o5;
    public QQRewardItem[] o6;
    public QQRewardItem[] o7;
}
