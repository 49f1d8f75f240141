// A round of changed stats.

public class TmpBWH_Buff : Skill_Cast
{
    public int pve_index;
    public int trigger_id;
    public int round;
    public TmpBWH_Buff(int op) : base(op)
    {
    }
}
