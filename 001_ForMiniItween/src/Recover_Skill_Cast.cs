// Heal cast by a skill: who cast it and who was healed.
using System.Collections.Generic;

public class Recover_Skill_Cast : Skill_Cast
{
    public int casterIndex;
    public int trigger_pskill;
    public EveryRound_Recover recover;
    public Recover_Skill_Cast(int op) : base(op)
    {
    }
}
