// Dream buff healing a share (effect percent) of aim_recovery each round.

public class DreamRejuvenationBuff : Buff
{
    public float aim_recovery { get { return arg1; } }
    public DreamRejuvenationBuff(skill skill, Effect effect, int duration, float aimRecovery) : base(skill, effect, duration)
    {
    arg1 = aimRecovery;
    }
}
