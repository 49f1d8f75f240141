// Battle playback record: built by BattleProcess from a round's results, played by PetManager.
using System.Collections.Generic;

/// <summary>
/// A freeze received, with the rounds it still lasts.
/// </summary>
public class BattleActionOnceSkillRecieveFrozen : BattleActionOnceSkill
{
    public int i_CurRound;

    public BattleActionOnceSkillRecieveFrozen(int curRound, int skillID) : base(skillID, BattleAction.SkillType.RecieveFrozen)
    {
        i_CurRound = curRound;
    }
}
