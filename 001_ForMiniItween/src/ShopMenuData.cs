/// <summary>
/// The player's VIP state as numbers: p[0] the VIP level, then the shop menu's flags.
/// </summary>
public class ShopMenuData
{
    public int[] p;
}
