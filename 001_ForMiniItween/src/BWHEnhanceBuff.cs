// Buff raising one stat (arg1, a Measurements value).

public class BWHEnhanceBuff : Buff
{
    public Measurements bwh { get { return (Measurements)arg1; } }
    public BWHEnhanceBuff(skill skill, Effect effect, int duration, Measurements bwh) : base(skill, effect, duration)
    {
    arg1 = (int)bwh;
    }
}
