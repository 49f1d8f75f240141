using UnityEngine;

/// <summary>
/// The menu's holder of loaded scriptable data; the menu destroys its object before a battle
/// loads, to free what it holds. sctabObjManagerInstance is the live one (made on first use, and
/// made again after it was destroyed).
/// </summary>
public class TALVENOScriptableObjectManager : MonoBehaviour
{
    static TALVENOScriptableObjectManager _instance;

    public static TALVENOScriptableObjectManager sctabObjManagerInstance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject("TALVENOScriptableObjectManager").AddComponent<TALVENOScriptableObjectManager>();
            }
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
    }
}
