// Enemy skill that turns gems of one colour into another.

public class EnemyChangPearl : Skill_Cast
{
    public int pveindex;
    public int trigger_skilL_Id;
    public int pearlfrom;
    public int pearlto;
    public int ability;
    public EnemyChangPearl(int op) : base(op)
    {
    }
}
