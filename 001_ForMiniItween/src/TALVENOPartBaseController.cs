using UnityEngine;

/// <summary>
/// Base of the six Part controllers of the main menu. SQYUIController switches the shown part
/// through these hooks: uiWillHiddenPart on the old part and uiWillShowPart on the new one before
/// the slide, uiDidHiddenPart and uiDidShowPart after it. The title bar reads getTitle and
/// getRankTitle; the back, rank and adventure buttons of the bar land in OnBack, OnBtnRank and
/// OnBtnAdventure of the part on show. A part that does nothing at a step keeps the empty hook.
/// </summary>
public class TALVENOPartBaseController : MonoBehaviour
{
    /// <summary>
    /// Title shown for the part when it has no sub view of its own to name.
    /// </summary>
    public string titleName = string.Empty;

    public virtual void creatUI()
    {
    }

    public virtual string getTitle()
    {
        return titleName;
    }

    public virtual string getRankTitle()
    {
        return string.Empty;
    }

    public virtual void uiWillShowPart()
    {
    }

    public virtual void uiDidShowPart()
    {
    }

    public virtual void uiWillHiddenPart()
    {
    }

    public virtual void uiDidHiddenPart()
    {
    }

    /// <summary>
    /// Brings the part back to its top view (the bottom button of the part on show is tapped again).
    /// </summary>
    public virtual int uiResetPart()
    {
        return 0;
    }

    /// <summary>
    /// One step back inside the part.
    /// </summary>
    public virtual int OnBack()
    {
        return 0;
    }

    public virtual void OnBtnRank()
    {
    }

    public virtual void OnBtnAdventure()
    {
    }
}
