// Battle playback record: built by BattleProcess from a round's results, played by PetManager.
using System.Collections.Generic;

/// <summary>
/// The rounds an enemy active skill still needs, shown on that enemy.
/// </summary>
public class BattleActionOnceSkillRoundPrompt : BattleActionOnceSkill
{
    public int i_pveIndex;
    public int i_LeftRound;

    public BattleActionOnceSkillRoundPrompt(int skillID, int pveIndex, int leftRound) : base(skillID, BattleAction.SkillType.RoundPrompt)
    {
        i_pveIndex = pveIndex;
        i_LeftRound = leftRound;
    }
}
