/// <summary>
/// RECRUIT_INVITE: the player's invitation code; only the status is read here.
/// </summary>
public class RecruitInviteResponse : Response
{
    public RecruitInviteResponse()
    {
    }
}
