/// <summary>
/// A row of the super evolution table (SuperEVO): the pet it makes (target_ID), its price in
/// coins and gems, and the pets it eats (foodList, by pet number; a number may come more than
/// once).
/// </summary>
public class SuperEVOConfig
{
    public int target_ID;
    public int coin;
    public int stone;
    public int[] foodList;
}
