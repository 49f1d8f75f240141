// Battle playback record: built by BattleProcess from a round's results, played by PetManager.
using System.Collections.Generic;

/// <summary>
/// A repeated hit (op 9): i_Count hits, one entire hurt per target.
/// </summary>
public class BattleActionOnceSkillStumNew : BattleActionOnceSkill
{
    public int i_Count;
    public List<BattleActionOnceEntireHurt> list_Hurt = new List<BattleActionOnceEntireHurt>();

    public BattleActionOnceSkillStumNew(int skillID, int count) : base(skillID, BattleAction.SkillType.StunNew)
    {
        i_Count = count;
    }
}
