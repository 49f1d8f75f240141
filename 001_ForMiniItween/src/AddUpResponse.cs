/// <summary>
/// ADDUP_REWARD: the continuous-login reward. A status of 3 is a success that also turns the
/// daily slot on.
/// </summary>
public class AddUpResponse : Response
{
    public AddUpData data;

    public AddUpResponse()
    {
    }

    public override void handleResponse()
    {
        if (data != null && data.rs != null)
        {
            SuperEVOResponse.TransNetPets(data.rs.pet);
        }
    }
}
