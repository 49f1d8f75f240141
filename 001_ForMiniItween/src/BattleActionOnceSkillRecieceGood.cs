// Battle playback record: built by BattleProcess from a round's results, played by PetManager.
using System.Collections.Generic;

/// <summary>
/// A good effect received by one fighter, with the rounds it lasts.
/// </summary>
public class BattleActionOnceSkillRecieceGood : BattleActionOnceSkill
{
    public enum WhichType
    {
        EnhanceBWH,
        IcePiece,
        Roar,
    }
    public int i_CurRound;
    /// <summary>The fighter that gets a roar; -1 when the action's own fighter gets the effect.</summary>
    public int i_Index = -1;
    public WhichType myWhichType;

    public BattleActionOnceSkillRecieceGood(int curRound, int skillID, WhichType which) : base(skillID, BattleAction.SkillType.RecieveGood)
    {
        i_CurRound = curRound;
        myWhichType = which;
    }

    public BattleActionOnceSkillRecieceGood(int curRound, int skillID, WhichType which, int index) : this(curRound, skillID, which)
    {
        i_Index = index;
    }
}
