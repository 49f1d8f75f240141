// Battle playback record: built by BattleProcess from a round's results, played by PetManager.
using System.Collections.Generic;

/// <summary>
/// A charge (op 8) of the acting fighter.
/// </summary>
public class BattleActionOnceSkillCharge : BattleActionOnceSkill
{
    public BattleActionOnceSkillCharge(int skillID) : base(skillID, BattleAction.SkillType.Charge)
    {

    }
}
