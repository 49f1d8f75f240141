// Debuff laid on an enemy by a negative skill.

public class DebuffOrBuff : NegativeEffect
{
    public int pveIndex;
    public int suffer_index;
    public Effect negEf;
    public int negEffectId;
    public int skillId;
    public int skillLevel;
    public DebuffOrBuff(int op, int pveIndex, int suffer_index, Effect negEf, int skillId, int skillLevel) : base(op)
    {
        this.pveIndex = pveIndex;
        this.suffer_index = suffer_index;
        this.negEf = negEf;
        this.skillId = skillId;
        this.skillLevel = skillLevel;
        // The icon code: a seal effect, or the debuff's ability (1 poison, 2 disease, 5 frozen).
        if (negEf.operation == (int)EFFECT_OP.SEAL)
        {
            negEffectId = (int)NEGATIVE_TYPE.SEAL;
        }
        else if (negEf.parameter.ability == 1)
        {
            negEffectId = (int)NEGATIVE_TYPE.POISON;
        }
        else if (negEf.parameter.ability == 2)
        {
            negEffectId = (int)NEGATIVE_TYPE.DESEASE;
        }
        else if (negEf.parameter.ability == 5)
        {
            negEffectId = (int)NEGATIVE_TYPE.ICECE;
        }
    }
}
