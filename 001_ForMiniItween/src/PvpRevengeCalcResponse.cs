/// <summary>
/// PVP_REVENGE_CALC: a revenge match result was booked; the menu shows it as a ranked result
/// (TALVENOPart1Controller.ShowPVPCalc).
/// </summary>
public class PvpRevengeCalcResponse : PvpCalcInfoResponse
{
    public PvpRevengeCalcResponse()
    {
    }
}
