// The data part of the GET_BATTLE_INFO reply: the monsters of each wave of the floor and the enemy AI settings.

/// <summary>
/// fl holds the monsters of each wave (fl[0] is wave 1). ai and viord are copied onto every
/// monster by BattleResponse; violent is the attack factor of a boss in its violent rounds.
/// enemyHasSkill is set by BattleResponse when any monster casts skills.
/// </summary>
public class HttpBattleData
{
    public Monster[][] fl;
    public int ai;
    public int viord;
    public int violent;
    public bool enemyHasSkill;
    /// <summary>
    /// The player's stamina after paying for the fight.
    /// </summary>
    public int power;
}
