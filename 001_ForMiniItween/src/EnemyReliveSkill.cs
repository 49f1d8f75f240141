// Enemy skill that brings a dead pet back.

public class EnemyReliveSkill : Skill_Cast
{
    public int pveindex;
    public int trigger_skilL_Id;
    public int who_suffer;
    public int curHp;
    public int totalHp;
    public int petNum;
    public Pet pet;
    public EnemyReliveSkill(int op) : base(op)
    {
    }
}
