// Blood sucked from an enemy by a negative skill.

public class Suck : NegativeEffect
{
    public int pveIndex;
    public int enemyIndex;
    public int effectId;
    public int suckBlood;
    public int curHp;
    public int skillId;
    public int skillLevel;
    /// <summary>
    /// The constructor only copies its arguments into the fields, and op goes to NegativeEffect's
    /// constructor. Nothing is checked or derived here, so suckBlood and curHp reach readers
    /// exactly as the caller gave them.
    /// </summary>
    public Suck(int op, int pveIndex, int enemyIndex, int effectId, int suckBlood, int curHp, int skillId, int skillLevel) : base(op)
    {
        this.pveIndex = pveIndex;
        this.enemyIndex = enemyIndex;
        this.effectId = effectId;
        this.suckBlood = suckBlood;
        this.curHp = curHp;
        this.skillId = skillId;
        this.skillLevel = skillLevel;
    }
}
