// Battle playback record: several steps played at the same moment.
using System.Collections.Generic;

/// <summary>Steps PetManager plays together, without waiting between them.</summary>
public class BattleActionGroup : BattleAction
{
    public List<BattleAction> list_BA;

    public BattleActionGroup(List<BattleAction> actions) : base(Type.Group)
    {
        list_BA = actions;
    }
}
