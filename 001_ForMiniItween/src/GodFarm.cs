// Shield laid on the listed pets by a passive skill.
using System.Collections.Generic;

public class GodFarm : Skill_Cast
{
    public int whoCast_index;
    public int trigger_skill_id;
    public List<int> benifit_Pet = new List<int>();
    public GodFarm(int op) : base(op)
    {
    }
}
