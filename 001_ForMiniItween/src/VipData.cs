/// <summary>
/// One line of the vip table: what a vip level gives.
/// </summary>
public class VipData
{
    public int level;
    public string description;
    public string info;
}
