// Damage sent back to the attacker by a negative skill.

public class Reflect : NegativeEffect
{
    public int suffer_index;
    public int attack_index;
    public int damage;
    public int curHp;
    public int effectId;
    public int skillId;
    public int skillLevel;
    /// <summary>
    /// Passes op to NegativeEffect and stores every other argument unchanged, without any range or
    /// sign checks.
    /// </summary>
    public Reflect(int op, int suffer_index, int attack_index, int damage, int curHp, int effectId, int skillId, int skillLevel) : base(op)
    {
        this.suffer_index = suffer_index;
        this.attack_index = attack_index;
        this.damage = damage;
        this.curHp = curHp;
        this.effectId = effectId;
        this.skillId = skillId;
        this.skillLevel = skillLevel;
    }
}
