/// <summary>
/// A pet sold in the VIP shop: its pet number (id), level (lv), the four bonus values (a: HP,
/// attack, recovery, speed) and the active skills it comes with (s).
/// </summary>
public class VipShopItem
{
    public long id;
    public int lv;
    public int[] a;
    public NegSkillInfo[] s;
}
