// Effect operation codes (Effect.operation) of negative skills.
public enum eNEGSKILLTRIGGLEIO
{
    /// <summary>
    /// The values are assigned explicitly, 501 through 513 with no gaps, so reordering the members
    /// leaves them unchanged.
    /// </summary>
    Restriction = 501,
    DeadAgain = 502,
    RestoreHP = 503,
    TwoWay = 504,
    Sealing = 505,
    CriticalMultiple = 506,
    DamageReflected = 507,
    DamageReductionAbsolute = 508,
    ReductionRate = 509,
    RecoveryReduction = 510,
    Regenerate = 511,
    Dynamic = 512,
    Improve = 513,
}
