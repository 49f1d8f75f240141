// One round of a debuff (poison, seal, frozen, disease) on a pet.

public class Debuff_SKill_cast : Skill_Cast
{
    public int pve_index;
    public int curRound;
    public int loseHp;
    public int curHp;
    public int trigger_negEffectId;
    public int trigger_negskill;
    public Debuff_SKill_cast(int op) : base(op)
    {
    }
}
