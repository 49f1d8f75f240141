// Rune ids looked up in battle.
public enum GiftId
{
    GROUP_DAMAGE = 11,
}
