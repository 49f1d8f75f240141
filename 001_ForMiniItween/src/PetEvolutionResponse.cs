/// <summary>
/// PET_EVOLUTION: the evolved pet (one entry).
/// </summary>
public class PetEvolutionResponse : Response
{
    public Evolution[] data;

    public PetEvolutionResponse()
    {
    }

    /// <summary>
    /// Unpacks each result's skills into easySkill.
    /// </summary>
    public override void handleResponse()
    {
        if (data == null)
        {
            return;
        }
        foreach (Evolution evolution in data)
        {
            if (evolution != null && evolution.pet_skill != null)
            {
                Gambling pet = new Gambling();
                pet.pet_skill = evolution.pet_skill;
                evolution.easySkill = SuperEVOResponse.TransNetPet(pet).easySkill;
            }
        }
    }
}
