// Op code of a fortress holy-damage record (Skill_Cast.op) as BattleProcess shows it.
public enum modelDefine
{
    HNFort = 61,
}
