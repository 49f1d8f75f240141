/// <summary>
/// A gem offer of the stone shop: id (1 the first-purchase offer), the store product (pid), the
/// money it costs (m), the gems it gives (stone), its kind (t: 1 first purchase, 2 once only),
/// how often the player bought it (times), the discount rate (0 none), the hot/new badge (sts), the
/// bonus count (cnt) and whether it is on sale (s above 0). The shop adds one cell of its own for
/// Tapjoy offers (setTapJoy).
/// </summary>
public class ItemOnSale
{
    public int id;
    public string pid;
    public int m;
    public int stone;
    public int t;
    public int times;
    public float rate;
    public int sts;
    public int cnt;
    public int s;
    public bool mIsTapJoy;

    public ItemOnSale()
    {
    }

    /// <summary>
    /// Makes this the Tapjoy cell.
    /// </summary>
    public void setTapJoy()
    {
        mIsTapJoy = true;
    }
}
