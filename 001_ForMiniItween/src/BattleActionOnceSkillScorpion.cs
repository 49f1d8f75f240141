// Battle playback record: built by BattleProcess from a round's results, played by PetManager.
using System.Collections.Generic;

/// <summary>
/// An enemy scorpion mark (op 68) on the listed fighters for some rounds.
/// </summary>
public class BattleActionOnceSkillScorpion : BattleActionOnceSkill
{
    public int i_Round;
    public List<int> list_Index;

    public BattleActionOnceSkillScorpion(int skillID, int round, List<int> targets) : base(skillID, BattleAction.SkillType.Scorpion)
    {
        i_Round = round;
        list_Index = targets;
    }
}
