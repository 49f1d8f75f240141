/// <summary>
/// State of one half of the day (morning, afternoon) of the convention event: not started, open and unused, used, or passed unused.
/// </summary>
public enum EConventionState
{
    NONE,
    LessTime,
    DontUse,
    Used,
    PassTime,
}
