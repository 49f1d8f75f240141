/// <summary>
/// PVP_CONTEST_INFO: the friend matches; only the status is read here.
/// </summary>
public class PvpContestInfoResponse : Response
{
    public PvpContestInfoResponse()
    {
    }
}
