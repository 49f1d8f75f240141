using UnityEngine;

/// <summary>
/// An egg of the fight-win showcase before it hatches: its place among the prizes (eggIndex) and
/// its style (petType: 1 to 5 a pet's rarity, 8 and up a skill book's rarity plus 7), which picks
/// the egg sprite of img_EggIcon ("egg_" + style + ".png"). Made from the "TALVENOEggView" prefab.
/// </summary>
public class TALVENOEggView : MonoBehaviour
{
    public SXSprite img_EggIcon;
    public int eggIndex;

    int _petType;

    public int petType
    {
        get { return _petType; }
        set
        {
            _petType = value;
            img_EggIcon.setSpriteName("egg_" + value + ".png");
        }
    }

    void Awake()
    {
        if (img_EggIcon == null)
        {
            GameObject go = new GameObject("img_EggIcon");
            go.transform.parent = transform;
            go.transform.localPosition = Vector3.zero;
            img_EggIcon = go.AddComponent<SXSprite>();
        }
    }

    public static TALVENOEggView CreateEgg()
    {
        return TALVENO.YEComponent<TALVENOEggView>("TALVENOEggView");
    }
}
