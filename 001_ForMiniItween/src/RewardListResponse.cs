/// <summary>
/// GET_REWARD_LIST: the player's rewards by kind. Also built by EventCenterHelper as the
/// "login complete" notice to the splash screen.
/// </summary>
public class RewardListResponse : Response
{
    public uReward[] data;

    public RewardListResponse()
    {
    }
}
