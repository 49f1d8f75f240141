/// <summary>
/// Recruit state of this player (RecruitDataManager.recruitState.state): may invite, is inviting, was invited.
/// </summary>
public enum ERecruitInvite
{
    Invite,
    Inviting,
    Invited,
}
