using UnityEngine;

/// <summary>
/// Marks that the main menu's prefabs are there: views that build from the menu's prefabs (alerts,
/// the 3-D pet show, rewards) are only made while this object of the "Menu2_" scene lives.
/// </summary>
public class TALVENOPrefabsManager : MonoBehaviour
{
    public static TALVENOPrefabsManager pbManagerInstance;

    void Awake()
    {
        pbManagerInstance = this;
    }

    void OnDestroy()
    {
        if (pbManagerInstance == this)
        {
            pbManagerInstance = null;
        }
    }
}
