// Negative skill that keeps a pet alive once.

public class GodBless : NegativeEffect
{
    public int pveindex;
    public int skillId;
    public int skillLevel;
    public GodBless(int op, int pveindex, int skillId, int skillLevel) : base(op)
    {
        this.pveindex = pveindex;
        this.skillId = skillId;
        this.skillLevel = skillLevel;
    }
}
