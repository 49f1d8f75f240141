// Stat raised by a negative skill (effect.parameter.ability), in Measurements order.
public enum ATTR_PROMOT_TYPE
{
    ATTACK = 2,
    RECO = 3,
    SPEED = 5,
}
