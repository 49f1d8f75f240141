/// <summary>
/// PVP_HISTORY_INFO: the player's PVP history; only the status is read here.
/// </summary>
public class PvpInformationResponse : Response
{
    public PvpInformationResponse()
    {
    }
}
