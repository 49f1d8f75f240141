// A debuff on a pet: the skill and effect that laid it, rounds left, and one effect-specific value.

public class Debuff
{
    public skill negSKill;
    public Effect effect;
    public int duration;
    public float arg1;
    public Debuff(skill negSKill, Effect effect, int duration)
    {
        this.negSKill = negSKill;
        this.effect = effect;
        this.duration = duration;
    }
}
