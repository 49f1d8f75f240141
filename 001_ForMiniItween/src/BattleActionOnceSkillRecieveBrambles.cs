// Battle playback record: built by BattleProcess from a round's results, played by PetManager.
using System.Collections.Generic;

/// <summary>
/// A brambles debuff received, with the hit it gave (may be null).
/// </summary>
public class BattleActionOnceSkillRecieveBrambles : BattleActionOnceSkill
{
    public int i_CurRound;
    public BattleActionOnceHurt aBAOH;

    public BattleActionOnceSkillRecieveBrambles(int curRound, int skillID, BattleActionOnceHurt hurt) : base(skillID, BattleAction.SkillType.RecieveBrambles)
    {
        i_CurRound = curRound;
        aBAOH = hurt;
    }
}
