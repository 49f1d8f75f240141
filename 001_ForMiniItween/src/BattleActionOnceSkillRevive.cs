// Battle playback record: built by BattleProcess from a round's results, played by PetManager.
using System.Collections.Generic;

/// <summary>
/// An enemy that revives itself (op 57); aPet is the revived pet.
/// </summary>
public class BattleActionOnceSkillRevive : BattleActionOnceSkill
{
    public Pet aPet;

    public BattleActionOnceSkillRevive(int skillID) : base(skillID, BattleAction.SkillType.Revive)
    {

    }
}
