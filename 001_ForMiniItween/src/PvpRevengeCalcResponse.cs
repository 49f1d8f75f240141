/// <summary>
/// PVP_REVENGE_CALC: a revenge match result was booked; only the status is read here.
/// </summary>
public class PvpRevengeCalcResponse : Response
{
    public PvpRevengeCalcResponse()
    {
    }
}
