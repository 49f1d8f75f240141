using System.Collections.Generic;

/// <summary>
/// The reward for reaching a player level (lv): coins, gems and pets; st 1 once it was taken.
/// </summary>
public class NewLevelRewardData
{
    public int lv;
    public int st;
    public int coin;
    public int stone;
    public List<NewLevelMonster> monsters = new List<NewLevelMonster>();
}
