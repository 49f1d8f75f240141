// Phase of a battle.
public enum BATTLE_PHASE
{
    BATTLE_PHASE_BEGIN = 0,
    BATTLE_PHASE_ONGOING = 1,
    BATTLE_PHASE_WIN = 2,
    BATTLE_PHASE_LOSE = 3,
    BATTLE_PHASE_END = 4,
}
