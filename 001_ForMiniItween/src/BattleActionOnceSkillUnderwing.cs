// Battle playback record: built by BattleProcess from a round's results, played by PetManager.
using System.Collections.Generic;

/// <summary>
/// A fighter taking part of a hit for another (op 7).
/// </summary>
public class BattleActionOnceSkillUnderwing : BattleActionOnceSkill
{
    public int i_AttackerIndex;
    public BattleActionOnceHurt aBAOH;

    public BattleActionOnceSkillUnderwing(int attackerIndex, BattleActionOnceHurt hurt, int skillID) : base(skillID, BattleAction.SkillType.Underwing)
    {
        i_AttackerIndex = attackerIndex;
        aBAOH = hurt;
    }
}
