using UnityEngine;

/// <summary>
/// A skill book in a list or a slot: the book id (0 or negative: a blank book), the skill's name and
/// kind, the star, the preference mark, the order it was picked in (0: not picked) and the icon's
/// alpha in tenths. Made from the "TALVENOBookView" prefab.
/// </summary>
public class TALVENOBookView : TALVENOScrollViewCell
{
    int _bookID;
    string _skillName = string.Empty;
    bool _skillNameActive;
    int _skillType;
    bool _starActive;
    bool _isPreference;
    int _selectNumber;
    int _iconAlpha = 10;

    public int bookID
    {
        get { return _bookID; }
        set { _bookID = value; }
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

    public bool isPreference
    {
        get { return _isPreference; }
        set { _isPreference = value; }
    }

    /// <summary>
    /// The badge with the pick order; 0 takes it away.
    /// </summary>
    public int selectNumber
    {
        get { return _selectNumber; }
        set { _selectNumber = value < 0 ? 0 : value; }
    }

    public int IconAlpha
    {
        get { return _iconAlpha; }
        set { _iconAlpha = Mathf.Clamp(value, 0, 10); }
    }

    public static TALVENOBookView CreateBookView()
    {
        return TALVENO.YEComponent<TALVENOBookView>("TALVENOBookView");
    }
}
