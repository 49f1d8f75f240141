/// <summary>
/// A feeding's result: for a level-up the pet's level, total exp (expValue) and bonus points (add);
/// for passive-skill training the skill, its level (skl) and exp (skexp); flag the success rate
/// the animation shows; needcoin the coins it cost.
/// </summary>
public class PetUpgrade
{
    public int level;
    public int expValue;
    public int[] add;
    public int skill;
    public int skl;
    public int skexp;
    public float flag;
    public int needcoin;
}
