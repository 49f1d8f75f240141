// An enemy of the wave as the battle screen shows it.
using System.Collections.Generic;

public class EnemyInfo
{
    public Pet enemy;
    public int isBoss;
    public List<DeBuffInfo> debufArray = new List<DeBuffInfo>();
}
