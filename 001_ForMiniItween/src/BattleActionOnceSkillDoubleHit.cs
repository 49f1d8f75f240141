// Battle playback record: built by BattleProcess from a round's results, played by PetManager.
using System.Collections.Generic;

/// <summary>
/// An enemy double hit (op 63): one entire hurt per target.
/// </summary>
public class BattleActionOnceSkillDoubleHit : BattleActionOnceSkill
{
    public List<BattleActionOnceEntireHurt> list_Hurt = new List<BattleActionOnceEntireHurt>();

    public BattleActionOnceSkillDoubleHit(int skillID) : base(skillID, BattleAction.SkillType.DoubleHit)
    {

    }
}
