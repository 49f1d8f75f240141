// Tracks the enemies of the current wave and the drops of those that die, so the battle waits until every drop is collected before the next wave or the win.
using System.Collections.Generic;

/// <summary>
/// AddEnemy registers each enemy of a wave; Check(index) marks a dead enemy's drop as waiting;
/// HandleResultInRoundEnd collects the waiting drops at the end of a round; IsDone is true when
/// no drop waits. Resume starts a new wave.
/// </summary>
public class PetDropManager
{
    private Dictionary<int, EnemyInfo> enemies = new Dictionary<int, EnemyInfo>();
    private List<int> waiting = new List<int>();
    private List<int> collected = new List<int>();

    public void Resume()
    {
        enemies.Clear();
        waiting.Clear();
        collected.Clear();
    }

    public void AddEnemy(EnemyInfo info, PetBattleModel model)
    {
        enemies[info.enemy.pveIndex] = info;
    }

    public void Check(int index)
    {
        if (enemies.ContainsKey(index) && !waiting.Contains(index) && !collected.Contains(index))
        {
            waiting.Add(index);
        }
    }

    public void HandleResultInRoundEnd()
    {
        collected.AddRange(waiting);
        waiting.Clear();
    }

    public bool IsDone()
    {
        return waiting.Count == 0;
    }
}
