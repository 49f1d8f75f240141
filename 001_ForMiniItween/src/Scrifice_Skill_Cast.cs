// Sacrifice: a pet takes the hit for another and heals.

public class Scrifice_Skill_Cast : NegativeEffect
{
    public int pve_index;
    public int who_aid;
    public int trigger_lskill;
    public Suffer hitted;
    public EveryRound_Recover recover;
    public Scrifice_Skill_Cast(int op) : base(op)
    {
    }
}
