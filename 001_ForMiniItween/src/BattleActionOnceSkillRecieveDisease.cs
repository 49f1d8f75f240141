// Battle playback record: built by BattleProcess from a round's results, played by PetManager.
using System.Collections.Generic;

/// <summary>
/// A disease received, with the rounds it still lasts.
/// </summary>
public class BattleActionOnceSkillRecieveDisease : BattleActionOnceSkill
{
    public int i_CurRound;

    public BattleActionOnceSkillRecieveDisease(int curRound, int skillID) : base(skillID, BattleAction.SkillType.RecieveDisease)
    {
        i_CurRound = curRound;
    }
}
