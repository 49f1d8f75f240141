/// <summary>
/// One kind of reward of GET_REWARD_LIST (type 1..5; the client keeps 3 continuous days, 4 total
/// days, 5 system) with its gifts.
/// </summary>
public class uReward
{
    public int type;
    public uName[] gifts;
}
