/// <summary>
/// RECRUIT_INVITING: the senior who recruited the player (data).
/// </summary>
public class RecruitInvitingResponse : Response
{
    public RecruitPlayerGridData data;

    public RecruitInvitingResponse()
    {
    }
}
