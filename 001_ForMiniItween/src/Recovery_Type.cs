// How an enemy heal is sized (effect.parameter.type): a fixed amount, by attack, or by the healed pet's HP.
public enum Recovery_Type
{
    constant = 1,
    byAttack = 2,
    byGuyHp = 3,
}
