using UnityEngine;

/// <summary>
/// The guide girl of the tutorial: she comes in with a message (message, then
/// showTextWithAnimation), and a tap on her (OnBtnHidden) sends her away; when she is gone,
/// myHelpDidHidden is called, where the tutorial goes on (its handlers take themselves off it).
/// One girl serves the whole menu (self, made from the "TALVENOHelpWoman" prefab on first use,
/// as the object "woman"); ReleaseHelpWoman lets her go before a battle.
/// </summary>
public class TALVENOHelpWoman : MonoBehaviour
{
    public delegate void helpDidHidden();

    static TALVENOHelpWoman _self;

    static readonly Vector3 v3_ShowPos = new Vector3(0f, 0f, -40f);
    static readonly Vector3 v3_HidePos = new Vector3(-14f, 0f, -40f);
    const float HIDE_TIME = 0.3f;

    public helpDidHidden myHelpDidHidden;

    string _message = string.Empty;
    bool _showing;
    bool _canHide;

    public static TALVENOHelpWoman self
    {
        get
        {
            if (_self == null)
            {
                Object o = TALVENO.YEObject("TALVENOHelpWoman");
                GameObject g = o == null ? new GameObject() : Instantiate(o) as GameObject;
                g.name = "woman";
                _self = g.GetComponent<TALVENOHelpWoman>();
                if (_self == null)
                {
                    _self = g.AddComponent<TALVENOHelpWoman>();
                }
                g.transform.position = v3_HidePos;
                g.SetActive(false);
            }
            return _self;
        }
    }

    /// <summary>
    /// The text she says next.
    /// </summary>
    public string message
    {
        get { return _message; }
        set { _message = value == null ? string.Empty : value; }
    }

    /// <summary>
    /// True from showTextWithAnimation until she has gone.
    /// </summary>
    public bool isShowing
    {
        get { return _showing; }
    }

    /// <summary>
    /// She comes in with the message: sliding in over time seconds with animation, at once
    /// without. She can be tapped away once in.
    /// </summary>
    public void showTextWithAnimation(bool animation, float time)
    {
        _showing = true;
        _canHide = false;
        gameObject.SetActive(true);
        if (animation && time > 0f)
        {
            transform.position = v3_HidePos;
            MiniItween mi = MiniItween.MoveTo(gameObject, v3_ShowPos, time, MiniItween.EasingType.EaseOutQuart, true);
            mi.myDelegateFunc += ShowEnd;
        }
        else
        {
            transform.position = v3_ShowPos;
            ShowEnd();
        }
    }

    void ShowEnd()
    {
        _canHide = true;
    }

    /// <summary>
    /// A tap on her: she goes, once she is in.
    /// </summary>
    public void OnBtnHidden()
    {
        if (!_showing || !_canHide)
        {
            return;
        }
        _canHide = false;
        MiniItween mi = MiniItween.MoveTo(gameObject, v3_HidePos, HIDE_TIME, MiniItween.EasingType.EaseOutQuart, true);
        mi.myDelegateFunc += HiddenEnd;
    }

    void HiddenEnd()
    {
        _showing = false;
        gameObject.SetActive(false);
        if (myHelpDidHidden != null)
        {
            myHelpDidHidden();
        }
    }

    public static void ReleaseHelpWoman()
    {
        if (_self != null)
        {
            Destroy(_self.gameObject);
            _self = null;
        }
    }
}
