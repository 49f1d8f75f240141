// Skip-phase flag (skill.setSkipPhase) set once an HP-percent effect is dealt; a power of two beside skill.SKIP_*.
public enum eEffectResult
{
    MoreHPPercent = 64,
}
