/// <summary>
/// PRESENT_AS_A_GIFT / ACCEPT_GIFT: the pets and items the gift gave.
/// </summary>
public class PresentGiftResponse : Response
{
    public Gambling[] data;

    public PresentGiftResponse()
    {
    }

    public override void handleResponse()
    {
        SuperEVOResponse.TransNetPets(data);
    }
}
