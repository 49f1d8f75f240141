using System.Collections.Generic;

/// <summary>
/// RECRUIT_INVITE: the invitations the player received from seniors (data).
/// </summary>
public class RecruitInviteResponse : Response
{
    public List<RecruitInviteData> data;

    public RecruitInviteResponse()
    {
    }
}
