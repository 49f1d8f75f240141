/// <summary>
/// One kind of reward of GET_REWARD_LIST (type 1..5; the client keeps 3 level, 4 daily, 5 system)
/// with its gifts.
/// </summary>
public class uReward
{
    public int type;
    public uName[] gifts;
}
