// Battle playback record: built by BattleProcess from a round's results, played by PetManager.
using System.Collections.Generic;

/// <summary>
/// A cripple debuff received, with the hit it gave (may be null).
/// </summary>
public class BattleActionOnceSkillRecieveCripple : BattleActionOnceSkill
{
    public int i_CurRound;
    public BattleActionOnceHurt aBAOH;

    public BattleActionOnceSkillRecieveCripple(int curRound, int skillID, BattleActionOnceHurt hurt) : base(skillID, BattleAction.SkillType.RecieveCripple)
    {
        i_CurRound = curRound;
        aBAOH = hurt;
    }
}
