// Battle playback record: built by BattleProcess from a round's results, played by PetManager.
using System.Collections.Generic;

/// <summary>
/// The scorpion hits of a keep-fighting step: one entire hurt per target.
/// </summary>
public class BattleActionOnceSkillScorpionNew : BattleActionOnceSkill
{
    public List<BattleActionOnceEntireHurt> list_Hurt = new List<BattleActionOnceEntireHurt>();

    public BattleActionOnceSkillScorpionNew(int skillID) : base(skillID, BattleAction.SkillType.ScorpionNew)
    {

    }
}
