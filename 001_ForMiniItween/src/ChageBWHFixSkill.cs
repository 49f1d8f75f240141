// Passive that changes the stats of the listed pets for some rounds.
using System.Collections.Generic;

public class ChageBWHFixSkill : Skill_Cast
{
    public int pveindex;
    public int trigger_skilL_Id;
    public int duration;
    public List<Pet> affect_PetObj = new List<Pet>();
    public ChageBWHFixSkill(int op) : base(op)
    {
    }
}
