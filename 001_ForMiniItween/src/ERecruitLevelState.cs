/// <summary>
/// State of a recruit level reward: below the level, near it, to look at, above it unused, above it used.
/// </summary>
public enum ERecruitLevelState
{
    LessLevel,
    NearLevel,
    Scan,
    GreaterLevelDontUse,
    GreaterLevelUsed,
}
