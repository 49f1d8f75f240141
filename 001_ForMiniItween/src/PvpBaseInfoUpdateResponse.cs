/// <summary>
/// PVP_BASE_INFO_UPDATE: the player's PVP entry was updated; only the status is read.
/// </summary>
public class PvpBaseInfoUpdateResponse : Response
{
    public PvpBaseInfoUpdateResponse()
    {
    }
}
