// Passive that protects the listed pets from dying for some rounds.
using System.Collections.Generic;

public class MercyHeart : Skill_Cast
{
    public int whoCast_index;
    public int trigger_skill_id;
    public int round;
    public List<int> benifit_Pet = new List<int>();
    public MercyHeart(int op) : base(op)
    {
    }
}
