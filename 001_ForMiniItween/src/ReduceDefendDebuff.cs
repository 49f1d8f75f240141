// A round of lowered defence.

public class ReduceDefendDebuff : Skill_Cast
{
    public int whoSuffer;
    public int trigger_pskill;
    public int leftRound;
    public ReduceDefendDebuff(int op) : base(op)
    {
    }
}
