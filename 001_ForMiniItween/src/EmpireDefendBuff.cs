// Defence stance: reflects times (arg1), stun rounds (arg2), reflect and suffer percents (arg3, arg4), defence ignored (arg5).

public class EmpireDefendBuff : Buff
{
    public int reflectTimes { get { return (int)arg1; } set { arg1 = value; } }
    public int stunRound { get { return (int)arg2; } }
    public float reflectPercent { get { return arg3; } }
    public float sufferPercent { get { return arg4; } }
    public int ignoreDefense { get { return (int)arg5; } }
    public EmpireDefendBuff(skill skill, Effect effect, int duration, float reflectTimes, float stunRound, float reflectPercent, float sufferPercent, float ignoreDefense) : base(skill, effect, duration)
    {
    arg1 = reflectTimes;
    arg2 = stunRound;
    arg3 = reflectPercent;
    arg4 = sufferPercent;
    arg5 = ignoreDefense;
    }
}
