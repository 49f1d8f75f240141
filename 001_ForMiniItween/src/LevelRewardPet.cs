/// <summary>
/// A pet given as a level reward, as the server sends it: its id and number, level, total exp,
/// stats, the four bonus values (pet_add: HP, attack, recovery, speed) and its skills.
/// </summary>
public class LevelRewardPet
{
    public int ur_petid;
    public int pet_num;
    public int pet_level;
    public int pet_exp;
    public int pet_attack;
    public int pet_hp;
    public int pet_recover;
    public int pet_speed;
    public int[] pet_add;
    public PetSkill easySkill;
}
