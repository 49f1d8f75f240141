// Round of the lowered-defence debuff left by a breath attack.

public class Breath_Reduce_Defend_Debuff : Skill_Cast
{
    public int who_suffer;
    public int trigger_pskil;
    public int leftRound;
    public Breath_Reduce_Defend_Debuff(int op) : base(op)
    {
    }
}
