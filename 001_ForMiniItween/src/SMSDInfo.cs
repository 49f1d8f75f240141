/// <summary>
/// One line of the ShenMiShangDian (mystery shop) table: an item the merchant may offer.
/// </summary>
public class SMSDInfo
{
    public int id;
    public int number;
    public string name;
}
