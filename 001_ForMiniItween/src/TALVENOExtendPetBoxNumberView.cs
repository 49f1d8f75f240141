using UnityEngine;

/// <summary>
/// The dialog that extends the pet box: it offers the extension for GameUtils.getExtendPetBox()
/// gems. OK asks the server (EXTENED_BOX, through TALVENONetController; EventCenter applies the
/// new box size and the price to the player) and waits for the reply; too few gems show a notice
/// instead. The end is told to myExtendPetBoxNumberBehaviour: 1 when the box was extended, 0 when
/// it was not (cancelled, refused, or the request failed); then the dialog shrinks out and goes.
/// Made from the "TALVENOExtendPetBoxNumberView" prefab.
/// </summary>
public class TALVENOExtendPetBoxNumberView : MonoBehaviour
{
    public delegate void ExtendPetBoxNumberBehaviour(int flag);

    public ExtendPetBoxNumberBehaviour myExtendPetBoxNumberBehaviour;

    const float ANIM_TIME = 0.2f;

    bool bWaiting;

    /// <summary>
    /// Gems the extension costs.
    /// </summary>
    public int price
    {
        get { return GameUtils.getExtendPetBox(); }
    }

    public void ShowAlertView()
    {
        gameObject.SetActive(true);
        transform.localScale = Vector3.zero;
        MiniItween.ScaleTo(gameObject, Vector3.one, ANIM_TIME, MiniItween.EasingType.Normal);
    }

    public void OnBtnOk()
    {
        if (bWaiting)
        {
            return;
        }
        if (onApplicationLaunched.playerController.ur_stone < price)
        {
            TALVENOAlertView alert = TALVENOAlertView.CreateAlertView(1, TALVENO.YEStrings(
                StringsController.LANG_TALVENO_PETBOX_STRING_1080, StringsController.LANG_TALVENO_PETBOX_STRING_1050));
            alert.myAlertViewBehaviour += AlertViewBehaviour;
            alert.showView();
            return;
        }
        bWaiting = true;
        TALVENONetController.netCtrlInstance.RegisterRespondMethod(ResponseExtendPetBox);
        TALVENONetController.netCtrlInstance.RequestExtendPetBoxNumber();
        Conntecting.ShowView(2036);
    }

    public void OnBtnCancel()
    {
        if (bWaiting)
        {
            return;
        }
        End(0);
    }

    void ResponseExtendPetBox(object obj)
    {
        TALVENONetController.netCtrlInstance.DeleteRespondEventMethod(ResponseExtendPetBox);
        Conntecting.HiddenView();
        bWaiting = false;
        ExtendBoxResponse resp = obj as ExtendBoxResponse;
        End(resp != null && resp.status != Response.ERROR ? 1 : 0);
    }

    void End(int flag)
    {
        if (myExtendPetBoxNumberBehaviour != null)
        {
            myExtendPetBoxNumberBehaviour(flag);
        }
        MiniItween mi = MiniItween.ScaleTo(gameObject, Vector3.zero, ANIM_TIME, MiniItween.EasingType.Normal);
        mi.myDelegateFunc += HiddenEnd;
    }

    void HiddenEnd()
    {
        Destroy(gameObject);
    }

    void AlertViewBehaviour(MDAlertBehaviour ab, MDBaseAlertView alertView)
    {
        if (ab == MDAlertBehaviour.CLICK_OK)
        {
            alertView.hiddenView();
        }
        else if (ab == MDAlertBehaviour.VIEW_DID_HIDDEN)
        {
            Destroy(alertView.gameObject);
        }
    }

    public static TALVENOExtendPetBoxNumberView CreateExtendView()
    {
        return TALVENO.YEComponent<TALVENOExtendPetBoxNumberView>("TALVENOExtendPetBoxNumberView");
    }
}
