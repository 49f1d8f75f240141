// How enemy holy damage is sized (effect.parameter.type).
public enum Holy_Damage_Type
{
    byAttAck = 1,
}
