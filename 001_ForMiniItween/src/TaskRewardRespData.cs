using System.Collections.Generic;

/// <summary>
/// A task reward: coins and gems (added to the player's), power bottles, and pets or skill books.
/// </summary>
public class TaskRewardRespData
{
    public int coin;
    public int stone;
    public List<EasyBattery> batteryList;
    public Gambling[] p;
}
