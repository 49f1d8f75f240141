// Shield: times left (arg1), capacity left (arg2, defendValue), share of damage let through and healed (arg5).

public class GodFarmShieldBuff : Buff
{
    public int defendValue;
    public float defendUsage { get { return arg5; } }
    public float recoverUsage { get { return arg5; } }
    public GodFarmShieldBuff(skill skill, Effect effect, float times, float limit, float usage) : base(skill, effect, effect.parameter.round)
    {
    arg1 = times;
    arg2 = limit;
    arg5 = usage;
    defendValue = (int)limit;
    }
}
