// Battle playback record: built by BattleProcess from a round's results, played by PetManager.
using System.Collections.Generic;

/// <summary>
/// A guard break on the listed pets for some rounds.
/// </summary>
public class BattleActionOnceSkillGuardBroken : BattleActionOnceSkill
{
    public int i_Round;
    public List<int> list_Index;

    public BattleActionOnceSkillGuardBroken(int skillID, List<Pet> pets, int round) : base(skillID, BattleAction.SkillType.GuardBroken)
    {
        i_Round = round;
        list_Index = new List<int>();
        if (pets != null)
        {
            foreach (Pet pet in pets)
            {
                list_Index.Add(pet.pveIndex);
            }
        }
    }
}
