// Battle playback record: built by BattleProcess from a round's results, played by PetManager.
using System.Collections.Generic;

/// <summary>
/// A stun received for some rounds.
/// </summary>
public class BattleActionOnceSkillRecieveStun : BattleActionOnceSkill
{
    public int i_Round;

    public BattleActionOnceSkillRecieveStun(int round, int skillID) : base(skillID, BattleAction.SkillType.RecieveStun)
    {
        i_Round = round;
    }
}
