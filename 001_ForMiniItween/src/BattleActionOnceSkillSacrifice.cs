// Battle playback record: built by BattleProcess from a round's results, played by PetManager.
using System.Collections.Generic;

/// <summary>
/// A sacrifice (op 6): one fighter takes a hit so another is healed.
/// </summary>
public class BattleActionOnceSkillSacrifice : BattleActionOnceSkill
{
    public int i_RealUserIndex;
    public int i_benefitIndex;
    public BattleActionOnceRecover aBAOR;
    public BattleActionOnceHurt aBAOH;

    public BattleActionOnceSkillSacrifice(int realUserIndex, int benefitIndex, BattleActionOnceRecover recover, BattleActionOnceHurt hurt, int skillID) : base(skillID, BattleAction.SkillType.Sacrifice)
    {
        i_RealUserIndex = realUserIndex;
        i_benefitIndex = benefitIndex;
        aBAOR = recover;
        aBAOH = hurt;
    }
}
