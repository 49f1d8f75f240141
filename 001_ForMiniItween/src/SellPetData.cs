/// <summary>
/// The coins a sale brought.
/// </summary>
public class SellPetData
{
    public int ur_coin;
}
