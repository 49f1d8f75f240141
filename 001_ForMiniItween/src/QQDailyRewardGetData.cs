/// <summary>
/// The QQ daily reward taken: gems, coins and friend points (added to the player's), power
/// bottles, and pets.
/// </summary>
public class QQDailyRewardGetData
{
    public int stone;
    public int coin;
    public int friend;
    public QQRewardItem[] battery;
    public Gambling[] pet;
}
