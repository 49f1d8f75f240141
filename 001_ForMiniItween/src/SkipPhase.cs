// Skip-phase flag (skill.setSkipPhase) keeping an effect for the revive phase; a power of two beside skill.SKIP_*.
public enum SkipPhase
{
    castReliveSkillPhase = 32,
}
