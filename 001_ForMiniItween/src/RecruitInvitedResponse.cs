using System.Collections.Generic;

/// <summary>
/// RECRUIT_INVITED: the grid of the juniors the player recruited (data).
/// </summary>
public class RecruitInvitedResponse : Response
{
    public List<RecruitPlayerGridData> data;

    public RecruitInvitedResponse()
    {
    }
}
