// A round of the curse's poison.

public class WishEvil_Poison : Skill_Cast
{
    public int whoSuffer;
    public int curHp;
    public int hurt;
    public int leftRound;
    public int trigger_pskill;
    public WishEvil_Poison(int op) : base(op)
    {
    }
}
