/// <summary>
/// The player's PVP entry: g is the PVP team as [team id, team type]; the PVPNetData parts carry
/// the player's standing (baseInfo).
/// </summary>
public class PvpBaseInfoData : PVPNetData
{
    public int[] g;
}
