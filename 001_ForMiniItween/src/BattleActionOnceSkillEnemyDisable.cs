// Battle playback record: built by BattleProcess from a round's results, played by PetManager.
using System.Collections.Generic;

/// <summary>
/// An enemy skill (op 52) that disables the listed pets for some rounds.
/// </summary>
public class BattleActionOnceSkillEnemyDisable : BattleActionOnceSkill
{
    public int from;
    public List<Pet> listPet;
    public int round;

    public BattleActionOnceSkillEnemyDisable(int skillID) : base(skillID, BattleAction.SkillType.EnemyDisable)
    {

    }
}
