// Battle playback record: built by BattleProcess from a round's results, played by PetManager.
using System.Collections.Generic;

/// <summary>
/// A ghost-damage skill (op 58): one entire hurt per target.
/// </summary>
public class BattleActionOnceSkillBang : BattleActionOnceSkill
{
    public List<BattleActionOnceEntireHurt> list_Hurt = new List<BattleActionOnceEntireHurt>();

    public BattleActionOnceSkillBang(int skillID) : base(skillID, BattleAction.SkillType.Bang)
    {

    }
}
