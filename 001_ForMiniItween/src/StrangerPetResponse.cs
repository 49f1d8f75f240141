/// <summary>
/// STRANGER_PET: a stranger's pet; only the status is read.
/// </summary>
public class StrangerPetResponse : Response
{
    public StrangerPetResponse()
    {
    }
}
