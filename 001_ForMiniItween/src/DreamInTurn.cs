// Dream buff that heals the listed pets for some rounds.
using System.Collections.Generic;

public class DreamInTurn : Skill_Cast
{
    public int trigger_skill_Id;
    public int duration;
    public List<int> benifit_Pet = new List<int>();
    public DreamInTurn(int op) : base(op)
    {
    }
}
