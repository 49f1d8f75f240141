// Battle playback record: built by BattleProcess from a round's results, played by PetManager.
using System.Collections.Generic;

/// <summary>
/// An enemy weaken (op 60) on the listed fighters for some rounds.
/// </summary>
public class BattleActionOnceSkillWeaken : BattleActionOnceSkill
{
    public int i_Round;
    public List<int> list_Index;

    public BattleActionOnceSkillWeaken(int skillID, int round, List<int> targets) : base(skillID, BattleAction.SkillType.Weaken)
    {
        i_Round = round;
        list_Index = targets;
    }
}
