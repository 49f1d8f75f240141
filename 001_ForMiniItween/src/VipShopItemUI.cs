using System.Collections.Generic;

/// <summary>
/// One VIP tier of the VIP shop: its VIP level, whether it is open to the player (show 1), and its
/// items.
/// </summary>
public class VipShopItemUI
{
    public short show;
    public short VipLevel;
    public List<MonsterPerStone> OneItem = new List<MonsterPerStone>();
}
