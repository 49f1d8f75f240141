/*
 * Drives the recruit screen as a small state machine. A mode field picks the title text and the
 * back behaviour, and two slot objects, firstPos and secondPos, hold panels built from prefabs
 * that are loaded once. UpdateRecruitState asks RecruitDataManager for the recruit state, and
 * ShowView rebuilds the slots from it: a detail or recruit panel goes in the first slot, and
 * sometimes a second panel goes below it. Each panel is filled by a later request callback, and
 * dest tracks which of those callbacks are still due. The static helpers reach the component
 * through Instance, so Awake must have run first.
 */
using UnityEngine;
using System.Resources;
using com.adjust.sdk;

/// <summary>
/// 招募目标信息
/// </summary>
public class TitleInfo
{
    public int titleStringID;
    public int otherStringID;

    public TitleInfo()
    {
    }
}

public class RecruitSystem : MonoBehaviour
{
    bool mInit = false;
    /// <summary>
    /// Weighted count of outstanding panel requests: 1 for the detail panel, 10 for a first-slot
    /// recruit panel, 100 for a second-slot recruit panel and 1000 for the invite list. ShowView
    /// sets it to 0, and the Invite, Inviting and Invited branches add weights. Each Show callback
    /// subtracts its own weight, so a non-zero value means some response is still due, and
    /// onClickTitle ignores clicks until then.
    /// </summary>
    public int dest { get; protected set; }

    /// <summary>
    /// Parents for the two sub-window slots: the first holds the detail, recruit, describe or
    /// reward panel, and the second holds the follow-up recruit panel or the invite list.
    /// </summary>
    public GameObject firstPos;
    public GameObject secondPos;

    /// <summary>
    /// Live panel plus its prefab. DestoryAll nulls the panel references so ShowView and ShowNext
    /// build fresh ones, while the prefab references stay loaded.
    /// </summary>
    RecruitDetail detail = null;
    GameObject detailTemp = null;

    RecruitInfo recruit = null;
    GameObject recruitTemp = null;

    RecruitInviteInfo inviteInfo = null;
    GameObject inviteInfoTemp = null;
    GameObject promptTemp = null;

    GameObject describe = null;
    GameObject rewardTemp = null;

    /// <summary>
    /// Set in Awake to the most recently awoken instance; Instance is null before any RecruitSystem
    /// has awoken.
    /// </summary>
    private static RecruitSystem mInstance = null;


    public static RecruitSystem Instance
    {
        get { return mInstance; }
    }

    #region Run

    void Awake()
    {
        mInstance = this;
        // UpdateData runs once here and again every frame in Update, whether or not the screen is
        // visible.
        RecruitDataManager.Instance.UpdateData();
    }

    void Start()
    {
        // 添加Adjust事件
        AdjustConfig cfg = new AdjustConfig("{YOUR_ADJUST_APP_TOKEN}", AdjustEnvironment.Production);
        // Adjust is started in the production environment with verbose logging.
        cfg.setStartAutomatically(true);
        cfg.setLogLevel(AdjustLogLevel.Verbose);
        Adjust.start(cfg);
    }

	// Update is called once per frame
	void Update () 
    {
        RecruitDataManager.Instance.UpdateData();
	}

    #endregion
    #region System
    private void Init()
    {
        if (!mInit)
            return;

        mInit = true;
    }

    /// <summary>
    /// 设置页面
    /// </summary>
    /// <param name="visible"></param>
    public void SetVisible(bool visible)
    {
        // Only showing does any work: it requests the recruit state, sends the assistant request,
        // then reports the tap to the Pangea event hook and to Adjust. Hiding does nothing here.
        if (visible)
        {
            Init();
            UpdateRecruitState();
            onApplicationLaunched.playerController.assistantCtrl.sendAssitantRequest();

            GooglePlusAccountManager.doSendPangeaEvent(GooglePlusAccountManager.PANGEA_EVENTS.DT_TAP_INVITE, null, null);

			AdjustEvent adjustEvent = new AdjustEvent("YOUR_ADJUST_EVENT_TOKEN"); // 点击招募
			Adjust.trackEvent(adjustEvent);

        }
    }

    #endregion

    #region Title
    // 标题控制
    ERecruitMode mCurrMode = ERecruitMode.Main;
    public ERecruitMode currMode
    {
        get { return mCurrMode; }
        set { mCurrMode = value; }
    }

    /// <summary>
    /// 获取标题名称
    /// </summary>
    /// <returns></returns>
    public string getTitleName()
    {
        // MainTitle is also the result for Egg mode, and for Reward mode when no
        // RecruitRewardDetail exists in the scene.
        ERecruitStringID id = ERecruitStringID.MainTitle;
        switch (currMode)
        {
            // 主界面
            case ERecruitMode.Main:
                id = ERecruitStringID.MainTitle;
                break;

            // 描述页面
            case ERecruitMode.Describe:
                id = ERecruitStringID.DescribeTitle;
                break;

            // 奖励页面
            case ERecruitMode.Reward:
                // The reward panel supplies its own title id; FindObjectOfType takes the first
                // active one it finds.
                RecruitRewardDetail detail = FindObjectOfType(typeof(RecruitRewardDetail)) as RecruitRewardDetail;
                if (detail != null)
                {
                    id = detail.getTitleName();
                }
                break;
        }
        
        return StringsController.GetString((int)id);
    }

    /// <summary>
    /// 获取按钮名称
    /// </summary>
    /// <returns></returns>
    public string getTitleBtnName()
    {
        // Every mode except Describe uses the MainOther label.
        ERecruitStringID id = ERecruitStringID.MainOther;

        if (currMode == ERecruitMode.Describe)
        {
            id = ERecruitStringID.DescribeOther;
        }

        return StringsController.GetString((int)id);
    }

    /// <summary>
    /// 显示返回
    /// </summary>
    /// <returns></returns>
    public bool onBack()
    {
        // Main and unknown modes return true at once without changing anything. The other modes
        // are unwound here, the title is refreshed, and false is returned.
        switch (currMode)
        {
            case ERecruitMode.Main:
                return true;
            case ERecruitMode.Describe:
                destoryDescribe();
                break;
            case ERecruitMode.Reward:
                UpdateRecruitState();
                break;
            // Egg mode lets the invite list take its own back step before the whole view is
            // rebuilt from a fresh state request.
            case ERecruitMode.Egg:
                if (inviteInfo != null)
                {
                    inviteInfo.OnBack();
                }
                UpdateRecruitState();
                break;
            default:
                return true;
        }

        UpdateTitle();
        return false;
    }

    /// <summary>
    /// 更新标题显示
    /// </summary>
    public void UpdateTitle()
    {
        // Call after any change of currMode so the shared title bar shows the new mode.
        SQYUIController.uiCtrlInstance.Title_Cur2Sub();
        SQYUIController.uiCtrlInstance.freshCurrentTitleWithHidde();
        SQYUIController.uiCtrlInstance.freshCurrentSubTitleRank();
    }

    /// <summary>
    /// 点击描述按钮事件函数
    /// </summary>
    /// <returns></returns>
    public bool onClickTitle()
    {
        // While any panel request is outstanding the click is swallowed, so the slots are not torn
        // down under a pending callback.
        if (dest != 0)
        {
            return true;
        }
        if (currMode == ERecruitMode.Describe)
        {
            destoryDescribe();
        }
        else if (currMode == ERecruitMode.Egg)
        {
            if (inviteInfo != null)
            {
                inviteInfo.OnBack();
            }

            UpdateRecruitState();
        }
        else
        {
            // Main and Reward open the describe page, Describe closes it, and Egg rebuilds the
            // view.
            createDescribe();
        }
        UpdateTitle();
        return true;
    }

    #endregion

    #region window

    public void MoveSubWindow(bool first, bool show, bool destory)
    {
        Vector3 pos = secondPos.transform.localPosition;
        GameObject go = secondPos;

        if (first)
        {
            pos = firstPos.transform.localPosition;
            go = firstPos;
        }

        pos.Scale(new Vector3(0, 1, 1));
     
        // With destory set, each pass detaches and destroys child 0. Destroy only takes effect at
        // the end of the frame, so detaching first is what shrinks the child list and brings the
        // next child to index 0. Otherwise each child moves to x 0 to show or x 100 to hide, which
        // also resets its y and z to 0.
        int count = go.transform.childCount;
        for (int i = 0; i < count; i ++)
        {
            if (destory)
            {
                GameObject tempGo = go.transform.GetChild(0).gameObject;
                tempGo.transform.parent = null;
                Destroy(tempGo);
            }
            else
            {
                go.transform.GetChild(i).localPosition = Vector3.right * (show ? 0 : 100);
            }
        }
    }

    /// <summary>
    /// Opening the describe page from Reward mode destroys the reward panel first. The other slot
    /// contents are only shifted aside, so destoryDescribe can shift them back.
    /// </summary>
    private void createDescribe()
    {
        RecruitRewardDetail detail = null;
        if (currMode == ERecruitMode.Reward)
        {
            detail = FindObjectOfType(typeof(RecruitRewardDetail)) as RecruitRewardDetail;
            if (detail != null)
            {
                Destroy(detail.gameObject);
                detail = null;
            }
        }
        if (describe == null)
        {
            describe = GalbelixLoadPrefab.GetPrefab("RecruitDescribe");
        }

        GameObject go = Instantiate(describe) as GameObject;
        if (go != null)
        {
            RecruitDescribe script = go.GetComponent<RecruitDescribe>();
            if (script != null)
            {
                MoveSubWindow(true, false, false);
                MoveSubWindow(false, false, false);

                go.transform.parent = firstPos.transform;
                go.transform.localPosition = Vector3.zero;
                script.SetVisible(true);
            }
        }
        // The mode switches to Describe even when the prefab could not be instantiated.
        currMode = ERecruitMode.Describe;
    }

    /// <summary>
    /// Destroys the first RecruitDescribe found, shows both slots' remaining children again and
    /// returns to Main mode.
    /// </summary>
    private void destoryDescribe()
    {
        RecruitDescribe script = FindObjectOfType(typeof(RecruitDescribe)) as RecruitDescribe;

        if (script != null)
        {
            Destroy(script.gameObject);
            script = null;
        }

        MoveSubWindow(true, true, false);
        MoveSubWindow(false, true, false);
        currMode = ERecruitMode.Main;
    }

    #endregion

    #region 数据
    /// <summary>
    /// Callback of the state request. It clears both slots and resets dest and the mode, then the
    /// state branch fills the second slot and chooses the first: true builds a detail panel, false
    /// a recruit panel.
    /// </summary>
    private void ShowView()
    {
        if (RecruitDataManager.Instance.recruitState != null)
        {
            DestoryAll();
            dest = 0;
            currMode = ERecruitMode.Main;
            UpdateTitle();
            bool noGift = false;
            switch (RecruitDataManager.Instance.recruitState.state)
            {
                case ERecruitInvite.Invite:
                    noGift = Invite();
                    break;
                case ERecruitInvite.Inviting:
                    noGift = Inviting();
                    break;
                case ERecruitInvite.Invited:
                    noGift = Invited();
                    break;
                default:
                    noGift = false;
                    break;
            }
            if (noGift)
            {
                if(detail == null)
                {
                    detail = CreateDetail(firstPos);
                }
                if (detail != null)
                {
                    // For Invite the detail is shown at once; otherwise it waits for the inviting
                    // request. Trace for Inviting: dest reaches 101 after Inviting, then 100 after
                    // ShowDetail and 0 after ShowNextRecruit, whichever response arrives first.
                    if ((int)RecruitDataManager.Instance.recruitState.state == (int)ERecruitInvite.Invite)
                    {
                        ShowDetail();
                    }
                    else
                    {
                        RecruitDataManager.RequestRecruitInviting(ShowDetail);
                    }
                }
            }
            else
            {
                if (recruit == null)
                {
                    recruit = CreateRecruit(firstPos);
                }
                if (recruit != null)
                {
                    // ShowRecruit removes the 10 added by Invite or Invited once the invited
                    // request answers.
                    RecruitDataManager.RequestRecruitInvited(ShowRecruit);
                }
            }
        }
    }

    /// <summary>
    /// Fills the second slot: the recruit panel when invite is false, the invite list when true.
    /// The panel is created at once and shown by the callback.
    /// </summary>
    private void ShowNext(bool invite)
    {
        if (!invite)
        {
            if (recruit == null)
            {
                recruit = CreateRecruit(secondPos);
            }
            if (recruit != null)
            {
                RecruitDataManager.RequestRecruitInvited(ShowNextRecruit);
            }
        }
        else
        {
            if (inviteInfo == null)
            {
                inviteInfo = CreateInviteInfo(secondPos);
            }
            if (inviteInfo != null)
            {
                RecruitDataManager.RequestRecruitInvite(InitInviteList);
            }
        }
    }

    /// <summary>
    /// Destroys every child of both slots and forgets the panel references, so the next ShowView
    /// builds them again.
    /// </summary>
    private void DestoryAll()
    {
        MoveSubWindow(true, false, true);
        MoveSubWindow(false, false, true);
        detail = null;
        recruit = null;
        inviteInfo = null;
    }

    /// <summary>
    /// Each Show callback removes its weight from dest and shows its panel under the matching slot.
    /// </summary>
    private void ShowDetail()
    {
        dest = dest - 1;
        detail.SetVisible(true, firstPos.transform);
    }

    private void ShowRecruit()
    {
        dest = dest - 10;
        recruit.SetVisible(true, firstPos.transform);
    }

    private void ShowNextRecruit()
    {
        dest = dest - 100;
        recruit.SetVisible(true, secondPos.transform);
    }

    private void InitInviteList()
    {
        dest = dest - 1000;
        inviteInfo.SetVisible(true, secondPos.transform);
    }

    /// <summary>
    /// At ur_level 20 or above only the recruit panel is shown: it adds 10 and returns false, with
    /// a CantInvite prompt the first time, recorded in prefs. Below 20 the invite list is requested
    /// for the second slot and a detail panel follows: 1000 + 1 = 1001, cleared by InitInviteList
    /// and ShowDetail.
    /// </summary>
    private bool Invite()
    {
        if (PlayerController.getInstance().ur_level >= 20)
        {
            if (RecruitDataManager.Instance.recruitState.inviteFirst)
            {
                RecruitDataManager.Instance.recruitState.inviteFirst = false;
                onApplicationLaunched.playerController.prefs.recruitInviteFirst = 1;
                ShowPrompt(EPromptIcon.CantInvite);
            }
            dest = dest + 10; 
            return false;
        }
        dest = dest + 1000; 
        ShowNext(true);
        // The +1 is added after ShowNext and stands for the detail panel that ShowView then
        // builds.
        dest = dest + 1;
        return true;
    }

    /// <summary>
    /// Always a second-slot recruit panel plus a detail panel: dest gains 101.
    /// </summary>
    private bool Inviting()
    {
        dest = dest + 100; 
        ShowNext(false);
        dest = dest + 1;
        return true;
    }

    /// <summary>
    /// The first visit shows a Finished prompt once and records it in prefs. With a gift waiting
    /// this behaves like Inviting; otherwise only the first-slot recruit panel is shown.
    /// </summary>
    private bool Invited()
    {
        if (RecruitDataManager.Instance.recruitState.invitedFirst)
        {
            RecruitDataManager.Instance.recruitState.invitedFirst = false;
            onApplicationLaunched.playerController.prefs.recruitInvitedFirst = 1;
            ShowPrompt(EPromptIcon.Finished);
        }
        if (RecruitDataManager.Instance.recruitState.invitedHasGift)
        {
            dest = dest + 100; 
            ShowNext(false);
            dest = dest + 1;
            return true;
        }
        dest = dest + 10; 
        return false;
    }

    #endregion

    #region 创建

    /// <summary>
    /// Loads the prefab once, adds an instance under the given slot with NGUITools.AddChild and
    /// returns its component. That component may be null when the prefab lacks it, and the recruit
    /// and detail builders start their panels with the collider off.
    /// </summary>
    private RecruitInfo CreateRecruit(GameObject pos)
    {
        if (recruitTemp == null)
        {
            recruitTemp = GalbelixLoadPrefab.GetPrefab("RecruitInfo");
        }
        if (recruitTemp != null)
        {
            GameObject item = NGUITools.AddChild(pos, recruitTemp);

            if (item != null)
            {
                RecruitInfo info = item.GetComponent<RecruitInfo>();
                if (info != null)
                {
                    info.SetCollider(false);
                }
                return info;
            }
        }
        return null;
    }

    private RecruitDetail CreateDetail(GameObject pos)
    {
        if (detailTemp == null)
        {
            detailTemp = GalbelixLoadPrefab.GetPrefab("RecruitDetail");
        }
        if (detailTemp != null)
        {
            GameObject item = NGUITools.AddChild(pos, detailTemp);

            if (item != null)
            {
                RecruitDetail info = item.GetComponent<RecruitDetail>();
                if (info != null)
                {
                    info.SetCollider(false);
                }
                return info;
            }
        }
        return null;
    }

    private RecruitInviteInfo CreateInviteInfo(GameObject pos)
    {
        if (inviteInfoTemp == null)
        {
            inviteInfoTemp = GalbelixLoadPrefab.GetPrefab("RecruitInviteInfo");
        }
        if (inviteInfoTemp != null)
        {
            GameObject item = NGUITools.AddChild(pos, inviteInfoTemp);

            if (item != null)
            {
                RecruitInviteInfo info = item.GetComponent<RecruitInviteInfo>();
                return info;
            }
        }
        return null;
    }

    /// <summary>
    /// Unlike the slot builders, this hides the existing slot contents, places the reward panel in
    /// the first slot, switches to Reward mode and refreshes the title.
    /// </summary>
    public RecruitRewardDetail CreateRewardDetail()
    {
        if (rewardTemp == null)
        {
            rewardTemp = GalbelixLoadPrefab.GetPrefab("RecruitRewardDetail");
        }
        if (rewardTemp != null)
        {
            MoveSubWindow(true, false, false);
            MoveSubWindow(false, false, false);

            GameObject item = NGUITools.AddChild(firstPos, rewardTemp);

            if (item != null)
            {
                RecruitRewardDetail info = item.GetComponent<RecruitRewardDetail>();

                currMode = ERecruitMode.Reward;
                UpdateTitle();
                return info;
            }
        }
        return null;
    }

    /// <summary>
    /// Each call instantiates a new prompt without a parent and shows it with the given icon.
    /// </summary>
    public void ShowPrompt(EPromptIcon flag)
    {
        if (promptTemp == null)
        {
            promptTemp = GalbelixLoadPrefab.GetPrefab("RecruitPrompt");
        }
        if (promptTemp != null)
        {
            GameObject item = Instantiate(promptTemp) as GameObject;

            if (item != null)
            {
                RecruitPrompt script = item.GetComponent<RecruitPrompt>();
                if (script != null)
                {
                    script.SetVisible(flag);
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// 处理错误
    /// </summary>
    /// <param name="response"></param>
    public static void DealError(Response response)
    {
        // 弹出提示窗口
        string message = StringsController.GetString(response.errorCode);
        // Nothing is shown when the string table has no text for the error code.
        if (!string.IsNullOrEmpty(message))
        {
            UIPrompt.ShowErrorPrompt(message, null);
        }
    }

    public static void UpdateHeadView()
    {
        SQYUIPlayer.playerInstanse.freshPlayerInfo();
    }

    public static void UpdateRecruitState()
    {
        // Goes through Instance, so a RecruitSystem must have run Awake; ShowView runs when the
        // state response arrives.
        RecruitDataManager.RequestRecruitState(Instance.ShowView);
    }

    #region 创建
    public static RecruitSystem CreateRecruitSystem()
    {
        // Instantiating the prefab runs its Awake, which makes the new component the Instance.
        GameObject go = Instantiate(GalbelixLoadPrefab.GetPrefab("RecruitSystem")) as GameObject;
        if (go != null)
        {
            return go.GetComponent<RecruitSystem>();
        }
        return null;
    }
    #endregion

}
