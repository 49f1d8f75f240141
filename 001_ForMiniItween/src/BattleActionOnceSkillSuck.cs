// Battle playback record: built by BattleProcess from a round's results, played by PetManager.
using System.Collections.Generic;

/// <summary>
/// A life steal of a keep-fighting step: the hits and the heal.
/// </summary>
public class BattleActionOnceSkillSuck : BattleActionOnceSkill
{
    public List<BattleActionOnceHurt> list_BAOH;
    public List<BattleActionOnceRecover> list_BAOR;

    public BattleActionOnceSkillSuck(int skillID) : base(skillID, BattleAction.SkillType.Suck)
    {

    }
}
