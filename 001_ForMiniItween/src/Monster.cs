// One enemy of a wave as GET_BATTLE_INFO sends it: its stats, its skills, and what it drops.
public class Monster
{
    //pet number; kind and property are filled from the petData table
    public int num;
    public int lev;
    public int hp;
    public int attack;
    public int defense;
    public int speed;
    public int kind;
    public int property;
    public int Ai;
    //rounds before it turns violent
    public int viord;
    //1 when it is the boss of the floor
    public int isboss;
    //1 when it casts its skills, 0 when its sk is dropped
    public int s;
    public int[] sk;
    public NewPetSkill pet_skill;
    public PetSkill easySkill;
    //what killing it gives: coin, exp, an egg (pet number) and extra eggs, and the boss drop
    public int coin;
    public int baseCoin;
    public int baseExp;
    public int egg;
    public int[] extraEgg;
    public int boss;
}
