/// <summary>
/// RECEIVE_NEW_LEVEL_REWARD: a level reward taken.
/// </summary>
public class ReceiveNewLevelRewardResponse : Response
{
    public NewLevelRewardGain data;

    public ReceiveNewLevelRewardResponse()
    {
    }

    public override void handleResponse()
    {
        if (data != null)
        {
            SuperEVOResponse.TransNetPets(data.pet);
        }
    }
}
