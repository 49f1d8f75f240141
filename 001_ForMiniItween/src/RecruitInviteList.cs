using System.Collections.Generic;

/// <summary>
/// The invitations the player has received from seniors.
/// </summary>
public class RecruitInviteList
{
    public List<RecruitInviteData> list = new List<RecruitInviteData>();
}
