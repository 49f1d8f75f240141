// Effect operation codes (Effect.operation) of passive skills.
public enum EFFECT_OP
{
    AREA_ATTACK = 201,
    RECOVER_BLOOD_LIMIT = 202,
    PROTECT_FROM_DAMAGE = 203,
    REMOVE_BAD_EFFECT_PASSIVE_SKILL = 204,
    RECOVER_BLOOD = 205,
    FORCE_GOD_BREATH = 206,
    AREA_ATTACK_RECOVER = 207,
    DREAM_FOR_MANY_TURNS = 208,
    Debuff = 209,
    SEAL = 210,
}
