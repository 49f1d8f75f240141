/// <summary>
/// PVP_SCAN_MORE: more PVP rivals; only the status is read here.
/// </summary>
public class PvpScanMoreResponse : Response
{
    public PvpScanMoreResponse()
    {
    }
}
