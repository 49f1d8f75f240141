/// <summary>
/// SELL_TO_NPC: the pets sold (one entry).
/// </summary>
public class SellPetResponse : Response
{
    public SellPetData[] data;

    public SellPetResponse()
    {
    }
}
