/// <summary>
/// The month card's reward of one day: gems, coins, and pets as parallel lists of pet numbers
/// (monsters, 0 first for none) and ids (petInfo, as text); rewarded is "true" once it was taken.
/// </summary>
public class MonthlyBundle
{
    public string rewarded;
    public int gems;
    public int coins;
    public int[] monsters;
    public string[] petInfo;
}
