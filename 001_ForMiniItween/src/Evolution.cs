/// <summary>
/// An evolution's result: the new pet's id, its bonus points (add: HP, attack, recovery, speed),
/// its skills as sent (pet_skill) and unpacked (easySkill), and the coins it cost.
/// </summary>
public class Evolution
{
    public int ur_petid;
    public int[] add;
    public NewPetSkill pet_skill;
    public PetSkill easySkill;
    public int needcoin;
}
