// A round of the roar buff.

public class Roar_Trigger : Skill_Cast
{
    public int pveIndex;
    public int trigger_id;
    public int round;
    public bool show;
    public Roar_Trigger(int op) : base(op)
    {
    }
}
