/// <summary>
/// GET_LEVEL_REWARD: the level reward (one entry) with its pets, shown by the spoils view.
/// </summary>
public class GetRewardResp : Response
{
    public LevelRewardData[] data;

    public GetRewardResp()
    {
    }

    public override void handleResponse()
    {
        if (data == null)
        {
            return;
        }
        foreach (LevelRewardData reward in data)
        {
            if (reward != null)
            {
                SuperEVOResponse.TransNetPets(reward.pet);
            }
        }
    }
}
