// Battle playback record: built by BattleProcess from a round's results, played by PetManager.
using System.Collections.Generic;

/// <summary>
/// An enemy attack on the whole team (op 62 or 76): one entire hurt per target.
/// </summary>
public class BattleActionOnceSkillEntireAttack : BattleActionOnceSkill
{
    public List<BattleActionOnceEntireHurt> list_Hurt = new List<BattleActionOnceEntireHurt>();

    public BattleActionOnceSkillEntireAttack(int skillID) : base(skillID, BattleAction.SkillType.EntireAttack)
    {

    }
}
