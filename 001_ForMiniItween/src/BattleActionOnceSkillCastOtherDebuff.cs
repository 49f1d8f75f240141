// Battle playback record: built by BattleProcess from a round's results, played by PetManager.
using System.Collections.Generic;

/// <summary>
/// A debuff cast on one fighter for some rounds; i_DebuffIndex picks its icon.
/// </summary>
public class BattleActionOnceSkillCastOtherDebuff : BattleActionOnceSkill
{
    public int i_CurRound;
    public int i_TargetID;
    public int i_DebuffIndex;

    public BattleActionOnceSkillCastOtherDebuff(int curRound, int targetID, int skillID, int debuffIndex) : base(skillID, BattleAction.SkillType.CastOtherDebuff)
    {
        i_CurRound = curRound;
        i_TargetID = targetID;
        i_DebuffIndex = debuffIndex;
    }
}
