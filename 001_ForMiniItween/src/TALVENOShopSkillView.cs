using UnityEngine;

/// <summary>
/// A cell of the book shop's list: the book's skill icon, its name and price. Made from the
/// "TALVENOShopSkillView" prefab.
/// </summary>
public class TALVENOShopSkillView : TALVENOScrollViewCell
{
    int _iconID = -1;
    string _skillName = string.Empty;
    bool _skillNameActive;
    int _price;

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

    public int price
    {
        get { return _price; }
        set { _price = value; }
    }

    public static TALVENOShopSkillView CreateSkillView()
    {
        return TALVENO.YEComponent<TALVENOShopSkillView>("TALVENOShopSkillView");
    }
}
