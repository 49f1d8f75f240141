// A round of a weakening debuff on a pet.

public class WeakenDebuffCast : Skill_Cast
{
    public int pve_index;
    public int curRound;
    public int curHp;
    public int loseHp;
    public int trigger_negEffectId;
    public int trigger_skill;
    public Suffer suffer;
    public WeakenDebuffCast(int op) : base(op)
    {
    }
}
