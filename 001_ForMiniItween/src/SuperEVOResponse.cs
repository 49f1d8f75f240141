/// <summary>
/// SUPER_EVO: the pet the super evolution made, in the server's pet form. TransNetPet prepares any
/// pet of a reply for the pet controller: it builds easySkill (the skill form the controller reads)
/// from the raw pet_skill; the other replies that carry pets use it too.
/// </summary>
public class SuperEVOResponse : Response
{
    public Gambling data;

    public SuperEVOResponse()
    {
    }

    public override void handleResponse()
    {
        data = TransNetPet(data);
    }

    /// <summary>
    /// The same pet with easySkill built from pet_skill (an empty own list becomes null); null
    /// for null. A pet without pet_skill keeps easySkill as it is.
    /// </summary>
    public static Gambling TransNetPet(Gambling pet)
    {
        if (pet == null)
        {
            return null;
        }
        if (pet.pet_skill != null)
        {
            pet.easySkill = new PetSkill();
            pet.easySkill.cap = pet.pet_skill.cap;
            pet.easySkill.com = new PassiveSkillInfo(pet.pet_skill.com, pet.pet_skill.l, pet.pet_skill.e);
            pet.easySkill.n = pet.pet_skill.n;
            if (pet.pet_skill.own != null && pet.pet_skill.own.Length > 0)
            {
                pet.easySkill.own = new NegSkillInfo[pet.pet_skill.own.Length];
                for (int i = 0; i < pet.pet_skill.own.Length; i++)
                {
                    pet.easySkill.own[i] = pet.pet_skill.own[i].clone();
                }
            }
            else
            {
                pet.easySkill.own = null;
            }
        }
        return pet;
    }

    /// <summary>
    /// TransNetPet for each pet of a list, in place.
    /// </summary>
    public static void TransNetPets(Gambling[] pets)
    {
        if (pets == null)
        {
            return;
        }
        for (int i = 0; i < pets.Length; i++)
        {
            pets[i] = TransNetPet(pets[i]);
        }
    }
}
