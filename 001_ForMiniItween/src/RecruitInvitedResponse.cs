/// <summary>
/// RECRUIT_INVITED: the players who invited this one; only the status is read here.
/// </summary>
public class RecruitInvitedResponse : Response
{
    public RecruitInvitedResponse()
    {
    }
}
