/// <summary>
/// Answers of a friend request (HandleApplyParam.yes_no).
/// </summary>
public static class Config
{
    public const int ACCEPT_FRIENDS = 1;
}
