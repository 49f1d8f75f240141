/// <summary>
/// A system reward: coins and gems (added to the player's) and pets.
/// </summary>
public class SystemRewardData
{
    public int coin;
    public int stone;
    public Gambling[] pets;
}
