// Battle playback record: built by BattleProcess from a round's results, played by PetManager.
using System.Collections.Generic;

/// <summary>
/// A mercy-if-die mark (op 9) shown on the fighter it protects.
/// </summary>
public class BattleActionOnceSkillSpecial : BattleActionOnceSkill
{
    public int i_TargetID;

    public BattleActionOnceSkillSpecial(int targetID, int skillID) : base(skillID, BattleAction.SkillType.Speacial)
    {
        i_TargetID = targetID;
    }
}
