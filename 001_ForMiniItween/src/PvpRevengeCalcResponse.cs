/// <summary>
/// PVP_REVENGE_CALC: a revenge match result was booked.
/// </summary>
public class PvpRevengeCalcResponse : Response
{
    public PVPNetData data;

    public PvpRevengeCalcResponse()
    {
    }

    public override void handleResponse()
    {
        PVPDataManager.Instance.Receive(this, data);
    }
}
