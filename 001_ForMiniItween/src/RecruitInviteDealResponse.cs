/// <summary>
/// RECRUIT_INVITE_DEAL: an invitation accepted or refused; on acceptance (state 1) the prizes'
/// pets are added to the player's.
/// </summary>
public class RecruitInviteDealResponse : Response
{
    public RecruitInviteDealData data;

    public RecruitInviteDealResponse()
    {
    }

    public override void handleResponse()
    {
        if (data != null)
        {
            PrizeData.TransRewardPets(data.reward);
        }
    }
}
