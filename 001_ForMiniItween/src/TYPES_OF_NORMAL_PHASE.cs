// Skip-phase flag (skill.setSkipPhase) for the normal damage phase; a power of two beside skill.SKIP_*.
public enum TYPES_OF_NORMAL_PHASE
{
    DAMAGE = 128,
}
