// A round of being a sheep.

public class Polymorph_Sheep_Debuff : Skill_Cast
{
    public int pveindex;
    public int trigger_skilL_Id;
    public int round;
    public Polymorph_Sheep_Debuff(int op) : base(op)
    {
    }
}
