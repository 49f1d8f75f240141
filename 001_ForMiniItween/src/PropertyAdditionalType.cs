// Index of each bonus in the four-value bonus arrays (HP, attack, recovery, speed), as PetDataController reads add[0] as HP and add[1] as attack.
public static class PropertyAdditionalType
{
    public const int ADDITIONAL_HP = 0;
    public const int ADDITIONAL_ATTACK = 1;
    public const int ADDITIONAL_RECOVER = 2;
    public const int ADDITIONAL_SPEED = 3;
}
