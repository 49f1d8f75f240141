// A stunning hit on one enemy.

public class Stun : Skill_Cast
{
    public int pveindex;
    public int trigger_skilL_Id;
    public int toWho;
    public int enemyCurhp;
    public int primitiveAttack;
    public int round;
    public Stun(int op) : base(op)
    {
    }
}
