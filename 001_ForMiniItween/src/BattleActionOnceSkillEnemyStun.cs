// Battle playback record: built by BattleProcess from a round's results, played by PetManager.
using System.Collections.Generic;

/// <summary>
/// An enemy stun (op 59) on the listed fighters for some rounds.
/// </summary>
public class BattleActionOnceSkillEnemyStun : BattleActionOnceSkill
{
    public int i_Round;
    public List<int> list_Index;

    public BattleActionOnceSkillEnemyStun(int skillID, int round, List<int> targets) : base(skillID, BattleAction.SkillType.EnemyStun)
    {
        i_Round = round;
        list_Index = targets;
    }
}
