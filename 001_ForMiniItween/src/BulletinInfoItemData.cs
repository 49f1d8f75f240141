/// <summary>
/// Raw bulletin entry; BulletinInfoResponse maps tc, lty and tl onto BulletinInfoItem.
/// </summary>
public class BulletinInfoItemData
{
    public string tc;
    public int lty;
    public string tl;
}
