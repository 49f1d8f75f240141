/// <summary>
/// The result of the PVP fight just played: won or not, the kind of fight, the opponent (info),
/// what a win and a loss change, and the report id the server gave the fight (infoID), which the
/// result message is sent with.
/// </summary>
public class PVPCalcData
{
    public bool win;
    public EPVPBattleType type;
    public FriendList info;
    public CalcScore winInfo;
    public CalcScore loseInfo;
    public int infoID;
}
