/// <summary>
/// PVP_CONTEST_CALC: a friend match result was booked.
/// </summary>
public class PvpContestCalcResponse : Response
{
    public PVPNetData data;

    public PvpContestCalcResponse()
    {
    }

    public override void handleResponse()
    {
        PVPDataManager.Instance.Receive(this, data);
    }
}
