// Burning hit left by a fire skill.

public class FireFrameAtt : Skill_Cast
{
    public int pve_index;
    public int trigger_id;
    public int curHp;
    public int sufferDamage;
    public int roundLast;
    public FireFrameAtt(int op) : base(op)
    {
    }
}
