// Battle playback record: built by BattleProcess from a round's results, played by PetManager.
using System.Collections.Generic;

/// <summary>
/// A taunt on the listed fighters for some rounds.
/// </summary>
public class BattleActionOnceSkillTaunt : BattleActionOnceSkill
{
    public List<int> list_TargetTauntIndex;
    public int i_TauntRounds;

    public BattleActionOnceSkillTaunt(List<int> targets, int skillID, int rounds) : base(skillID, BattleAction.SkillType.Taunt)
    {
        list_TargetTauntIndex = targets;
        i_TauntRounds = rounds;
    }
}
