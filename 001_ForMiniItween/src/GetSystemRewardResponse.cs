/// <summary>
/// GET_SYSTEM_REWARD: a reward the system granted.
/// </summary>
public class GetSystemRewardResponse : Response
{
    public SystemRewardData data;

    public GetSystemRewardResponse()
    {
    }

    public override void handleResponse()
    {
        if (data != null)
        {
            SuperEVOResponse.TransNetPets(data.pets);
        }
    }
}
