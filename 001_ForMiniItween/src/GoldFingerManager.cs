/// <summary>
/// Switches that take features out of the game for a release: hidePVPShop closes the PVP
/// (honour) shop, and PVPSystem then answers its shop button with a notice.
/// </summary>
public class GoldFingerManager
{
    private static GoldFingerManager _instance;

    public bool hidePVPShop;

    public static GoldFingerManager getInstance()
    {
        if (_instance == null)
        {
            _instance = new GoldFingerManager();
        }
        return _instance;
    }
}
