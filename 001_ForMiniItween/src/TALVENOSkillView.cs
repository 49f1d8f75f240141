using UnityEngine;

/// <summary>
/// A skill's icon: the skill id it shows (negative or 0: an empty slot), its name under it, its
/// level, the kind of skill and the star of a learnt skill. Made from the "TALVENOSkillView" prefab.
/// In a panel it is a cell of the icon size, scaled with the view.
/// </summary>
public class TALVENOSkillView : MonoBehaviour, MDPanelViewCellInterFace
{
    const float CELL_SIZE = 2.34f;

    int _iconID = -1;
    string _skillName = string.Empty;
    bool _skillNameActive;
    int _skillLevel;
    int _skillType;
    bool _starActive;

    public int iconID
    {
        get { return _iconID; }
        set { _iconID = value; }
    }

    public string skillName
    {
        get { return _skillName; }
        set { _skillName = value == null ? string.Empty : value; }
    }

    public bool bSkillNameActive
    {
        get { return _skillNameActive; }
        set { _skillNameActive = value; }
    }

    public int skillLevel
    {
        get { return _skillLevel; }
        set { _skillLevel = value; }
    }

    public int skillType
    {
        get { return _skillType; }
        set { _skillType = value; }
    }

    public bool bStarActive
    {
        get { return _starActive; }
        set { _starActive = value; }
    }

    public float getCellWidth()
    {
        return CELL_SIZE * transform.localScale.x;
    }

    public float getCellHeight()
    {
        return CELL_SIZE * transform.localScale.y;
    }

    public Transform getTransform()
    {
        return transform;
    }

    public static TALVENOSkillView CreateSkillView()
    {
        return TALVENO.YEComponent<TALVENOSkillView>("TALVENOSkillView");
    }
}
