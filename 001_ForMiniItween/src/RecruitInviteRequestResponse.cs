/// <summary>
/// RECRUIT_INVITE_REQUEST: an invitation request was sent; only the status is read here.
/// </summary>
public class RecruitInviteRequestResponse : Response
{
    public RecruitInviteRequestResponse()
    {
    }
}
