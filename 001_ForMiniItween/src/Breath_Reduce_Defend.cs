// Breath attack that lowers the defence of every target it hits.
using System.Collections.Generic;

public class Breath_Reduce_Defend : Skill_Cast
{
    public int pveIndex;
    public int trigger_pskill;
    public Property_Type type;
    public List<EveryRound_Hurt_Ex> sufferList = new List<EveryRound_Hurt_Ex>();
    public Breath_Reduce_Defend(int op) : base(op)
    {
    }
}
