// Battle playback record: built by BattleProcess from a round's results, played by PetManager.
using System.Collections.Generic;

/// <summary>
/// A violent rage (op 7): the rager loses hp (aBAOH) to gain attack.
/// </summary>
public class BattleActionOnceSkillViolentrage : BattleActionOnceSkill
{
    public BattleActionOnceHurt aBAOH;

    public BattleActionOnceSkillViolentrage(int skillID, BattleActionOnceHurt hurt, float addedAttack) : base(skillID, BattleAction.SkillType.Violentrage)
    {
        aBAOH = hurt;
    }
}
