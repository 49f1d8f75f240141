// Roar: shields for the listed pets and a hit on the roaring pet.
using System.Collections.Generic;

public class Roar : Skill_Cast
{
    public int pveIndex;
    public int trigger_id;
    public int round;
    public int curHp;
    public int hurtHp;
    public int shieldGrass;
    public int shieldNormal;
    public List<int> benefit_who = new List<int>();
    public Roar(int op) : base(op)
    {
    }
}
