// Rounds left of a pet's rage.

public class ViolentBuff : Skill_Cast
{
    public int pveindex;
    public int leavingRound;
    public ViolentBuff(int op) : base(op)
    {
    }
}
