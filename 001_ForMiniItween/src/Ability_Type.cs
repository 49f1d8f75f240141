// Stat raised or lowered by a buff effect (effect.parameter.ability), in Measurements order.
public enum Ability_Type
{
    HP = 1,
    ATK = 2,
    REC = 3,
    DEF = 4,
    SPEED = 5,
}
