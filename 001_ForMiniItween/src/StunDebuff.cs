// A round of being stunned.

public class StunDebuff : Skill_Cast
{
    public int pveindex;
    public int trigger_skilL_Id;
    public int round;
    public StunDebuff(int op) : base(op)
    {
    }
}
