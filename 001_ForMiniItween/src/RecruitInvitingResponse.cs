/// <summary>
/// RECRUIT_INVITING: the players this one invited; only the status is read here.
/// </summary>
public class RecruitInvitingResponse : Response
{
    public RecruitInvitingResponse()
    {
    }
}
