/// <summary>
/// The player's place in the recruit event: free to be invited (Invite, below level 20) or to
/// recruit, invited by a senior (Inviting), or a senior with juniors (Invited); whether the first
/// visit prompts are still to show; whether a junior's gift waits.
/// </summary>
public class RecruitStateInfo
{
    public ERecruitInvite state;
    public bool invitedHasGift;
    public bool inviteFirst;
    public bool invitedFirst;
}
