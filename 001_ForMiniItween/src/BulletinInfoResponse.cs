/// <summary>
/// Turns each non-null raw entry into a BulletinInfoItem, casting lty to EBulletinJumpType, and
/// hands it to the shared BulletinData, which drops entries that have no picture address.
/// </summary>
public class BulletinInfoResponse : Response
{
    public BulletinInfoItemData[] data;

    public override void handleResponse()
    {
        if(data != null && data.Length > 0)
        {
            foreach (var _item in data)
            {
                if (_item != null)
                {
                    var item = new BulletinInfoItem()
                    {
                        picAddr = _item.tc,
                        type = (EBulletinJumpType)_item.lty,
                        address = _item.tl,
                    };
                    BulletinData.Instance.AddInfo(item);
                }
            }
        }
    }
}
