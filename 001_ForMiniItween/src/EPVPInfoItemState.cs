/// <summary>
/// State of a PVP report: a fight of this player (Normal), one it defended (won, lost, lost to a revenge), or a revenge it took (won, lost); None before a revenge.
/// </summary>
public enum EPVPInfoItemState
{
    None,
    Normal,
    DefendWin,
    DefendLose,
    DefendRevengeLose,
    RevengeWin,
    RevengeLose,
}
