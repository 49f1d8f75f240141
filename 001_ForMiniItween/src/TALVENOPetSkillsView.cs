using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The skills of the pet chosen on the team screen: its leader skill, its passive skill with the
/// level reached, and its active skills with their levels, in slot order (an empty slot: id 0).
/// No pet shows none. A component of the team screen's prefab.
/// </summary>
public class TALVENOPetSkillsView : MonoBehaviour
{
    int _leaderSkillID;
    int _passiveSkillID;
    int _passiveSkillLevel;
    List<int> _skillIDs = new List<int>();
    List<int> _skillLevels = new List<int>();

    public int leaderSkillID
    {
        get { return _leaderSkillID; }
    }

    public int passiveSkillID
    {
        get { return _passiveSkillID; }
    }

    public int passiveSkillLevel
    {
        get { return _passiveSkillLevel; }
    }

    public List<int> skillIDs
    {
        get { return _skillIDs; }
    }

    public List<int> skillLevels
    {
        get { return _skillLevels; }
    }

    public void freshWithPet(Pet apet)
    {
        _leaderSkillID = 0;
        _passiveSkillID = 0;
        _passiveSkillLevel = 0;
        _skillIDs.Clear();
        _skillLevels.Clear();
        if (apet == null)
        {
            return;
        }
        _leaderSkillID = apet.lSkill;
        if (apet.pSkill != null)
        {
            _passiveSkillID = apet.pSkill.id;
            _passiveSkillLevel = apet.pSkill.level;
        }
        if (apet.skills != null)
        {
            foreach (NegSkillInfo info in apet.skills)
            {
                _skillIDs.Add(info == null ? 0 : info.id);
                _skillLevels.Add(info == null ? 0 : info.level);
            }
        }
    }
}
