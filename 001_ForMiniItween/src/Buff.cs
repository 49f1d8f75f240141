// A buff on a pet: the skill and effect that laid it, rounds left, and up to five effect-specific values.

public class Buff
{
    public skill skill;
    public Effect effect;
    public int duration;
    public float arg1;
    public float arg2;
    public float arg3;
    public float arg4;
    public float arg5;
    public int benifitToWho;
    public Buff(skill skill, Effect effect, int duration)
    {
        this.skill = skill;
        this.effect = effect;
        this.duration = duration;
    }
}
