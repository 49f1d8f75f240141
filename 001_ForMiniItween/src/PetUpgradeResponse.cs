/// <summary>
/// PET_UPGRADE: the fed pet's result (one entry).
/// </summary>
public class PetUpgradeResponse : Response
{
    public PetUpgrade[] data;

    public PetUpgradeResponse()
    {
    }
}
