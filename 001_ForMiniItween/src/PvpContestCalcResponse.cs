/// <summary>
/// PVP_CONTEST_CALC: a friend match result was booked; only the status is read here.
/// </summary>
public class PvpContestCalcResponse : Response
{
    public PvpContestCalcResponse()
    {
    }
}
