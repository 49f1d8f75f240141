/// <summary>
/// One owned pet or skill book from GET_PET_LIST, in the form PetDataController reads: bonuses in
/// add (0 HP, 1 attack, 2 recovery, 3 speed) and the skills unpacked into PetSkill.
/// </summary>
public class PetList
{
    public int ur_petid;
    public int pet_num;
    public int pet_level;
    public int pet_exp;
    public int pet_hp;
    public int pet_attack;
    public int pet_recover;
    public int pet_speed;
    public int[] add;
    public PetSkill pet_skill;
}
