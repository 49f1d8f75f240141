/// <summary>
/// PVP_BASE_INFO_UPDATE: the player's PVP entry was updated (data.baseInfo).
/// </summary>
public class PvpBaseInfoUpdateResponse : Response
{
    public PVPNetData data;

    public PvpBaseInfoUpdateResponse()
    {
    }

    public override void handleResponse()
    {
        PVPDataManager.Instance.Receive(this, data);
    }
}
