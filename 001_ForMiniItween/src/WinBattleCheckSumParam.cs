/// <summary>
/// One pet of a finished battle as the client fought it (side 0 the player's, 1 the enemy), sent
/// with WIN_BATTLE so the server can check the result: number, id, level, the four bonuses (HP,
/// attack, recovery, speed) and the stats the battle used.
/// </summary>
public class WinBattleCheckSumParam
{
    public int pet_num;
    public int ur_petid;
    public int level;
    public int[] add;
    public int attack;
    public int hp;
    public int recover;
    public int defense;
    public int side;

    public WinBattleCheckSumParam()
    {
    }

    public WinBattleCheckSumParam(int pet_num, int ur_petid, int level, int[] add, int attack, int hp, int recover, int defense, int side)
    {
        this.pet_num = pet_num;
        this.ur_petid = ur_petid;
        this.level = level;
        this.add = add;
        this.attack = attack;
        this.hp = hp;
        this.recover = recover;
        this.defense = defense;
        this.side = side;
    }
}
