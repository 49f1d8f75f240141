/// <summary>
/// One message a player can leave after a PVP fight (PVPCalcMsg table): its id, the outcome it is
/// offered for (Win or Lose) and its text.
/// </summary>
public class PVPCalcMsgData
{
    public int id;
    public EPVPCalcMsgType type;
    public string txt;
}
