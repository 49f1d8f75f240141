// Start of a wave: the enemies met, and what happened before the first turn.
using System.Collections.Generic;

public class RoundBegin : BaseParameter
{
    /// <summary>
    /// One entry per enemy, in the order of the list given to appendMember, so entry i lines up
    /// with drop[i].
    /// </summary>
    public List<EnemyInfo> EnemyTeam = new List<EnemyInfo>();
    public List<SimpleAction> sa;
    public RoundBegin() : base(OP_ROUND_BEGIN)
    {
    }
    public void appendMember(List<Pet> enemies, Monster[] drop)
    {
    // Clearing first makes each call replace the team rather than add to it.
    EnemyTeam.Clear();
    for (int i = 0; i < enemies.Count; i++)
    {
    EnemyInfo info = new EnemyInfo();
    info.enemy = enemies[i];
    info.isBoss = enemies[i].isBoss ? 1 : 0;
    // The drop at the same index can also mark a boss. A null or shorter drop array just leaves
    // the pet's own flag.
    if (drop != null && i < drop.Length && drop[i] != null && drop[i].boss > 0)
    {
    info.isBoss = 1;
    }
    EnemyTeam.Add(info);
    }
    }
    public void appendAction(SimpleAction action)
    {
    if (sa == null)
    {
    sa = new List<SimpleAction>();
    }
    sa.Add(action);
    }
}
