// Battle playback record: built by BattleProcess from a round's results, played by PetManager.
using System.Collections.Generic;

/// <summary>
/// A pursuing scorpion of a keep-fighting step: the hits.
/// </summary>
public class BattleActionOnceSkillPursue : BattleActionOnceSkill
{
    public List<BattleActionOnceHurt> list_BAOH;

    public BattleActionOnceSkillPursue(int skillID) : base(skillID, BattleAction.SkillType.Pursue)
    {

    }
}
