// Battle playback record: the attack power shown over a fighter before it attacks.

/// <summary>The attack of fighter i_SelfID for this round, rounded half away from zero for display.</summary>
public class BattleActionAddAttack : BattleAction
{
    public int finalAttack;

    public BattleActionAddAttack(float attack) : base(Type.AddAttack)
    {
        finalAttack = MathHelper.MidpointRounding(attack);
    }
}
