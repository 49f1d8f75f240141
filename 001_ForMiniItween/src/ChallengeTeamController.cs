using System.Collections.Generic;

/// <summary>
/// The teams that cleared a floor (CHANLLEGE_TEAM: the first to clear it, the strongest, the
/// fewest rounds and the latest ones), kept per floor for the session. getChallengeTeam answers
/// from what is kept; a floor not asked yet is asked of the server and the caller waits for the
/// reply (EventCenter hands it to fullfillIfGetChallengeTeam, then to the dungeon screen).
/// </summary>
public class ChallengeTeamController
{
    private static ChallengeTeamController _controller;

    private Dictionary<int, ChallengeTeam> teams = new Dictionary<int, ChallengeTeam>();
    private Dictionary<Request, int> asked = new Dictionary<Request, int>();

    public static ChallengeTeamController getInstance()
    {
        if (_controller == null)
        {
            _controller = new ChallengeTeamController();
        }
        return _controller;
    }

    /// <summary>
    /// True with the teams of that floor when they are known; otherwise false, and they are asked.
    /// </summary>
    public bool getChallengeTeam(int floorid, ref ChallengeTeam team)
    {
        lock (teams)
        {
            if (teams.TryGetValue(floorid, out team))
            {
                return true;
            }
        }
        Request req = RequestFactory.instanceHttpRequest(RequestType.CHANLLEGE_TEAM,
            new BattleRequestParam(onApplicationLaunched.playerController.ur_id, floorid));
        lock (teams)
        {
            asked[req] = floorid;
        }
        onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(req);
        return false;
    }

    /// <summary>
    /// The server's answer to a request of getChallengeTeam: kept under the floor it was asked for.
    /// </summary>
    public void fullfillIfGetChallengeTeam(Request request, GetFinishedSubDunTeamResponse response)
    {
        lock (teams)
        {
            int floorid;
            if (!asked.TryGetValue(request, out floorid))
            {
                return;
            }
            asked.Remove(request);
            if (response != null && response.status != Response.ERROR && response.easyRead != null)
            {
                teams[floorid] = response.easyRead;
            }
        }
    }
}
