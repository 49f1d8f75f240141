// Limits of stamina potions: item numbers from 6000 up are potions (ShowSpoils: "6000 and up add a power"); below 3000 and 5000-5999 are pets, 3000-4999 skill books.
public static class PowerBottle
{
    public const int POWER_BOTTLE_NUMBER_MIN = 6000;
}
