/// <summary>
/// RECRUIT_GET_GIFT / RECRUIT_GET_INVITE_GIFT: the recruit gift's prizes; the pets among them are
/// added to the player's.
/// </summary>
public class RecruitGetGiftResponse : Response
{
    public PrizeData data;

    public RecruitGetGiftResponse()
    {
    }

    public override void handleResponse()
    {
        PrizeData.TransRewardPets(data);
    }
}
