// Effect operation codes (Effect.operation) of taunt and disabling skills.
public enum op
{
    TauntSkill = 301,
    BeTauntSkill = 302,
    StunOp = 303,
    SealSkill = 304,
    Polymorph = 305,
    IcePiece = 306,
    DisableSkill = 307,
}
