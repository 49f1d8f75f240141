// Critical hit given by a negative skill.

public class Critical : NegativeEffect
{
    public int skillId;
    public int skillLevel;
    public Critical(int op, int skillId, int skillLevel) : base(op)
    {
        this.skillId = skillId;
        this.skillLevel = skillLevel;
    }
}
