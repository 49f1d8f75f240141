/// <summary>
/// What the continuous-login reward gave: gems and coins (added to the player's) and pets.
/// </summary>
public class AddUpReward
{
    public int stone;
    public int coin;
    public Gambling[] pet;
}
