// How an enemy pet is driven: by its AI with skills, by its AI without skills, or by another player (PvP).
public enum ENEMEY_TYPE
{
    CAMP_ENEMY_AI = 0,
    CAMP_ENEMY_AI_WITHOUT_SKILL = 1,
    CAMP_ENEMY_PLAYER = 2,
}
