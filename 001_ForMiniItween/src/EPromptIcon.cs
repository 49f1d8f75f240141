/// <summary>
/// Icon of the recruit prompt.
/// </summary>
public enum EPromptIcon
{
    NONE,
    Finished,
    CantInvite,
}
