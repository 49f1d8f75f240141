// Focus: the pet gathers strength for a stronger hit.

public class FocoEnergia : Skill_Cast
{
    public int pveindex;
    public int trigger_skilL_Id;
    public FocoEnergia(int op) : base(op)
    {
    }
}
