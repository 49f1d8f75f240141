// Battle playback record: built by BattleProcess from a round's results, played by PetManager.
using System.Collections.Generic;

/// <summary>
/// A healing skill, with the heal of each target.
/// </summary>
public class BattleActionOnceSkillRecover : BattleActionOnceSkill
{
    public List<BattleActionOnceRecover> list_Recover = new List<BattleActionOnceRecover>();

    public BattleActionOnceSkillRecover(int skillID) : base(skillID, BattleAction.SkillType.Recover)
    {

    }
}
