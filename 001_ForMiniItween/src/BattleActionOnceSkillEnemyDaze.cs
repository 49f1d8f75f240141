// Battle playback record: built by BattleProcess from a round's results, played by PetManager.
using System.Collections.Generic;

/// <summary>
/// An enemy daze (op 64), with the text it shows.
/// </summary>
public class BattleActionOnceSkillEnemyDaze : BattleActionOnceSkill
{
    public string str_Text;

    public BattleActionOnceSkillEnemyDaze(int skillID, string text) : base(skillID, BattleAction.SkillType.Daze)
    {
        str_Text = text;
    }
}
