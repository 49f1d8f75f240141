/// <summary>
/// QQDAILY_REWARD_GET: today's QQ daily reward taken.
/// </summary>
public class QQDailyRewardGetResponse : Response
{
    public QQDailyRewardGetData data;

    public QQDailyRewardGetResponse()
    {
    }

    public override void handleResponse()
    {
        if (data != null)
        {
            SuperEVOResponse.TransNetPets(data.pet);
        }
    }
}
