/// <summary>
/// The pet a helper lends for a dungeon fight: pet number, level, the four bonus values (adds: HP,
/// attack, recovery, speed), its leader skill (cap), passive skill (com), active-skill slots (n)
/// and learned active skills (own).
/// </summary>
public class AssisPet
{
    public int petNum;
    public int level;
    public int[] adds;
    public int cap;
    public PassiveSkillInfo com;
    public int n;
    public NegSkillInfo[] own;
}
