/// <summary>
/// PVP_CALC_INFO: a ranked PVP result was booked; the screen shows the error or the results.
/// </summary>
public class PvpCalcInfoResponse : Response
{
    public PVPNetData data;

    public PvpCalcInfoResponse()
    {
    }

    public override void handleResponse()
    {
        PVPDataManager.Instance.Receive(this, data);
    }
}
