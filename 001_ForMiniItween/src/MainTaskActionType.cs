/// <summary>
/// Act codes of main sub-tasks that no request stands behind: a streak of daily logins (counted by MainTaskTrigger, not by a request's act). Outside the RequestType numbers.
/// </summary>
public static class MainTaskActionType
{
    public const int DAILYLOGIN = 9001;
}
