// Buff half of a skill that changes stats on both sides.

public class BWHBuff : Buff
{
    public BWHBuff(skill skill, Effect effect, int duration) : base(skill, effect, duration)
    {
    }
}
