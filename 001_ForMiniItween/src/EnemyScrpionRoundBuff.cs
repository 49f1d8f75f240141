// Enemy debuff dealing scrpionV (arg1) damage each round.

public class EnemyScrpionRoundBuff : Debuff
{
    public float scrpionV { get { return arg1; } }
    public EnemyScrpionRoundBuff(skill negSKill, Effect effect, int duration, float scrpionV) : base(negSKill, effect, duration)
    {
    arg1 = scrpionV;
    }
}
