/// <summary>
/// Extra activities the server lists as running (EXCESS_LIST), by the numbers it sends.
/// </summary>
public enum EExcessType
{
    Wish = 1,
    Blessing = 2,
    Convention = 3,
}
