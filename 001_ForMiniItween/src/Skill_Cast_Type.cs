// Op code of an enemy-skill record (Skill_Cast.op) as BattleProcess shows it.
public enum Skill_Cast_Type
{
    recovery = 1,
    tasteBlood = 3,
    torture = 50,
    seal = 52,
    angry = 54,
    crazy = 56,
    relive = 57,
    bangAttack = 58,
    stun = 59,
    weaken = 60,
    holyDamage = 61,
    combo = 62,
    daze = 64,
    rage = 75,
    crInc = 69,
    breathe = 76,
}
