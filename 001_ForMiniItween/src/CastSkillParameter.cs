// The pets that cast their skill this turn, in the order they were chosen.
using System.Collections.Generic;

public class CastSkillParameter : BaseParameter
{
    public List<int> Spellcaster = new List<int>();
    public CastSkillParameter() : base(0)
    {
    }
    public void appendSkillcaster(int pveIndex)
    {
    if (!Spellcaster.Contains(pveIndex))
    {
    Spellcaster.Add(pveIndex);
    }
    }
    public void removeSkillcaster(int pveIndex)
    {
    Spellcaster.Remove(pveIndex);
    }
    public bool checkIfInTurn(Pet pet)
    {
    return pet != null && Spellcaster.Contains(pet.pveIndex);
    }
}
