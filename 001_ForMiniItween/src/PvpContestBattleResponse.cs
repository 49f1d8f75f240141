/// <summary>
/// PVP_CONTEST_BATTLE: a friend match may start; only the status is read here.
/// </summary>
public class PvpContestBattleResponse : Response
{
    public PvpContestBattleResponse()
    {
    }
}
