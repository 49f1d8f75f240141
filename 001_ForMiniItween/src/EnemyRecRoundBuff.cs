// Enemy buff healing rec (arg1) HP each round.

public class EnemyRecRoundBuff : Buff
{
    public int rec { get { return (int)arg1; } }
    public EnemyRecRoundBuff(skill skill, Effect effect, int duration, float rec) : base(skill, effect, duration)
    {
    arg1 = rec;
    }
}
