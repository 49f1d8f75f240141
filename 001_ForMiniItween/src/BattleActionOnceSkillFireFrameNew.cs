// Battle playback record: built by BattleProcess from a round's results, played by PetManager.
using System.Collections.Generic;

/// <summary>
/// A double fire frame (op 37): i_Count hits, one entire hurt per target.
/// </summary>
public class BattleActionOnceSkillFireFrameNew : BattleActionOnceSkill
{
    public int i_Count;
    public List<BattleActionOnceEntireHurt> list_Hurt = new List<BattleActionOnceEntireHurt>();

    public BattleActionOnceSkillFireFrameNew(int skillID, int count) : base(skillID, BattleAction.SkillType.SuperFire)
    {
        i_Count = count;
    }
}
