/// <summary>
/// PVP_CONTEST_BATTLE: a friend match may start.
/// </summary>
public class PvpContestBattleResponse : Response
{
    public PVPNetData data;

    public PvpContestBattleResponse()
    {
    }

    public override void handleResponse()
    {
        PVPDataManager.Instance.Receive(this, data);
    }
}
