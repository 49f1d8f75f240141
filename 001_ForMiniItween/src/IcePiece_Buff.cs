// A round of the ice buff.

public class IcePiece_Buff : Skill_Cast
{
    public int pve_index;
    public int trigger_id;
    public int round;
    public int attack;
    public Property_Type kind;
    public IcePiece_Buff(int op) : base(op)
    {
    }
}
