// How an attack was made: by gems or by a skill.
public enum AttackType
{
    E_Normal = 0,
    E_Skill = 1,
}
