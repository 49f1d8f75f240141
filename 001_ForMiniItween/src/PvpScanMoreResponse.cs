/// <summary>
/// PVP_SCAN_MORE: pets of the rival uncovered (data.scan).
/// </summary>
public class PvpScanMoreResponse : Response
{
    public PVPNetData data;

    public PvpScanMoreResponse()
    {
    }

    public override void handleResponse()
    {
        PVPDataManager.Instance.Receive(this, data);
    }
}
