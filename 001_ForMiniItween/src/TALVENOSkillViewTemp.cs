using UnityEngine;

/// <summary>
/// The skill icon of the VIP shop: icon, name, a price label and the icon's alpha in tenths
/// (10 an open tier, 5 a locked one). Made from the "TALVENOSkillViewTemp" prefab.
/// </summary>
public class TALVENOSkillViewTemp : MonoBehaviour
{
    int _iconID = -1;
    int _iconAlpha = 10;
    string _skillName = string.Empty;
    bool _skillNameActive;
    int _price;
    bool _priceActive;

    public int iconID
    {
        get { return _iconID; }
        set { _iconID = value; }
    }

    public int iconAlpha
    {
        get { return _iconAlpha; }
        set { _iconAlpha = Mathf.Clamp(value, 0, 10); }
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

    public int Price
    {
        get { return _price; }
        set { _price = value; }
    }

    public bool PriceActivate
    {
        get { return _priceActive; }
        set { _priceActive = value; }
    }

    public static TALVENOSkillViewTemp CreateSkillView()
    {
        return TALVENO.YEComponent<TALVENOSkillViewTemp>("TALVENOSkillViewTemp");
    }
}
