// Who helps in a battle (a friend or a stranger) and the bonus kinds of helper pets.
public static class BattleHelper
{
    public const int FRIEND = 1;
    public const int STRANGER = 2;
    public const int ATTACK_INCREASE_PET = 1;
    public const int HP_INCREASE_PET = 2;
    public const int CURE_INCREASE_PET = 3;
    public const int SPEED_INCREASE_PET = 4;
}
