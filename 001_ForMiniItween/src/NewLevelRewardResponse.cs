/// <summary>
/// NEW_LEVEL_REWARD: the level rewards; handed whole to NewLevelRewardManager.
/// </summary>
public class NewLevelRewardResponse : Response
{
    public NewLevelRewardData[] data;

    public NewLevelRewardResponse()
    {
    }
}
