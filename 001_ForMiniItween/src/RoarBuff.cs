// Roar buff with its two shield values (arg1, arg2).

public class RoarBuff : Buff
{
    public RoarBuff(skill skill, Effect effect, int duration, float shieldNormal, float shieldGrass) : base(skill, effect, duration)
    {
    arg1 = shieldNormal;
    arg2 = shieldGrass;
    }
}
