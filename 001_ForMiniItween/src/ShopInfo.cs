/// <summary>
/// One line of the shop table: an item sold for gems (type 1: coins, 3: skill books, 5: energy,
/// others: pets), with its price, the count given and the vip level needed.
/// </summary>
public class ShopInfo
{
    public int shopId;
    public int itemid;
    public string itemname;
    public int type;
    public int price;
    public int count;
    public int stone;
    public int vipcharge;
    public int[] item_petnum;
}
