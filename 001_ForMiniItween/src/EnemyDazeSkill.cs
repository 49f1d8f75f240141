// Enemy skill that dazes the player, with its notice text.

public class EnemyDazeSkill : Skill_Cast
{
    public int pveindex;
    public int trigger_skilL_Id;
    public string notice;
    public EnemyDazeSkill(int op) : base(op)
    {
    }
}
