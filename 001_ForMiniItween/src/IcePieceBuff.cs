// Ice buff: the element of its hit (arg1) and the caster's HP it is sized by (arg2).

public class IcePieceBuff : Buff
{
    public Property_Type whatKindOfAttack { get { return (Property_Type)arg1; } }
    public float who_cast_hp_value { get { return arg2; } }
    public IcePieceBuff(skill skill, Effect effect, int duration, Property_Type kind, float casterHp) : base(skill, effect, duration)
    {
    arg1 = (int)kind;
    arg2 = casterHp;
    }
}
