/// <summary>
/// COMPOTE_PRIZE: the compote's prizes; the pets among them are added to the player's.
/// </summary>
public class CompotePrizeResponse : Response
{
    public PrizeData data;

    public CompotePrizeResponse()
    {
    }

    public override void handleResponse()
    {
        PrizeData.TransRewardPets(data);
    }
}
