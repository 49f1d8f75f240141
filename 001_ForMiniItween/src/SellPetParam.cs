/// <summary>
/// SELL_TO_NPC: the pets (and skill books) sold.
/// </summary>
public class SellPetParam
{
    public int ur_id;
    public int[] petList;

    public SellPetParam()
    {
    }

    public SellPetParam(int ur_id, int[] petList)
    {
        this.ur_id = ur_id;
        this.petList = petList;
    }
}
