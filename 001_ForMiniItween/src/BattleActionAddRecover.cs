// Battle playback record: the heal shown over a fighter before it heals.

/// <summary>The heal of fighter i_SelfID for this round.</summary>
public class BattleActionAddRecover : BattleAction
{
    public int finalRecover;

    public BattleActionAddRecover(int recover) : base(Type.AddRecover)
    {
        finalRecover = recover;
    }
}
