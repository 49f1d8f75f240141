// Effect operation codes (Effect.operation) of taunt, calm and disable buffs.
public enum GameOperation
{
    Tanut = 301,
    BeCalm = 601,
    DisableFuction = 307,
}
