// What one pet did in one attack: who attacked, the hits and heals it caused, and the skill and passive events on the way.
using System.Collections.Generic;

public class Action
{
    public int attacker_index;
    public Property_Type type;
    public int leftHp;
    public int status;
    public int triggerCapSkill;
    public float primitiveAttack;
    public int sharedDamage;
    public int recoveryHp;
    public int finalRecoveryHp;
    public List<Suffer> sufferAttack = new List<Suffer>();
    public List<SharedDamage> sharedAttack = new List<SharedDamage>();
    public List<Skill_Cast> castSkill = new List<Skill_Cast>();
    public List<NegativeEffect> NegAttack = new List<NegativeEffect>();
    public List<Skill_Cast> HpHOT = new List<Skill_Cast>();
}
