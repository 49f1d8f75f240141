/// <summary>
/// Strings-table ids of the day-mission prize button, one per state (the values are the ids).
/// </summary>
public enum EDayMissionStringID
{
    NotOpen = 2501,
    CantGet = 2502,
    CanGet = 2503,
    AlreadyGet = 2504,
    OutTime = 2505,
}
