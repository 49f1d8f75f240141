/// <summary>
/// A level-up reward the player has not collected yet (LOGIN's rewards): the level and what it
/// gives.
/// </summary>
public class Reward
{
    public int level;
    public int coin;
    public int stone;
    public int pet_num;
}
