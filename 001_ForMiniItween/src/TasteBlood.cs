// Taste of blood: the pet grows stronger after a kill.

public class TasteBlood : NegativeEffect
{
    public int skillLevel;
    public int skillId;
    public int effectId;
    public TasteBlood(int op, int skillLevel, int skillId, int effectId) : base(op)
    {
        this.skillLevel = skillLevel;
        this.skillId = skillId;
        this.effectId = effectId;
    }
}
