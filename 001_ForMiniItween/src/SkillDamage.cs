// Extra damage done by a skill, with the pets it hit.

public class SkillDamage : EnemyCastSkill
{
    public int arg1;
    public SkillDamage(int op) : base(op)
    {
    }
}
