/// <summary>
/// Kind of a PVP result message.
/// </summary>
public enum EPVPCalcMsgType
{
    Win,
    Lose,
    RevengeWin,
    RevengeLose,
}
