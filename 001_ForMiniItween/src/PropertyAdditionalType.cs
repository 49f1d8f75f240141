// Index of each bonus in the four-value bonus arrays (attack, HP, recovery, speed).
public static class PropertyAdditionalType
{
    public const int ADDITIONAL_ATTACK = 0;
    public const int ADDITIONAL_HP = 1;
    public const int ADDITIONAL_RECOVER = 2;
    public const int ADDITIONAL_SPEED = 3;
}
