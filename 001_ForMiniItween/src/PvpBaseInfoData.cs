/// <summary>
/// The player's PVP entry: g is the PVP team as [team id, team type].
/// </summary>
public class PvpBaseInfoData
{
    public int[] g;
}
