// Battle playback record: built by BattleProcess from a round's results, played by PetManager.
using System.Collections.Generic;

/// <summary>
/// An enemy strengthen (op 69) on the listed fighters for some rounds.
/// </summary>
public class BattleActionOnceSkillStrong : BattleActionOnceSkill
{
    public int i_Round;
    public List<int> list_Index;

    public BattleActionOnceSkillStrong(int skillID, int round, List<int> targets) : base(skillID, BattleAction.SkillType.Strong)
    {
        i_Round = round;
        list_Index = targets;
    }
}
