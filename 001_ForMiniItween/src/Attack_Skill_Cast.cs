// Attack cast by a passive skill: the hit target and how the hit was made.

public class Attack_Skill_Cast : Skill_Cast
{
    public int trigger_pskill;
    public int attack_type;
    public Suffer suffer;
    public Attack_Skill_Cast(int op) : base(op)
    {
    }
}
