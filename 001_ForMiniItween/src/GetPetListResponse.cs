/// <summary>
/// GET_PET_LIST / FINISHED_USERGUIDE: everything the player owns (pets and skill books), each in the
/// server's pet form (Gambling); handleResponse unpacks them into easyData, entry for entry.
/// </summary>
public class GetPetListResponse : Response
{
    public Gambling[] data;
    public PetList[] easyData;

    public GetPetListResponse()
    {
    }

    public override void handleResponse()
    {
        // Without data, easyData is not built and keeps whatever it held, null unless set
        // elsewhere.
        if (data == null)
        {
            return;
        }
        // easyData has data's length so indexes match; a null entry is skipped and leaves null at
        // the same index, e.g. data [a, null, b] gives easyData [pa, null, pb].
        easyData = new PetList[data.Length];
        for (int i = 0; i < data.Length; i++)
        {
            Gambling pet = data[i];
            if (pet == null)
            {
                continue;
            }
            PetList p = new PetList();
            p.ur_petid = pet.ur_petid;
            p.pet_num = pet.pet_num;
            p.pet_level = pet.pet_level;
            p.pet_exp = pet.pet_exp;
            p.pet_hp = pet.pet_hp;
            p.pet_attack = pet.pet_attack;
            p.pet_recover = pet.pet_recover;
            p.pet_speed = pet.pet_speed;
            p.add = pet.pet_add;
            // Without a skill from the server, p.pet_skill is left as PetList sets it.
            if (pet.pet_skill != null)
            {
                p.pet_skill = new PetSkill();
                p.pet_skill.cap = pet.pet_skill.cap;
                // The server's com, l and e fields are combined into one PassiveSkillInfo.
                p.pet_skill.com = new PassiveSkillInfo(pet.pet_skill.com, pet.pet_skill.l, pet.pet_skill.e);
                p.pet_skill.n = pet.pet_skill.n;
                p.pet_skill.own = pet.pet_skill.own;
            }
            easyData[i] = p;
        }
    }
}
