/// <summary>
/// BLESSING_PRIZE: the blessing's prizes; the pets among them are added to the player's.
/// </summary>
public class BlessingPrizeResponse : Response
{
    public PrizeData data;

    public BlessingPrizeResponse()
    {
    }

    public override void handleResponse()
    {
        PrizeData.TransRewardPets(data);
    }
}
