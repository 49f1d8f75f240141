/// <summary>
/// One item of a QQ daily reward: p what it is (a power bottle number for batteries) and n how many.
/// </summary>
public class QQRewardItem
{
    public int p;
    public int n;
}
