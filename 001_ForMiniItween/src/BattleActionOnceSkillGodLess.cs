// Battle playback record: built by BattleProcess from a round's results, played by PetManager.
using System.Collections.Generic;

/// <summary>
/// A god-bless skill shown on the fighter who owns it.
/// </summary>
public class BattleActionOnceSkillGodLess : BattleActionOnceSkill
{
    public int i_RealUserIndex;

    public BattleActionOnceSkillGodLess(int realUserIndex, int skillID) : base(skillID, BattleAction.SkillType.GodLess)
    {
        i_RealUserIndex = realUserIndex;
    }
}
