// Battle playback record: built by BattleProcess from a round's results, played by PetManager.
using System.Collections.Generic;

/// <summary>
/// A seal received, with the rounds it still lasts.
/// </summary>
public class BattleActionOnceSkillRecieveSeal : BattleActionOnceSkill
{
    public int i_CurRound;

    public BattleActionOnceSkillRecieveSeal(int curRound, int skillID) : base(skillID, BattleAction.SkillType.RecieveSeal)
    {
        i_CurRound = curRound;
    }
}
