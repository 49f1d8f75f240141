/// <summary>
/// MONTHLY_REWARD: the month card's daily rewards (today's first).
/// </summary>
public class MonthlyRewardResponse : Response
{
    public MonthlyBundle[] data;

    public MonthlyRewardResponse()
    {
    }
}
