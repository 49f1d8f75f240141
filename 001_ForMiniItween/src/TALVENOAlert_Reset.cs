/*
 * Reset-talent confirmation alert that opens by growing from zero height and closes by shrinking
 * back over 0.2 s. InitResetView fills the labels once, from CreateResetAlertView or later from
 * Start. The title shows the total gift points.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 重置天赋 提示
/// </summary>
public class TALVENOAlert_Reset : MDBaseAlertView
{
    [SerializeField]
    MDSQYText lab_Title;
    [SerializeField]
    MDSQYText lab_Content;
    [SerializeField]
    MDSQYText lab_CancelTitle;
    [SerializeField]
    MDSQYText lab_OKTitle;

    [SerializeField]
    GameObject go_Alert;

    bool bInitView = false;
    Vector3 tempPosition;
    Vector3 v3_show = Vector3.one;
    /// <summary>
    /// Same width and depth as v3_show but zero height, so the alert opens and closes vertically.
    /// </summary>
    Vector3 v3_hidden = new Vector3(1f,0f,1f);

    void Start()
    {
        InitResetView();
    }

    void InitResetView()
    {
        if (bInitView)
        {
            return;
        }
        bInitView = true;
        lab_Title.text = StringsController.GetString(1000) + onApplicationLaunched.playerController.giftController.getTotalGiftPoint();
        lab_Content.text = StringsController.GetString(1001);
        UI.SetLabelText(lab_CancelTitle, 1059);
        UI.SetLabelText(lab_OKTitle, 1187);
    }

    public override void showView()
    {
        // Saved now and reapplied after the frame wait, just before the scale-up starts.
        tempPosition = go_Alert.transform.position;
        go_Alert.transform.localScale = v3_hidden;
        StartCoroutine(showViewIE());
    }

    IEnumerator showViewIE()
    {
        yield return new WaitForEndOfFrame();
        base.showView();
        go_Alert.transform.position = tempPosition;
        go_Alert.transform.localScale = v3_hidden;
        MiniItween temp = MiniItween.ScaleTo(go_Alert, v3_show, 0.2f, MiniItween.EasingType.Normal);
        // showViewEnd runs when the grow animation finishes.
        temp.myDelegateFunc += this.showViewEnd;
    }

    public override void hiddenView()
    {
        MiniItween temp = MiniItween.ScaleTo(go_Alert, v3_hidden, 0.2f, MiniItween.EasingType.Normal);
        // Only the shrink starts here; hiddenViewEnd runs when it finishes.
        temp.myDelegateFunc += this.hiddenViewEnd;
    }

    public static TALVENOAlert_Reset CreateResetAlertView()
    {
        Object tempO = TALVENO.YEObject("TALVENOAlert_Reset");
        if (tempO != null)
        {
            GameObject tempGo = Object.Instantiate(tempO) as GameObject;
            TALVENOAlert_Reset temp = tempGo.GetComponent<TALVENOAlert_Reset>();
            temp.InitResetView();
            return temp;
        }
        // Null when the TALVENOAlert_Reset object cannot be loaded.
        return null;
    }
}
