/// <summary>
/// PVP_BASE_INFO: the player's PVP entry; its team (data.g) becomes the PVP team.
/// </summary>
public class PvpBaseInfoResponse : Response
{
    public PvpBaseInfoData data;

    public PvpBaseInfoResponse()
    {
    }

    public override void handleResponse()
    {
        PVPDataManager.Instance.Receive(this, data);
    }
}
