// Skip-phase flag (skill.setSkipPhase) set once a holy-damage effect is dealt; a power of two beside skill.SKIP_*.
public enum FightingCharacteristic_Type
{
    HolyDamage = 16,
}
