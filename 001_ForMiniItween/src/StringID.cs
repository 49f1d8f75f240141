/// <summary>
/// Strings-table ids of the battle result screen (the values are the ids).
/// </summary>
public enum StringID
{
    BATTLE_RESULT_TITLE1 = 3001,
    BATTLE_RESULT_TITLE2 = 3002,
    BATTLE_RESULT_TITLE3 = 3003,
    BATTLE_RESULT_TITLE_COINS = 3004,
    BATTLE_RESULT_TITLE_EXP = 3005,
    BATTLE_NEXT_EXP = 3006,
    BATTLE_LEVEL_1 = 3007,
    BATTLE_LEVEL_2 = 3008,
    BATTLE_LEVEL_3 = 3009,
    BATTLE_LEVEL_4 = 3010,
}
