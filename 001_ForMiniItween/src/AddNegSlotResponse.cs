/// <summary>
/// EXTEND_PET_SLOT: a pet got one more skill slot; data is the player's gem total after paying.
/// </summary>
public class AddNegSlotResponse : Response
{
    public int data;

    public AddNegSlotResponse()
    {
    }
}
