// One skill event of an attack; op tells BattleProcess how to show it.

public class Skill_Cast
{
    public int op;
    public Skill_Cast(int op)
    {
        this.op = op;
    }
}
