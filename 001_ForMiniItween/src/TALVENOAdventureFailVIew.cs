using UnityEngine;

/// <summary>
/// Shown on the menu after a lost dungeon: it offers the raiders of that floor (button 1) or the
/// egg screen to get stronger pets (button 2), or to close. Every step is told to myFailViewEnd
/// with the view and the button: VIEW_WILL_SHOW / VIEW_DID_SHOW around the grow animation,
/// VIEW_WILL_HIDDEN / VIEW_DID_HIDDEN around the shrink one, CLICK_OK with the button's index,
/// CLICK_CANCEL for close. The listener hides the view and destroys it once hidden. Made from the
/// "TALVENOAdventureFailVIew" prefab.
/// </summary>
public class TALVENOAdventureFailVIew : MonoBehaviour
{
    public delegate void FailViewEnd(MDAlertBehaviour ab, TALVENOAdventureFailVIew afv, int btnIndex);

    public FailViewEnd myFailViewEnd;

    const float ANIM_TIME = 0.2f;

    void Notify(MDAlertBehaviour ab, int btnIndex)
    {
        if (myFailViewEnd != null)
        {
            myFailViewEnd(ab, this, btnIndex);
        }
    }

    public void showView()
    {
        gameObject.SetActive(true);
        Notify(MDAlertBehaviour.VIEW_WILL_SHOW, 0);
        transform.localScale = Vector3.zero;
        MiniItween mi = MiniItween.ScaleTo(gameObject, Vector3.one, ANIM_TIME, MiniItween.EasingType.Normal);
        mi.myDelegateFunc += showViewEnd;
    }

    void showViewEnd()
    {
        Notify(MDAlertBehaviour.VIEW_DID_SHOW, 0);
    }

    public void hiddenView()
    {
        Notify(MDAlertBehaviour.VIEW_WILL_HIDDEN, 0);
        MiniItween mi = MiniItween.ScaleTo(gameObject, Vector3.zero, ANIM_TIME, MiniItween.EasingType.Normal);
        mi.myDelegateFunc += hiddenViewEnd;
    }

    void hiddenViewEnd()
    {
        Notify(MDAlertBehaviour.VIEW_DID_HIDDEN, 0);
    }

    /// <summary>
    /// To the raiders of the lost floor.
    /// </summary>
    public void OnBtnRaiders()
    {
        Notify(MDAlertBehaviour.CLICK_OK, 1);
    }

    /// <summary>
    /// To the egg screen.
    /// </summary>
    public void OnBtnEgg()
    {
        Notify(MDAlertBehaviour.CLICK_OK, 2);
    }

    public void OnBtnCancel()
    {
        Notify(MDAlertBehaviour.CLICK_CANCEL, 0);
    }

    public static TALVENOAdventureFailVIew CreateAdFailView()
    {
        return TALVENO.YEComponent<TALVENOAdventureFailVIew>("TALVENOAdventureFailVIew");
    }
}
