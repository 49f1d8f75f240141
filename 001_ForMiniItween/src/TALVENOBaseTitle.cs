using UnityEngine;

/// <summary>
/// A title bar: its text, the text of its rank button, whether it is on show and whether its rank
/// button is. This one keeps them as given; a bar with widgets (PVPUITitleSubs) writes them to its
/// labels and buttons instead.
/// </summary>
public class TALVENOBaseTitle : MonoBehaviour
{
    string _titleName = string.Empty;
    string _rankName = string.Empty;
    bool _rankActive;

    public virtual string TitleName
    {
        get { return _titleName; }
        set { _titleName = value; }
    }

    public virtual string RankName
    {
        get { return _rankName; }
        set { _rankName = value; }
    }

    public virtual bool bActive
    {
        get { return gameObject.activeSelf; }
        set { gameObject.SetActive(value); }
    }

    public virtual bool bRankActive
    {
        get { return _rankActive; }
        set { _rankActive = value; }
    }
}
