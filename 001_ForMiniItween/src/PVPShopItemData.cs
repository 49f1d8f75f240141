using System.Collections.Generic;

/// <summary>
/// One PVP shop item: price in honour (or in coin when useCoin), count given per purchase, what it
/// is (type, and the pet or skill numbers in param), the honour level needed for a HeLa item, and
/// how often it was bought of totalCount allowed.
/// </summary>
public class PVPShopItemData
{
    public int id;
    public string name;
    public EPVPShopType type;
    public List<int> param;
    public int price;
    public bool useCoin;
    public int count;
    public int minLevel;
    public int usedCount;
    public int totalCount;
}
