// Skill that turns the listed enemies into sheep.
using System.Collections.Generic;

public class Polymorph_Sheep : Skill_Cast
{
    public int pveindex;
    public int trigger_skilL_Id;
    public List<Polymorph_Sheep_Target> targets = new List<Polymorph_Sheep_Target>();
    public Polymorph_Sheep(int op) : base(op)
    {
    }
}
