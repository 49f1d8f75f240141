// Protection from dying: times it still saves (arg1) and the protecting pet (arg2).

public class MercyBuff : Buff
{
    public int defendTimes { get { return (int)arg1; } set { arg1 = value; } }
    public int who_cast_index { get { return (int)arg2; } }
    public MercyBuff(skill skill, Effect effect, float times, int duration, float whoCast) : base(skill, effect, duration)
    {
    arg1 = times;
    arg2 = whoCast;
    }
}
