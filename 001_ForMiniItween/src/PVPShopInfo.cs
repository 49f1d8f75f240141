/// <summary>
/// One line of the pvpshop table: an item bought with PVP honor.
/// </summary>
public class PVPShopInfo
{
    public int itemid;
    public string itemname;
    public int price;
    public int type;
}
