/// <summary>
/// What the raiders window shows: the raider's details or its items.
/// </summary>
public enum EUserRaidersMode
{
    Info,
    Items,
}
