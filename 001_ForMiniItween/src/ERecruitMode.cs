/// <summary>
/// Pages of the recruit screen.
/// </summary>
public enum ERecruitMode
{
    Main,
    Describe,
    Reward,
    Egg,
}
