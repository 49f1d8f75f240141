/// <summary>
/// PVP_CONTEST_READY: a friend match is ready; only the status is read here.
/// </summary>
public class PvpContestReadyResponse : Response
{
    public PvpContestReadyResponse()
    {
    }
}
