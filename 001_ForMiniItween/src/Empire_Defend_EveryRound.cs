// A round of the defence stance going down.

public class Empire_Defend_EveryRound : Skill_Cast
{
    public int pveIndex;
    public int triggerId;
    public int curRound;
    public Empire_Defend_EveryRound(int op) : base(op)
    {
    }
}
