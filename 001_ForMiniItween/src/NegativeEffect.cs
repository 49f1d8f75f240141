// One passive (negative-skill) event of an attack, listed in NegAttack.

public class NegativeEffect : Skill_Cast
{
    public NegativeEffect(int op) : base(op)
    {
    }
}
