// Op code of a rage record (Skill_Cast.op) as BattleProcess shows it.
public enum Effect_Operation_Type
{
    violent = 31,
}
