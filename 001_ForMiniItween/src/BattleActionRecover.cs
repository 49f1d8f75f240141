// Battle playback record: a normal heal, played by PetManager.
using System.Collections.Generic;

/// <summary>A normal heal of fighter i_SelfID, with the heal of each target.</summary>
public class BattleActionRecover : BattleAction
{
    public List<BattleActionOnceRecover> targetRecovers;

    public BattleActionRecover(List<BattleActionOnceRecover> recovers) : base(Type.Recover)
    {
        targetRecovers = recovers;
    }
}
