// Op code of a skill record (Skill_Cast.op) as BattleProcess shows it.
public enum SKILLCAST_TYPE
{
    ATTACK = 0,
    RECOVERY = 1,
    PROTECT_SHIELD = 2,
    DEBUFF = 3,
    DREAM_FOR_MANY_TURNS = 5,
}
