// Op code of a record made by an attack (Skill_Cast.op) as BattleProcess shows it.
public enum Action_Enum
{
    ScrificeSk = 6,
    TakeUnderOneWing = 7,
    SkillDamage = 9,
    DamageRecover = 46,
    WishEvil = 48,
    WishEvilPoison = 49,
    HolyDamage = 61,
    BreathReduceDefend = 70,
    BreathReduceDefendDBuFF = 71,
}
