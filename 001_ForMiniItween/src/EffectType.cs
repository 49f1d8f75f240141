// Effect operation codes (Effect.operation) checked on passive skills.
public enum EffectType
{
    TYPE_TAUNT = 301,
}
