/// <summary>
/// A pet of another player as the server sends it (friends, leaderboard, PVP opponents): pet number,
/// level, total exp, stats, the four bonus values (add: HP, attack, recovery, speed), cp 1 for the
/// team's captain, and its skills, raw from the server (skill) or unpacked (easySkill).
/// </summary>
public class SimplePetList
{
    public int num;
    public int level;
    public int exp;
    public int attack;
    public int hp;
    public int recover;
    public int speed;
    public int[] add;
    public int cp;
    public NewPetSkill skill;
    public PetSkill easySkill;
}
