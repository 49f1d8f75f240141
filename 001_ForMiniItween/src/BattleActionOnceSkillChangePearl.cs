// Battle playback record: built by BattleProcess from a round's results, played by PetManager.
using System.Collections.Generic;

/// <summary>
/// An enemy skill turning every gem of one colour into another.
/// </summary>
public class BattleActionOnceSkillChangePearl : BattleActionOnceSkill
{
    public int from;
    public int to;

    public BattleActionOnceSkillChangePearl(int skillID, int pearlFrom, int pearlTo) : base(skillID, BattleAction.SkillType.ChangePearl)
    {
        from = pearlFrom;
        to = pearlTo;
    }
}
