// Skill that lowers the defence of the listed pets.
using System.Collections.Generic;

public class ReduceDefend : Skill_Cast
{
    public int pveIndex;
    public int trigger_pskill;
    public List<defendRound> whoSufferList = new List<defendRound>();
    public ReduceDefend(int op) : base(op)
    {
    }
}
