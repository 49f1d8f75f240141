/// <summary>
/// A level reward taken: the player's coin and gem totals after it (0 for unchanged) and its pets.
/// </summary>
public class NewLevelRewardGain
{
    public int coin;
    public int stone;
    public Gambling[] pet;
}
