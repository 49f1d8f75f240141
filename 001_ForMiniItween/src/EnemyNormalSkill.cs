// Enemy skill that lays a buff or debuff on the listed pets for some rounds.
using System.Collections.Generic;

public class EnemyNormalSkill : Skill_Cast
{
    public int pveindex;
    public int trigger_skilL_Id;
    public int duration;
    public List<int> affect_Pet = new List<int>();
    public List<Pet> affect_PetObj = new List<Pet>();
    public EnemyNormalSkill(int op) : base(op)
    {
    }
}
