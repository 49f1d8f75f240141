/// <summary>
/// What a Taobao code gave: friend points, coins and gems (added to the player's) and pets.
/// </summary>
public class TaobaoData
{
    public int friendship;
    public int coin;
    public int stone;
    public Gambling[] pet;
}
