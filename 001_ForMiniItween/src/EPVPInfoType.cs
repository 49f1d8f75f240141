/// <summary>
/// Kind of a PVP report: this player defended, or fought a friend.
/// </summary>
public enum EPVPInfoType
{
    Defend,
    Friend,
}
