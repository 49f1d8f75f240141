// Limits of stamina potions.
public static class PowerBottle
{
    public const int POWER_BOTTLE_NUMBER_MIN = 1;
}
