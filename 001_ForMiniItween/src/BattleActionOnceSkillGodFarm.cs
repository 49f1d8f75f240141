// Battle playback record: built by BattleProcess from a round's results, played by PetManager.
using System.Collections.Generic;

/// <summary>
/// A god-farm shield given to the listed fighters.
/// </summary>
public class BattleActionOnceSkillGodFarm : BattleActionOnceSkill
{
    public List<int> list_Benefit;

    public BattleActionOnceSkillGodFarm(int skillID, List<int> benefit) : base(skillID, BattleAction.SkillType.GodFarm)
    {
        list_Benefit = benefit;
    }
}
