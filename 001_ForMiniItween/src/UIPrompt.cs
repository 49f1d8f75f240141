/*
 * Static helpers that open alert dialogs: error prompts, two-button confirm prompts and a reward
 * window. Each kind keeps its callback in one static field, so opening a new prompt before the old
 * one closes replaces the pending callback. The alert handlers destroy the dialog, clear the field
 * and then call the saved callback.
 */
using System.Collections.Generic;

public class UIPrompt
{
    public delegate void promptColsed();
    public delegate void promptDeal(bool colse);

    private static promptColsed OnPromptClose = null;
    private static promptDeal OnPromptDeal = null;
    /*** 显示报错信息 */
    public static void ShowErrorPrompt(string msg, promptColsed func = null)
    {
        // Overwrites any callback still waiting from an earlier error prompt.
        OnPromptClose = func;

        string[] buttonName = new string[]{
            msg,
            StringsController.GetString(14052),
           };

        TALVENOAlertView alertView = TALVENOAlertView.CreateAlertView(0, buttonName);
        if (alertView != null)
        {
            alertView.myAlertViewBehaviour += AlertViewDeal;
        }
    }

    /*** 显示报错信息 */
    public static void ShowErrorPrompt(int errorID, promptColsed func = null)
    {
        OnPromptClose = func;

        string[] buttonName = new string[]{
            StringsController.GetString(errorID),
            StringsController.GetString(14052),
           };

        TALVENOAlertView alertView = TALVENOAlertView.CreateAlertView(0, buttonName);
        if (alertView != null)
        {
            alertView.myAlertViewBehaviour += AlertViewDeal;
        }
    }

    /**
     * 显示确认窗口
     */
    public static void ShowDealPrompt(string title, string msg, promptDeal func = null)
    {
        // Stores func for AlertViewDealInfo. The string and int overloads differ only in how the
        // title and message are resolved.
        OnPromptDeal = func;
        TALVENOAlertView alertView = TALVENOAlertView.CreateTitleAlertView(
            0
            , title
            , msg
            , StringsController.GetString(14052)
            , StringsController.GetString(14051));

        if (alertView != null)
        {
            alertView.myAlertViewBehaviour += AlertViewDealInfo;
        }
    }

    /**
     * 显示确认窗口
     */
    public static void ShowDealPrompt(int title, int msg, promptDeal func = null)
    {
        OnPromptDeal = func;
        TALVENOAlertView alertView = TALVENOAlertView.CreateTitleAlertView(
            0
            , StringsController.GetString(title)
            , StringsController.GetString(msg)
            , StringsController.GetString(14052)
            , StringsController.GetString(14051));

        if (alertView != null)
        {
            alertView.myAlertViewBehaviour += AlertViewDealInfo;
        }
    }

    static void AlertViewDeal(MDAlertBehaviour ab, MDBaseAlertView alertView)
    {
        // The dialog is destroyed first, and the callback is cleared before it runs, so it fires
        // once per prompt.
        UnityEngine.Object.Destroy(alertView.gameObject);
        if (OnPromptClose != null)
        {
            promptColsed callback = OnPromptClose;
            OnPromptClose = null;
            callback();
        }
    }

    /// <summary>
    /// The callback gets true only for CLICK_OK; any other behaviour, cancel included, gives false.
    /// </summary>
    static void AlertViewDealInfo(MDAlertBehaviour ab, MDBaseAlertView alertView)
    {
        UnityEngine.Object.Destroy(alertView.gameObject);
        if (OnPromptDeal != null)
        {
            promptDeal callback = OnPromptDeal;
            OnPromptDeal = null;
            callback(ab == MDAlertBehaviour.CLICK_OK);
        }
    }

    /**
     * 显示奖励窗口的方法
     */
    public static void ShowRewardWindow(string title, string describe, string info, List<TALVENORewardType> list, RewardWindow.onClickedClose func = null)
    {
        if (list != null)
        {
            // More than five rewards select the other window layout through the bool, so six
            // rewards pass true. A null list opens no window.
            RewardWindow rw = RewardWindow.CreateReawrdWindow(list.Count > 5);
            if (rw != null)
            {
                rw.OnClickedClose = func;
                rw.SetTitle(title);
                rw.SetInfo(info);
                rw.SetRewardDescribe(describe);
                rw.ShowReward(list);
            }
        }
    }
}
