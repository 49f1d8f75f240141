// Curse: a hit now and poison for some rounds.

public class WishEvil : Skill_Cast
{
    public int pveIndex;
    public int trigger_pskill;
    public Property_Type Type;
    public int whoSuffer;
    public int whoSuffer_curHp;
    public int hurt;
    public int leftRound;
    public WishEvil(int op) : base(op)
    {
    }
}
