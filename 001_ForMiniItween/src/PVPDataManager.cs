// PVP data of the player: the opponent chosen for the next battle and whether the battle is a help battle.
public class PVPDataManager
{
    private static PVPDataManager _instance;

    /// <summary>
    /// Opponent that PVPSystem picked; PvpManager starts the battle against it.
    /// </summary>
    public static LeaderboardItem PVPBattleData;

    /// <summary>
    /// True while the PVP battle is a help battle (no round pressure, help captain skill).
    /// </summary>
    public bool IsPvPHelp;

    public static PVPDataManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PVPDataManager();
            }
            return _instance;
        }
    }
}
