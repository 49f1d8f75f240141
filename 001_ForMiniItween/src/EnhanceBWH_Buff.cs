// A round of raised stats.

public class EnhanceBWH_Buff : Skill_Cast
{
    public int pve_index;
    public int trigger_id;
    public int round;
    public Measurements kind;
    public EnhanceBWH_Buff(int op) : base(op)
    {
    }
}
