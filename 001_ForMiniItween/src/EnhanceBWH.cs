// Passive that raises the stats of the listed pets for some rounds.
using System.Collections.Generic;

public class EnhanceBWH : Skill_Cast
{
    public int trigger_skill_Id;
    public int duration;
    public List<int> benifit_Pet = new List<int>();
    public EnhanceBWH(int op) : base(op)
    {
    }
}
