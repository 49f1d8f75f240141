/// <summary>
/// The gem sale on offer now (from LOGIN, WIN_BATTLE or GET_ON_SALE after a lost battle): its row
/// of the shop table (n) gives the gems sold (count), the usual price (stone) and the sale price
/// (price); it lasts d seconds, counted down by DragonTimer, and ends with stopCounting. After a
/// battle the menu offers it once per session (showTimes).
/// </summary>
public class OnSale
{
    private static OnSale _instance;

    public static OnSale getInstance()
    {
        if (_instance == null)
        {
            _instance = new OnSale();
        }
        return _instance;
    }

    /// <summary>
    /// True while a sale is counting down.
    /// </summary>
    public bool show;
    public int showTimes;
    public int shopId;
    public int stoneNum;
    public int originalPrice;
    public int onSalePrice;
    /// <summary>
    /// Percent off, e.g. 30 for a price of 70 instead of 100.
    /// </summary>
    public int ratio;

    /// <param name="d">seconds the sale lasts</param>
    /// <param name="n">its row of the shop table</param>
    public void initialize(long d, int n)
    {
        ShopInfo info = onApplicationLaunched.shopController != null ? onApplicationLaunched.shopController.getShopItemData(n) : null;
        if (d <= 0 || info == null)
        {
            stopCounting();
            return;
        }
        shopId = n;
        stoneNum = info.count;
        originalPrice = info.stone;
        onSalePrice = info.price;
        ratio = originalPrice > 0 ? (originalPrice - onSalePrice) * 100 / originalPrice : 0;
        show = true;
        onApplicationLaunched.timerController.setOnSaleLeftTiming(d);
    }

    /// <summary>
    /// The sale offered after a lost battle.
    /// </summary>
    public void ifLoseInDungeons(OnSaleResponse resp)
    {
        if (resp != null && resp.data != null)
        {
            initialize(resp.data.d, resp.data.n);
        }
    }

    public void stopCounting()
    {
        show = false;
    }
}
