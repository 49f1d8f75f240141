/*
 * Drives the bottom bar of the talent screen by showing two point totals and handling the reset
 * button. Pressing reset picks one of three alerts from ur_stone and checkIfLearn(1), and each
 * alert reports back to AlertViewBehaiour. OK on the reset alert sends RequestRemoveGift.
 * ResponseResetTalent then refreshes the player, gift, top and talent views, or raises an error
 * alert.
 */
using UnityEngine;

/// <summary>
/// 底部按钮 重置天赋
/// </summary>
public class SQYTF_BottomCtrl : MonoBehaviour
{

    //个人总积分
    public MDSQYText lab_AssignTalent;
    //团队总积分
    public MDSQYText lab_TotalTalent;
    //剩余可加积分
    [SerializeField]
    MDSQYText lab_CanUseGiftPoint;
    //总投入积分
    [SerializeField]
    MDSQYText lab_TotalGiftPoint;
    //重置按钮 alert 文字区域
    [SerializeField]
    MDSQYText lab_ResetTitle;

    [SerializeField]
    TALVENOTopInfoController cs_topCtrl;

    //各种数据
    PlayerController pCtrl;
    GiftController gCtrl;

    /// <summary>
    /// Set in Awake, so it holds the most recently awakened instance; other views use it to reach
    /// freshTalent.
    /// </summary>
    public static SQYTF_BottomCtrl bottomCtrl;

    void Awake()
    {
        bottomCtrl = this;
    }

    void Start()
    {
        UI.SetLabelText(lab_CanUseGiftPoint, 1205);
        UI.SetLabelText(lab_TotalGiftPoint, 1206);
        UI.SetLabelText(lab_ResetTitle, 1187);

        // freshTalent reads pCtrl and gCtrl, which are assigned only here, so it must not run
        // before Start.
        pCtrl = onApplicationLaunched.playerController;
        gCtrl = pCtrl.giftController;
        freshTalent();
    }

    /// <summary>
    /// 刷新积分
    /// </summary>
    public void freshTalent()
    {
        // Shows the player's own total next to the gift controller's total; prefixing string.Empty
        // turns each number into text.
        lab_AssignTalent.text = string.Empty + pCtrl.totalGiftPoint;

        lab_TotalTalent.text = string.Empty + gCtrl.getTotalGiftPoint();
    }

    void OnBtnResetTalent()
    {
        //判断是否加点 加点后才显示
        if (pCtrl.ur_stone < 5)
        {
            // When ur_stone is below 5 (for example 4), no reset is offered; this alert is created
            // with 3, the tag whose OK leaves the talent view for the stone shop.
            TALVENOAlertView tempAlert = TALVENOAlertView.CreateAlertView(3, TALVENO.YEStrings(new object[] { 1080, 1072, 1059 }));
            tempAlert.myAlertViewBehaviour += this.AlertViewBehaiour;
            tempAlert.showView();
        }
        else
        {
            if (gCtrl.checkIfLearn(1))
            {
                TALVENOAlert_Reset tempAlert = TALVENOAlert_Reset.CreateResetAlertView();
                // Tag 1 marks this as the confirm-reset alert, whose OK sends the server request.
                tempAlert.alertTag = 1;
                tempAlert.transform.position = new Vector3(0, 0, -25);
                tempAlert.myAlertViewBehaviour += this.AlertViewBehaiour;
                tempAlert.showView();
            }
            else
            {
                // No OK branch handles tag 2, so OK only hides this alert and Cancel leaves it
                // open.
                TALVENOAlertView tempAlert = TALVENOAlertView.CreateAlertView(2, TALVENO.YEStrings(new object[] { 1049, 1050 }));
                tempAlert.myAlertViewBehaviour += this.AlertViewBehaiour;
                tempAlert.showView();
            }
        }
    }

    /// <summary>
    /// 重置天赋
    /// </summary>
    /// <param name="ab"></param>
    /// <param name="alertView"></param>
    void AlertViewBehaiour(MDAlertBehaviour ab, MDBaseAlertView alertView)
    {
        int tempTag = alertView.alertTag;
        switch (ab)
        {
            case MDAlertBehaviour.CLICK_OK:
                {
                    // OK always hides the alert; the tag then decides whether anything else
                    // happens.
                    alertView.hiddenView();
                    if (tempTag == 1)
                    {
                        // Registered before the request is sent so the reply has a handler, and
                        // ResponseResetTalent removes itself again.
                        TALVENONetController.netCtrlInstance.RegisterRespondMethod(ResponseResetTalent);
                        TALVENONetController.netCtrlInstance.RequestRemoveGift();
                        Conntecting.ShowView(2036);
                    }
                    else if (tempTag == 3)
                    {
                        TALVENOTalentController.talentCtrl.OnBtnBack();
                        SQYUIController.uiCtrlInstance.ViewToStoneShop();
                    }
                }
                break;
            case MDAlertBehaviour.CLICK_CANCEL:
                {
                    // Other tags ignore Cancel, so those alerts close only through OK.
                    if (tempTag == 1 || tempTag == 3)
                    {
                        alertView.hiddenView();
                    }
                }
                break;
            case MDAlertBehaviour.VIEW_DID_HIDDEN:
                {
                    // Each alert wired to this handler is destroyed once its hide has finished.
                    Destroy(alertView.gameObject);
                }
                break;
        }
    }

    /// <summary>
    /// 重置天分返回结果
    /// </summary>
    /// <param name="obj"></param>
    void ResponseResetTalent(System.Object obj)
    {
        Conntecting.HiddenView();
        // Unregistered first, so this handler serves exactly one reply.
        TALVENONetController.netCtrlInstance.DeleteRespondEventMethod(ResponseResetTalent);
        RemoveGift tempObj = obj as RemoveGift;
        // The reply is expected to be either RemoveGift or ExceptionResponse; any other object
        // only closes the connecting view.
        ExceptionResponse tempException = obj as ExceptionResponse;
        if (tempObj != null)
        {
            if (tempObj.status != Response.ERROR)
            {
                // On success each view showing player data or gift points is refreshed, including
                // these labels through freshTalent.
                SQYUIPlayer.playerInstanse.freshPlayerInfo();
                TALVENOTalentGiftViews.talentGiftViews.freshAllGiftView();
                cs_topCtrl.freshTopInformation();
                freshTalent();
                TALVENOTalentInfoView.talentInifoView.resetTalentInfoView();
            }
            else
            {
                // Error alerts use tags 4 and 5 and sit at z -50, in front of the reset alert at
                // -25, so only OK closes them.
                TALVENOAlertView tempAlert = TALVENOAlertView.CreateAlertView(4, TALVENO.YEStrings(new object[] { tempObj.errorCode, 1050 }));
                tempAlert.transform.position = new Vector3(0, 0, -50);
                tempAlert.myAlertViewBehaviour += this.AlertViewBehaiour;
                tempAlert.showView();
            }
        }
        else if (tempException != null)
        {
            TALVENOAlertView tempAlert = TALVENOAlertView.CreateAlertView(5, TALVENO.YEStrings(new object[] { tempException.exception, 1050 }));
            tempAlert.transform.position = new Vector3(0, 0, -50);
            tempAlert.myAlertViewBehaviour += this.AlertViewBehaiour;
            tempAlert.showView();
        }
    }
}
