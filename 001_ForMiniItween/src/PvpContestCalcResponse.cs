/// <summary>
/// PVP_CONTEST_CALC: a friend match result was booked; the menu shows it as a ranked result
/// (TALVENOPart1Controller.ShowPVPCalc).
/// </summary>
public class PvpContestCalcResponse : PvpCalcInfoResponse
{
    public PvpContestCalcResponse()
    {
    }
}
