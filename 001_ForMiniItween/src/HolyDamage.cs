// Damage that goes through defence, with the pets it hit.

public class HolyDamage : EnemyCastSkill
{
    public HolyDamage(int op) : base(op)
    {
    }
}
