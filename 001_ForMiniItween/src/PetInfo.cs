// A pet of another player (a helper or a PvP rival) as the server sends it.
public class PetInfo
{
    public int petid;
    public int num;
    public int level;
    public int type;
    public int hp;
    public int attack;
    public int recover;
    public int speed;
    public int expValue;
    public int slot;
    //bonus points: attack, HP, recovery, speed (PropertyAdditionalType order)
    public int[] adds;
}
