/// <summary>
/// Mask of a recruit grid slot (maskState): in use for an invite, hidden, disabled, or not usable.
/// </summary>
public enum ERecruitInviteMask
{
    Inviteing,
    Hide,
    Disable,
    DontUse,
}
