// HP lost by one pet, and its HP after it.

public class EveryRound_Hurt : Skill_Cast
{
    public int pve_index;
    public int hurt;
    public int curHp;
    public EveryRound_Hurt() : base(0)
    {
    }
}
