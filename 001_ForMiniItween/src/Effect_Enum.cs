// Effect operation codes (Effect.operation) of attack and captain skills.
public enum Effect_Enum
{
    Op_Recover = 101,
    Op_Sacrifice = 102,
    Op_TonsGravity = 103,
    Op_Squid = 104,
    Op_DiamondSpear = 105,
    Op_SuckBlood = 106,
    Op_Rescue = 107,
    Op_COMBO_NUM_ENHANCE = 108,
    Op_COMBO_ATTRIBUTE_ENHANCE = 109,
    Op_COMBO_N_ATTRIBUTE_ENHANCE = 110,
    Op_BatheReduceDefend = 111,
    Op_PhysicalAttack = 112,
    Op_WishSbEvil = 113,
    Op_DamageAndRecovery = 114,
}
