// Battle playback record: built by BattleProcess from a round's results, played by PetManager.
using System.Collections.Generic;

/// <summary>
/// An enemy skill turning gems of several colours into others, pair by pair.
/// </summary>
public class BattleActionOnceSkillChangePearlArr : BattleActionOnceSkill
{
    public int[] from;
    public int[] to;

    public BattleActionOnceSkillChangePearlArr(int skillID, int[] pearlFrom, int[] pearlTo) : base(skillID, BattleAction.SkillType.ChangePearlArr)
    {
        from = pearlFrom;
        to = pearlTo;
    }
}
