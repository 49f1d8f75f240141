using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using com.adjust.sdk;
using System;

/// <summary>
/// Part controller for the first menu part. Awake publishes the instance in part1Instance, and the
/// other parts and views call back into it through that reference, for example for ShowCalc,
/// SelectRaiders or BulletinJumpToPVP.
/// </summary>
public class TALVENOPart1Controller : TALVENOPartBaseController {
    /// <summary>
    /// Screen currently on top of this part. OnBack, uiResetPart and getTitle each branch on this
    /// value. A state that has no branch in one of them falls through to that method's end:
    /// getTitle then returns "part1Error!", OnBack only refreshes the title, and uiResetPart only
    /// does the common reset.
    /// </summary>
    private enum VIEWState
    {
        NoticeView_State = 0,
        HelpMsgView_State,
        MainView_State,
        RewardView_State,
        ComingSoon_State,
        Dungeons_State,
        SubDungeons_State,
        Adventure,
        ChoseHelper_State,
        FightConfirm_State,
        FightWin_State,
        TimeDungeons_State,
        PVPMain_State,
        AddAdventruer,
        LookPetInfo,
        PetIllustrations,
        PetDataInfo,
        MissionInfo,
        MissionView,
        MissionSecret,
        TJPAdventure_State,
        RaidersView,
        RaidersItem1,
        RaidersItem2,
        GRStrongItem,
        Excess,
        Recruit,
        DayMission,
        Ranking,
        NOTICE,
        PetInformation,
        YXPAdventure_State,
        UserRaiders,
        KAKAO,
        KAKAO_Accept,
        NEW_LV_Reward,
    }

    public const int MISSON_HELPER = 1;

    /// <summary>
    /// PlayerPrefs key that AlertViewWithBehaviourEnd writes for alert tag 30: the value 2 after OK
    /// or cancel, and 1 after the other button.
    /// </summary>
    private const String KEY_APPRAISAL = "AppraisalStateKey";

    /// <summary>
    /// The controllers and singletons below are filled in Awake from shared instances, and the UI
    /// callbacks use them without null checks, so Awake must have run before any button or response
    /// reaches this class.
    /// </summary>
    private SQYUIController uiCtrl;
    /// <summary>
    /// Fight result screen. It is created on a successful complete-dungeon response and destroyed
    /// one second after the player leaves it (DestroyFightWin), or when the part is hidden.
    /// </summary>
    private TALVENOFightWin cs_fightWin;
    /// <summary>
    /// Confirmation screen shown after a helper is picked. ResponseEnterDungeons destroys it and
    /// nulls the field once entering the dungeon succeeds.
    /// </summary>
    private TALVENOFightConfirmation cs_fightConfirm;
    /// <summary>
    /// Reward screen opened by main button 0. It is created once with alert tag 3, and its own
    /// OnBack decides when the part may leave it.
    /// </summary>
    private RewardView mRewardView;
    private PlayerController pCtrl;
    private PetDataController pdCtrl;
    private TALVENONetController netCtrl;
    private DungeonsController dungeonsCtr;

    private PVPMainView pvpMainView;
    
    
    private QGPetInformation qgPetInformation;
    private TALVENOPetIllustrations petIllustrations;

    public Lottery scriptLottery;

    /// <summary>
    /// Parking spot for hidden screens, 14.5 units to the right in local space. Every screen is
    /// created here and tweened back here when it leaves, so only the screen at v3_InLocalPos is in
    /// view.
    /// </summary>
    private Vector3 v3_OutLocalPos = new Vector3(14.5f, 0, 0);
    /// <summary>
    /// Visible spot for the active screen: the local origin of this part.
    /// </summary>
    private Vector3 v3_InLocalPos = new Vector3(0, 0, 0);

    /// <summary>
    /// Starts as Dungeons_State, so a reset before any list exists takes the Dungeons_State branch
    /// of uiResetPart and simply tweens the main view in.
    /// </summary>
    private VIEWState mViewState = VIEWState.Dungeons_State;

    /// <summary>
    /// True until the first non-PVP uiDidShowPart. uiWillShowPart runs its login and
    /// return-from-battle flow only while this is set, so that flow runs once for each instance of
    /// this part.
    /// </summary>
    private bool isFirstIn = true;
    /// <summary>
    /// Tween duration in seconds for every MiniItween move. Delayed moves wait 0.1 s before they
    /// start, so a screen brought in by EaseEffect arrives 0.5 s after the call.
    /// </summary>
    private float fDeltaTime = 0.4f;
    /// <summary>
    /// Only assigned in OnBtnMainView case 5, just before leaving for the team view.
    /// </summary>
    private PlayerController player;
    private TALVENOPrefabsManager pfbManager;
    private TALVENODungeonsListView mDgListView;
    private TALVENODungeonsTimeListView mTDgListView;
    private TALVENOAdventureTJPView mTJPListView;
    private TALVENOAdventureYXPView mYXPListView;
    private AdventureInfo m_AdventureInfo;
    private TALVENOScrollView menuList;
    private TALVENOSubDungeonsListView mSubDgListView;
    private TALVENOScrollView tempScrListSub;
    private TALVENOHelperListView mHelperListView;
    private TALVENOPetInformation mPetInfoView;
    private TALVENOMissionView mMissionView;
    private SecretMission m_SecretMission;
    private Mission m_Mission;
    private TALVENOGameRaidersView mGRView;
    private SQYGRMainViewDes mGRmvDesView;
    private SQYGRHowToStrong mGRHowStrongView;
    private SQYGRStrongItemView mStrongItemView;
    private ExcessManager mExcessManager;
    private QQDailyRewardView mDailyRewardView;
    private QQDailyRewardCtr mDailyRewardCtr;
    private RecruitSystem mRecruitSystem;
    private DayMissionManager mDayMissionManager;
    private RankManager mRankManager;
    private KKAcceptPresentView mKKAcceptGiftView;
    private KKFriendListView mKKFriendListView;
    private NewLevelRewardUIManager mLRUIManager;

    
    
    private BulletinJump mBulletinJump;
    
    /// <summary>
    /// Set false by createDungeonsUI and true by createTimeDungeonsUI. CreateNewSubDungeons, the
    /// adventure list and getTitle read it to know which kind of list the floors came from. As a
    /// static field it keeps its value across instances of this class.
    /// </summary>
    private static bool bTimeDungeons = false;
    /// <summary>
    /// Markers that suppress parts of the cleanup in uiDidHiddenPart. OnBtnMainView case 5 adds
    /// petInfo so that the shown pet model survives leaving for the team view; this class only ever
    /// adds entries and never removes them.
    /// </summary>
    private List<IDObject> lst_DontDelete = new List<IDObject>();
    private PetData currentPetData;
    /// <summary>
    /// Marker values for lst_DontDelete.
    /// </summary>
    private enum IDObject
    {
        petInfo,
    }
    public String CityName;
    private UserRaidersManager mUserRaiders;
    private PVPSystem mPVPSystem;

    /// <summary>
    /// Daily slot object that AddDailySlot finds after instantiating its prefabs. Some screens hide
    /// it, and the matching back paths show it again. The `if (dailySlot)` checks use Unity's bool
    /// conversion, which is also false once the object has been destroyed.
    /// </summary>
    GameObject dailySlot;

    /// <summary>
    /// Set when the player opens the limited-time bundle from main button 300. Once it is set,
    /// closing the limited-time views no longer goes on to CheckForMonthlyReward.
    /// </summary>
    private bool limited_sale_clicked;
    public bool TUTORIAL_TEST_POINT;
    /// <summary>
    /// Request taken from the last ExceptionResponse. The OK of alert tags 13, 22 and 66 resends
    /// it. ResponseEnterDungeons and ResponseCompeleteDungeons clear it on entry.
    /// </summary>
    private Request retryRequest;
    /// <summary>
    /// When true, ResponseMonthlyReward skips the monthly view if the first entry is already marked
    /// as rewarded ("true").
    /// </summary>
    public bool ShowOnceADay = true;
    /// <summary>
    /// PVP sub-screen that ShowPVPView opens after PVP appears. BulletinJumpToPVP sets it; -1 means
    /// none, and the value is reset to -1 once used.
    /// </summary>
    private int pvpJump = -1;
    /// <summary>
    /// Guards TaskQueue between SheduleTask and Update.
    /// </summary>
    private object _queueLock = new object();

    private TALVENOMainView _csMainView;
    /// <summary>
    /// Lazily creates the main view on first access, parents it to this object and parks it off
    /// screen. Later reads return the same instance until the setter replaces it. A caller that
    /// wants the view visible must move or tween it to v3_InLocalPos itself.
    /// </summary>
    public TALVENOMainView csMainView {
        get {
            if (_csMainView == null)
            {
                _csMainView = TALVENOMainView.CreateMainView();
                _csMainView.transform.parent = this.transform;
                _csMainView.transform.localPosition = v3_OutLocalPos;
            }
            return _csMainView;
        }
        set {
            _csMainView = value;
        }
    }


    #region 战斗相关的参数

    /// <summary>
    /// Dungeon (city) picked in one of the lists. CreateNewSubDungeons, OnClickSubDungeonsIndex and
    /// GetFinalSubDungeonsID read its cityid and lastfloorid.
    /// </summary>
    private Dungeons curDungeons;
    /// <summary>
    /// List entry of the picked dungeon. Its type and factor scale the power cost in
    /// OnClickSubDungeonsIndex, and the fight confirm view receives it.
    /// </summary>
    private DungeonsUI curDungeonsUI;
    /// <summary>
    /// Floor picked in the floor list. It is passed to the fight confirm view and the enter
    /// request, and stored in TALVENODataManager for the later completion.
    /// </summary>
    private SubDungeons curSubDungeons;
    /// <summary>
    /// Work queued from the new-level-reward callback. Update runs at most one task per frame.
    /// </summary>
    private Queue<Task> TaskQueue = new Queue<Task>(); //声明任务队列

    private int curPlayerIndex;
    /// <summary>
    /// Helper candidates filled by getAssistantList, or by the UserGuide list during the tutorial,
    /// and shown by ResponseHelpFriendList.
    /// </summary>
    private List<Player> adventureList;
    /// <summary>
    /// Pet of the helper that was long-pressed. getTitle uses its name while in LookPetInfo.
    /// </summary>
    private Pet curHelperPet;
    /// <summary>
    /// Pet set through setShowNetPet and shown by showGetNewPetAtFightWin.
    /// </summary>
    private Pet curShowPet;
    private int dungeonsType;
    /// <summary>
    /// When another class sets this, the next non-PVP uiDidShowPart skips activating the main view.
    /// That method clears it on every non-PVP show.
    /// </summary>
    public bool bHelp = false;
    /// <summary>
    /// 1 means the helper list was reached from the mission view through
    /// MissonViewToSelectHelperView. Back from the helper list or the fight confirm then returns to
    /// the mission view instead of the floor list. It is reset to 0 on hide, on reset and when that
    /// back step is taken.
    /// </summary>
    int View2View = 0; //用于用来判断两个View之间的切换过道，是为0
    #endregion

    /// <summary>
    /// Static handle to the instance that ran Awake last.
    /// </summary>
    public static TALVENOPart1Controller part1Instance;

    /// <summary>
    /// Starts Adjust with production settings and verbose logging, publishes this instance and
    /// caches the controllers. It subscribes to new-level-reward notices before requesting them, so
    /// a notice raised during the request is not missed. The subscription is removed by
    /// unRegisterNewLevelRewardCallBack, and also just before the Game scene is loaded in
    /// ResponseEnterDungeons.
    /// </summary>
    void Awake()
    {
        AdjustConfig adjustConfig = new AdjustConfig("YOUR_ADJUST_APP_TOKEN", AdjustEnvironment.Production);
        adjustConfig.setStartAutomatically(true);
        adjustConfig.setLogLevel(AdjustLogLevel.Verbose);
        Adjust.start(adjustConfig);

        part1Instance = this;
        uiCtrl = SQYUIController.uiCtrlInstance;
        dungeonsCtr = onApplicationLaunched.dungeonsController;
        netCtrl = TALVENONetController.netCtrlInstance;
        pCtrl = onApplicationLaunched.playerController;
        pdCtrl = onApplicationLaunched.petController;
        NewLevelRewardManager.getInstance().isComing += NewRewardIsComing;
        NewLevelRewardManager.getInstance().requestNewLevelReward();
    }

    /// <summary>
    /// Takes at most one queued task per frame under _queueLock, so the queued UI work runs inside
    /// the frame loop. The task is invoked while the lock is held, so any other caller of
    /// SheduleTask waits until it returns.
    /// </summary>
    void Update()
    {
        lock (_queueLock)
        {
            if (TaskQueue.Count > 0)
            {
                TaskQueue.Dequeue().Invoke();
            }
        }
    }

    /// <summary>
    /// Adds a task under the same lock that Update uses.
    /// </summary>
    private void SheduleTask(Task newTask)
    {
        lock (_queueLock)
        {
            TaskQueue.Enqueue(newTask);
        }
    }

    /// <summary>
    /// Counterpart to the subscription made in Awake. Call it before this object goes away so the
    /// manager no longer holds NewRewardIsComing.
    /// </summary>
    public void unRegisterNewLevelRewardCallBack()
    {
        NewLevelRewardManager.getInstance().isComing -= NewRewardIsComing;
    }

    /// <summary>
    /// Receives the number of new level rewards and defers the button toggle to Update: a count
    /// above 0 shows the button, and 0 or a negative count hides it. Because of the deferral,
    /// touching csMainView (which may create it) happens inside the frame loop.
    /// </summary>
    private void NewRewardIsComing(int count)
    {
        Task task = new Task(() =>
        {
            if (count > 0)
            {
                csMainView.showNewLevelBtn(true);
            }
            else
            {
                csMainView.showNewLevelBtn(false);
            }
        });
        SheduleTask(task);
    }

    /// <summary>
    /// Runs before the part slides in. When returning to the PVP second stage (pvp_P2), it only
    /// restores the PVP screen and returns early. On the first show it picks one entry flow: finish
    /// a won battle, handle a lost one, continue the tutorial, or start the login popups. Later
    /// shows only close the tutorial overlay during the H2S_PlayCG step. Every non-PVP path ends by
    /// resetting the title and refreshing the team and contents of the main view.
    /// </summary>
    public override void uiWillShowPart()
    {
        TALVENODataManager dataMgr = TALVENODataManager.getInstance();

        SQYUIPlayer.playerInstanse.freshPlayerInfo();
        // Back to the PVP flow. If the PVP screen still exists it stays on top with its team
        // refreshed. The early return skips the main-view refresh at the end of this method.
        if (uiCtrl.mUIMoveStatus == SQYUIController.UIMOVE.pvp_P2)
        {
            if (mPVPSystem != null)
            {
                mViewState = VIEWState.PVPMain_State;
                uiCtrl.SetTopInfoActive(false);
                uiCtrl.Title_Cur2Sub();

                mPVPSystem.UpdateTeamInfo();
            }
            return;
        }


        if (isFirstIn)
        {
            // Back from the Game scene after a win. Both flags are cleared first, so a later show
            // does not replay this branch. In this class only the dungeon path
            // (ResponseEnterDungeons) sets g_B_UseBall true; when it is false, the result is
            // settled as a PVP battle through requestPvpCalc.
            if (dataMgr.mViewState == TALVENODataManager.VIEW_DATAS.GAME_2_MENU && dataMgr.b_AdventureSuccess)
            {
                dataMgr.mViewState = TALVENODataManager.VIEW_DATAS.NONE;
                dataMgr.b_AdventureSuccess = false;

                if (!BanBattle.g_B_UseBall) 
                {
                    requestPvpCalc(true);
                }
                else 
                {
                    // Both of these tutorial states move on to HS_CommonDungeons1End, so the step
                    // is recorded as done before the completion request goes out.
                    if (TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_CommonDungeons1)
                    {
                        TALVENOHelpManager.self.helpIndex = TALVENO_HELP_STATE.HS_CommonDungeons1End;
                    }
                    if (TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.H2S_PlayCG)
                    {
                        TALVENOHelpManager.self.helpIndex = TALVENO_HELP_STATE.HS_CommonDungeons1End;
                    }
                    // false requests a normal completion rather than a quick win.
                    // ResponseCompeleteDungeons then opens the win screen.
                    willCompleteDungeons(false);
                }

            }
            else if (dataMgr.mViewState == TALVENODataManager.VIEW_DATAS.GAME_2_MENU && !dataMgr.b_AdventureSuccess)
            {
                if (!BanBattle.g_B_UseBall) 
                {
                    requestPvpCalc(false);
                }
                else 
                {
                    // The fight was lost or given up: the server closes it (DEATH).
                    onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(RequestFactory.instanceHttpRequest(RequestType.DEATH, new CommonParam(onApplicationLaunched.playerController.ur_id)));
                    // The main view is placed at the origin directly, without a tween, because
                    // nothing else is on screen yet.
                    csMainView.transform.localPosition = v3_InLocalPos;
                    csMainView.didShowView();
                    
                    // A player who is still at registration end gets the first dungeon guide.
                    // Otherwise, an AdventureFail game state opens the fail view, whose buttons
                    // can lead to the user raiders screen (btnIndex 1) or the egg view (btnIndex
                    // 2).
                    if (TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_RegistorEnd)
                    {
                        TALVENOHelpManager.self.helpIndex = TALVENO_HELP_STATE.HS_DungonsUINew1;
                        csMainView.showGuideHelp();
                    }
                    else if (dataMgr.mGameState == TALVENODataManager.GAME_DATA.AdventureFail)
                    {
                        TALVENOAdventureFailVIew fail = TALVENOAdventureFailVIew.CreateAdFailView();
                        fail.myFailViewEnd += FailViewEndWithBehaviour;
                        fail.showView();
                    }
                }                
            }
            else if (TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_RegistorEnd)
            {
                csMainView.transform.localPosition = v3_InLocalPos;
                csMainView.didShowView();

                TALVENOHelpManager.self.helpIndex = TALVENO_HELP_STATE.HS_DungonsUINew1;
                csMainView.showGuideHelp();
            }
            else if (TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_WillMerge)
            {
                uiCtrl.showButtonHelp(1);             
            }
            else if (onApplicationLaunched.noticeController.notice_login != null)
            {
                Announcement aView = Announcement.CreateAnnouncementView();
                aView.myAlertViewBehaviour += AlertViewWithBehaviour;
                aView.transform.parent = this.transform;
                aView.transform.localPosition = new Vector3(0, 0, -13);
                aView.alertTag = 1;
                aView.showView();

                mViewState = VIEWState.NoticeView_State;
            }
            else
            {
                AimInfoUI ai = AimInfoUI.CreateAimInfoUI();
                ai.myAlertViewBehaviour += AlertViewWithBehaviour;
                ai.transform.parent = this.transform;
                ai.transform.localPosition = new Vector3(0, 0, -13);
                ai.alertTag = 2;
                ai.showView();

                mViewState = VIEWState.HelpMsgView_State;
            }
        }
        else if (TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.H2S_PlayCG)
        {
            if (BanHelpTool.HasInstance)
            {
                BanHelpTool.Instance.Destroy();
            }
        }
        uiCtrl.Title_Cur2None();
        csMainView.updateTeam();
        csMainView.updateView();
    }

    /// <summary>
    /// Runs before the part slides away. It lets the reward view close its own state, removes the
    /// tutorial overlay, restores the top bar and the title position, and marks the main view as
    /// hidden. The sub-screens themselves are destroyed later, in uiDidHiddenPart.
    /// </summary>
    public override void uiWillHiddenPart()
    {
        if (mRewardView != null)
        {
            mRewardView.OnBack();
        }
		if (BanHelpTool.HasInstance)
		{
			BanHelpTool.Instance.Destroy();
		}

        uiCtrl.SetTopInfoActive(true);
        uiCtrl.Title_Position(0);
        StartCoroutine(DeleteFiniteTime(0.1f));

        csMainView.didHiddenView();
    }

    /// <summary>
    /// Runs after the part is off screen. It snaps the main view back into place with its side menu
    /// reset, then destroys each sub-screen that was created, so the next visit starts with fresh
    /// instances, and sets the state back to MainView_State. When the part is left for the PVP
    /// second stage (pvp_P2), the main view layout, the PVP screen and the state are kept, so that
    /// uiWillShowPart can return to PVP.
    /// </summary>
    public override void uiDidHiddenPart()
    {
        if (uiCtrl.mUIMoveStatus != SQYUIController.UIMOVE.pvp_P2)
        {

            // Puts the side menu back at x 7.947034 with the arrow's stored y at 0. OnBtnMainView
            // case 13 treats y 0 as the state to open from and then moves the menu to x 3.759265.
            csMainView.transform.position = this.transform.position + v3_InLocalPos;
            csMainView.Menu_item.transform.localPosition = new Vector3(7.947034f,
                                                                       0.9509391f,
                                                                       -0.8009109f);

            Quaternion temp_Qu = csMainView.arrows.transform.localRotation;
            temp_Qu.y = 0f;
            csMainView.arrows.transform.localRotation = temp_Qu;
        }

        View2View = 0;

        //Destory object
        if (m_Mission != null)
        {
            m_Mission.DeleteMe();
            m_Mission = null;
        }
        // Each screen is moved to the parked position and then destroyed. The fields still hold
        // the references, but Unity's overloaded == reports a destroyed object as null, so the
        // lazy `== null` checks elsewhere build new instances.
        if (mBulletinJump != null)
        {
            mBulletinJump.transform.position = this.transform.position + v3_OutLocalPos;
            SafeDestroyComponentGO(mBulletinJump);
        }
        #region TALVENOPart1Controller
        if (m_SecretMission != null)
        {
            m_SecretMission.DeleteMe();
            m_SecretMission = null;
        }
        if (mSubDgListView != null)
        {
            mSubDgListView.transform.position = this.transform.position + v3_OutLocalPos;
            SafeDestroyComponentGO(mSubDgListView);
        }
        if (mHelperListView != null)
        {
            mHelperListView.transform.position = this.transform.position + v3_OutLocalPos;
            SafeDestroyComponentGO(mHelperListView);
        }
        if (mDgListView != null)
        {
            mDgListView.transform.localPosition = v3_OutLocalPos;
            SafeDestroyComponentGO(mDgListView);
        }
        if (mTDgListView != null)
        {
            mTDgListView.transform.localPosition = v3_OutLocalPos;
            SafeDestroyComponentGO(mTDgListView);
        }
        if (mRewardView != null)
        {
            mRewardView.transform.localPosition = v3_OutLocalPos;
            SafeDestroyComponentGO(mRewardView);
        }
        if (cs_fightConfirm != null)
        {
            cs_fightConfirm.transform.localPosition = v3_OutLocalPos;
            SafeDestroyComponentGO(cs_fightConfirm);
        }
        if (cs_fightWin != null)
        {
            cs_fightWin.transform.localPosition = v3_OutLocalPos;
            SafeDestroyComponentGO(cs_fightWin);
        }
        if (mTJPListView != null)
        {
            mTJPListView.transform.localPosition = v3_OutLocalPos;
            SafeDestroyComponentGO(mTJPListView);
        }
        if (mYXPListView != null)
        {
            mYXPListView.transform.localPosition = v3_OutLocalPos;
            SafeDestroyComponentGO(mYXPListView);
        }
        if (mPetInfoView != null)
        {
            mPetInfoView.transform.localPosition = v3_OutLocalPos;
            SafeDestroyComponentGO(mPetInfoView);
            // The shown pet model is also deleted, unless OnBtnMainView case 5 registered petInfo
            // to keep it while the player is in the team view.
            if (!lst_DontDelete.Contains(IDObject.petInfo))
            {
                ShowOne.DeleteShowPet(ShowOne.SHOW_TYPE.SHOW_ONE);
            }
        }
        if (petIllustrations != null)
        {
            petIllustrations.transform.localScale = v3_OutLocalPos;
            SafeDestroyComponentGO(petIllustrations);
        }
        if (qgPetInformation != null)
        {         
            qgPetInformation.transform.localPosition = v3_OutLocalPos;
            SafeDestroyComponentGO(qgPetInformation);
            if (!lst_DontDelete.Contains(IDObject.petInfo))
            {
                ShowOne.DeleteShowPet(ShowOne.SHOW_TYPE.SHOW_ONE);
            }
        }
        if (mMissionView != null)
        {
            mMissionView.transform.localPosition = v3_OutLocalPos;
            SafeDestroyComponentGO(mMissionView);
        }
        if (mGRView != null)
        {
            mGRView.transform.localPosition = v3_OutLocalPos;
            SafeDestroyComponentGO(mGRView);
        }
        if (mGRmvDesView != null)
        {
            mGRmvDesView.transform.localPosition = v3_OutLocalPos;
            SafeDestroyComponentGO(mGRmvDesView);
        }
        if (mGRHowStrongView != null)
        {
            mGRHowStrongView.transform.localPosition = v3_OutLocalPos;
            SafeDestroyComponentGO(mGRHowStrongView);
        }
        if (mStrongItemView != null)
        {
            mStrongItemView.transform.localPosition = v3_OutLocalPos;
            SafeDestroyComponentGO(mStrongItemView);
        }
        if (mExcessManager != null)
        {
            mExcessManager.transform.localPosition = v3_OutLocalPos;
            SafeDestroyComponentGO(mExcessManager);
        }
        if (mRecruitSystem != null)
        {
            mRecruitSystem.transform.localPosition = v3_OutLocalPos;
            SafeDestroyComponentGO(mRecruitSystem);
        }

        if (mDayMissionManager != null)
        {
            mDayMissionManager.transform.localPosition = v3_OutLocalPos;
            SafeDestroyComponentGO(mDayMissionManager);
        }

        if (mRankManager != null)
        {
            mRankManager.transform.localPosition = v3_OutLocalPos;
            SafeDestroyComponentGO(mRankManager);
        }

        if (m_AdventureInfo != null)
        {
            m_AdventureInfo.DeleteMe();
            m_AdventureInfo = null;
        }

        if (mUserRaiders != null)
        {
            mUserRaiders.transform.localPosition = v3_OutLocalPos;
            SafeDestroyComponentGO(mUserRaiders);
        }

        if (mKKFriendListView != null)
        {
            mKKFriendListView.transform.localPosition = v3_OutLocalPos;
            SafeDestroyComponentGO(mKKFriendListView);
        }

        if (mKKAcceptGiftView != null)
        {
            mKKAcceptGiftView.transform.localPosition = v3_OutLocalPos;
            SafeDestroyComponentGO(mKKAcceptGiftView);
        }

        // The PVP screen survives a move to pvp_P2, because uiWillShowPart brings it back when the
        // player returns.
        if (mPVPSystem != null && uiCtrl.mUIMoveStatus != SQYUIController.UIMOVE.pvp_P2)
        {
            mPVPSystem.transform.localPosition = v3_OutLocalPos;
            SafeDestroyComponentGO(mPVPSystem);
        }

        if (mLRUIManager != null)
        {
            mLRUIManager.transform.localPosition = v3_OutLocalPos;
            SafeDestroyComponentGO(mLRUIManager);
        }
        // When the part is left for pvp_P2, mViewState stays at PVPMain_State for the return.
        if (uiCtrl.mUIMoveStatus != SQYUIController.UIMOVE.pvp_P2)
        {
            mViewState = VIEWState.MainView_State;
        }
        #endregion
    }

    
    /// <summary>
    /// Runs after the part is on screen, and is skipped entirely during pvp_P2. It advances two
    /// tutorial steps. Then, on any show after the first and unless bHelp asked to skip it, it
    /// activates the main view and the daily slot. Clearing isFirstIn here, after uiWillShowPart
    /// has run, is what limits the login flow to the first show.
    /// </summary>
    public override void uiDidShowPart()
    {
        if (uiCtrl.mUIMoveStatus == SQYUIController.UIMOVE.pvp_P2)
        {
            return;
        }

        // HS_WillToPart1 highlights the common dungeon target and moves to HS_Part1Main2.
        // CreateNewSubDungeons and FightConfirmOK use that state for the second scripted battle.
        if (TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_WillToPart1)
        {
            TALVENOHelpManager.self.showTargetWithKey(GUIDE_TARGET.GT_CommonDungeon, false, 1.0f);
            TALVENOHelpManager.self.helpIndex = TALVENO_HELP_STATE.HS_Part1Main2;
        }
        else if (TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_TryDungeons)
        {
            csMainView.showGuideHelp();
        }

        // On the first show this is skipped, because the entry flow in uiWillShowPart decides when
        // the main view becomes active.
        if (!isFirstIn && !bHelp)
        {
            csMainView.didShowView();
            if (dailySlot)
            {
                dailySlot.SetActive(true);
            }
        }
        bHelp = false;
        isFirstIn = false;

    }

    /// <summary>
    /// Movie-finish callback that helpDidHidden attaches to TALVENOPlayCG. It destroys the movie
    /// object, then either brings the main view in (HS_CommonDungeons1) or ends the second guide
    /// (HS_CommonDungeons2End becomes H2S_STATE_END).
    /// </summary>
    private void finishPlayCG(object obj)
    {
        GameObject.Destroy(obj as GameObject);
        if (TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_CommonDungeons1)
        {
            uiCtrl.ObjectEaseDelay(csMainView.gameObject, this.transform.position + v3_InLocalPos, 0.1f);
            csMainView.didShowView();
        }
        else if (TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_CommonDungeons2End)
        {
            TALVENOHelpManager.self.helpIndex = TALVENO_HELP_STATE.H2S_STATE_END;
        }
    }

    /// <summary>
    /// Jumps straight back to the main view from whichever screen is on top, undoing what that
    /// screen changed in the title bar. It returns 1 for the floor list, 2 for the helper, confirm
    /// and win screens, and 0 for every other state.
    /// </summary>
    public override int uiResetPart()
    {
        int resetLevel = 0;
        // This local holds the main view's GameObject and hides the property inside this method;
        // the branches that write this.csMainView.gameObject reach the same object.
        GameObject csMainView = this.csMainView.gameObject;
        View2View = 0; //重置为0
        // Most branches tween the main view in and the top screen out. Screens that hid the top
        // bar or moved the title get both restored here.
        if (mViewState == VIEWState.SubDungeons_State)
        {
            resetLevel = 1;
            EaseEffect(csMainView, mSubDgListView.gameObject);
        }
        else if (mViewState == VIEWState.ChoseHelper_State)
        {
            resetLevel = 2;
            EaseEffect(csMainView, mHelperListView.gameObject);
        }
        else if (mViewState == VIEWState.FightConfirm_State)
        {
            resetLevel = 2;
            if (cs_fightConfirm != null)
            {
                EaseEffect(csMainView, cs_fightConfirm.gameObject);
            }
            else
            {
                // With no confirm view left, only the main view is tweened in, to the world
                // position of this part plus the in offset.
                uiCtrl.ObjectEase(csMainView, this.transform.position + v3_InLocalPos);
            }
        }
        else if (mViewState == VIEWState.FightWin_State)
        {
            resetLevel = 2;
            EaseEffect(csMainView, cs_fightWin.gameObject);
        }
        else if (mViewState == VIEWState.Dungeons_State)
        {
            if (mDgListView != null)
            {
                EaseEffect(csMainView, mDgListView.gameObject);
            }
            else
            {
                ObjectEase(csMainView, v3_InLocalPos);
            }
        }
        else if (mViewState == VIEWState.RewardView_State)
        {
            // Adjust analytics event for leaving the reward view through a reset. The token is an
            // opaque id that identifies the event.
            com.adjust.sdk.AdjustEvent eve = new AdjustEvent("41rc7h");
            Adjust.trackEvent(eve);

            EaseEffect(csMainView, mRewardView.gameObject);
        }
        else if (mViewState == VIEWState.TimeDungeons_State)
        {
            com.adjust.sdk.AdjustEvent eve = new AdjustEvent("4y94um5");
            Adjust.trackEvent(eve);


            EaseEffect(csMainView, mTDgListView.gameObject);
        }
        else if (mViewState == VIEWState.Adventure)
        {
            // The adventure list is moved through the parent of its scroll list, the same object
            // that OnClickSubDungeonsIndex brought in.
            EaseEffect(this.csMainView.gameObject, m_AdventureInfo.GetScrollList().transform.parent.gameObject);
        }
        else if (mViewState == VIEWState.TJPAdventure_State)
        {
            EaseEffect(csMainView, mTJPListView.gameObject);
        }
        else if (mViewState == VIEWState.YXPAdventure_State)
        {
            EaseEffect(csMainView, mYXPListView.gameObject);
        }
        else if (mViewState == VIEWState.LookPetInfo)
        {
            // The helper's pet model is removed first, and the top bar hidden by
            // OnHoldChoseHelperWihtPlayer is shown again.
            ShowOne.soInstance.DeleteShowOne();
            EaseEffect(csMainView, mPetInfoView.gameObject);

            uiCtrl.SetTopInfoActive(true);
        }
        else if (mViewState == VIEWState.PetIllustrations)
        {
            EaseEffect(csMainView, petIllustrations.gameObject);
        }
        else if (mViewState == VIEWState.PetDataInfo)
        {
            EaseEffect(csMainView, qgPetInformation.gameObject);
            ShowOne.soInstance.DeleteShowOne();
        }
        else if (mViewState == VIEWState.MissionInfo)
        {
            EaseEffect(this.csMainView.gameObject, m_Mission.GetObj());
        }
        else if (mViewState == VIEWState.NOTICE)
        {
            EaseEffect(this.csMainView.gameObject, mBulletinJump.gameObject);
        }
        else if (mViewState == VIEWState.MissionView)
        {
            EaseEffect(csMainView, mMissionView.gameObject);
        }
        else if (mViewState == VIEWState.MissionSecret)
        {
            EaseEffect(this.csMainView.gameObject, m_SecretMission.gameObject);
        }
        else if (mViewState == VIEWState.RaidersView)
        {
            EaseEffect(csMainView, mGRView.gameObject);
            uiCtrl.Title_Position(0);

            uiCtrl.SetTopInfoActive(true);
        }
        else if (mViewState == VIEWState.RaidersItem1)
        {
            EaseEffect(csMainView, mGRmvDesView.gameObject);
            uiCtrl.Title_Position(0);

            uiCtrl.SetTopInfoActive(true);
        }
        else if (mViewState == VIEWState.RaidersItem2)
        {
            EaseEffect(csMainView, mGRHowStrongView.gameObject);
            uiCtrl.Title_Position(0);

            uiCtrl.SetTopInfoActive(true);
        }
        else if (mViewState == VIEWState.GRStrongItem)
        {
            EaseEffect(csMainView, mStrongItemView.gameObject);
            uiCtrl.Title_Position(0);

            uiCtrl.SetTopInfoActive(true);
        }
        else if (mViewState == VIEWState.Excess)
        {
            EaseEffect(csMainView, mExcessManager.gameObject);
            uiCtrl.Title_Position(0);

            uiCtrl.SetTopInfoActive(true);
        }
        else if (mViewState == VIEWState.Recruit)
        {
            EaseEffect(csMainView, mRecruitSystem.gameObject);
            uiCtrl.Title_Position(0);

            uiCtrl.SetTopInfoActive(true);
        }
        else if (mViewState == VIEWState.DayMission)
        {
            EaseEffect(csMainView, mDayMissionManager.gameObject);
            uiCtrl.Title_Position(0);

            uiCtrl.SetTopInfoActive(true);
        }
        else if (mViewState == VIEWState.Ranking)
        {
            EaseEffect(csMainView, mRankManager.gameObject);
            uiCtrl.Title_Position(0);

            uiCtrl.SetTopInfoActive(true);
        }
        else if (mViewState == VIEWState.UserRaiders)
        {
            EaseEffect(csMainView, mUserRaiders.gameObject);
            uiCtrl.Title_Position(0);
            uiCtrl.SetTopInfoActive(true);
        }
        else if (mViewState == VIEWState.KAKAO)
        {
            EaseEffect(csMainView, mKKFriendListView.gameObject);
            uiCtrl.Title_Position(0);
            uiCtrl.SetTopInfoActive(true);
        }
        else if (mViewState == VIEWState.KAKAO_Accept)
        {
            EaseEffect(csMainView, mKKAcceptGiftView.gameObject);
            uiCtrl.Title_Position(0);
            uiCtrl.SetTopInfoActive(true);
        }
        // Runs for every state: the reward view folds its friend panel even when it is not on top.
        if (mRewardView != null)
        {
            mRewardView.FriendPanel_Back();
        }
        // For any state other than MainView_State, the main view gets its team refreshed and is
        // activated, and the daily slot is shown again.
        if (mViewState != VIEWState.MainView_State)
        {
            this.csMainView.updateTeam();
            this.csMainView.didShowView();
            if (dailySlot)
            {
                dailySlot.SetActive(true);
            }
        }

        // PVP is handled after the common refresh, so its screen is pushed out after the main view
        // has been activated.
        if (mViewState == VIEWState.PVPMain_State)
        {
            EaseEffect(csMainView, mPVPSystem.gameObject);
            uiCtrl.Title_Position(0);

            uiCtrl.SetTopInfoActive(true);
        }
        // Whatever the state was, the part now rests on the main view, with its side menu reset as
        // in uiDidHiddenPart.
        mViewState = VIEWState.MainView_State;
        uiCtrl.Title_Cur2None();

        uiCtrl.freshCurrentTitleWithHidde();
        uiCtrl.showAdventure(false);

        this.csMainView.Menu_item.transform.localPosition = new Vector3(7.947034f, 0.9509391f, -0.8009109f);
        Quaternion temp_Qu = this.csMainView.arrows.transform.localRotation;
        temp_Qu.y = 0f;
        this.csMainView.arrows.transform.localRotation = temp_Qu;

        return resetLevel;
    }

    #region - 副本选择 与 助战选择

    /// <summary>
    /// Route from the mission view straight to helper selection for a given dungeon and floor.
    /// View2View = 1 marks the route, so ResponseHelpFriendList pushes the mission view out and
    /// OnBack returns to it. adventureType 0 is stored in prefs, which the later completion request
    /// reads. If getAssistantList returns false, nothing is shown.
    /// </summary>
    public void MissonViewToSelectHelperView(DungeonsUI dui, Dungeons dug, SubDungeons sub)
    {
        View2View = 1;
        curSubDungeons = sub;
        curDungeons = dug;
        curDungeonsUI = dui;
        TALVENODataManager.getInstance().mDungones = dug;
        onApplicationLaunched.playerController.prefs.adventureType = 0;
        if (onApplicationLaunched.playerController.assistantCtrl.getAssistantList(out adventureList))
        {
            ResponseHelpFriendList(true);
        }
    }

    /// <summary>
    /// Selection handler shared by all four dungeon lists. It records the chosen dungeon, builds a
    /// new floor list and slides it in over the list that matches uiCtrl.AdventureType (1 time, 0
    /// common, 2 TJP, 3 YXP). For any other type the new list stays parked off screen. The type is
    /// then saved in prefs for the completion request.
    /// </summary>
    private void OnClickDungeons1Index(DungeonsUI aDgUI)
    {
        curDungeonsUI = aDgUI;
        curDungeons = aDgUI.dungeons;
        TALVENODataManager.getInstance().mDungones = curDungeons;
        mViewState = VIEWState.SubDungeons_State;
        CreateNewSubDungeons();

        if (uiCtrl.AdventureType == 1)
        {
            EaseEffect(mSubDgListView.gameObject,
                       mTDgListView != null ? mTDgListView.gameObject : null);
        }
        else if (uiCtrl.AdventureType == 0)
        {
            EaseEffect(mSubDgListView.gameObject,
                       mDgListView != null ? mDgListView.gameObject : null);
        }
        else if (uiCtrl.AdventureType == 2)
        {
            EaseEffect(mSubDgListView.gameObject,
                       mTJPListView != null ? mTJPListView.gameObject : null);
        }
        else if (uiCtrl.AdventureType == 3)
        {
            EaseEffect(mSubDgListView.gameObject,
                       mYXPListView != null ? mYXPListView.gameObject : null);
        }
        onApplicationLaunched.playerController.prefs.adventureType = uiCtrl.AdventureType;
        uiCtrl.showAdventure(false);
        uiCtrl.freshCurrentTitleWithHidde();
        uiCtrl.Title_Cur2Sub();
    }

    /// <summary>
    /// Rebuilds the floor list for curDungeons: one cell for each sub-dungeon, then an item at
    /// index subList.Count and, in most cases, an item at subList.Count + 1. Taps come back as
    /// scroll indexes to OnClickSubDungeonsIndex, which opens user raiders for the first extra
    /// index and the adventure list for the second.
    /// </summary>
    private void CreateNewSubDungeons()
    {
        // tempScrListSub is only non-null after an earlier build, so the old list's GameObject is
        // destroyed before a new view replaces mSubDgListView.
        if (tempScrListSub != null)
        {
            GameObject.Destroy(mSubDgListView.gameObject);
        }
        mSubDgListView = TALVENOSubDungeonsListView.CreatSubDungeonsList();
        mSubDgListView.transform.parent = this.transform;
        mSubDgListView.transform.localPosition = v3_OutLocalPos;
        tempScrListSub = mSubDgListView.mSubDungeonsList;
        tempScrListSub.AllReset();

        List<SubDungeons> subList = dungeonsCtr.getCommSubDungoneList(curDungeons.cityid);
        for (int i = 0; i < subList.Count; i++)
        {
            SubDungeons sub = subList[i];
            SQYUIAdventure cell = SQYUIAdventure.CreateAdventure();
            cell.Title = sub.floorname;
            cell.transform.position = tempScrListSub.GetPos(i);
            cell.showActivity = true;
            cell.showOverTime = true;
            // The cell texts are formatted from string ids with the floor's power cost and wave
            // count.
            cell.Activity = TALVENO.YEString(new object[] { 1078, string.Empty + sub.costPower });
            cell.OverTime = TALVENO.YEString(new object[] { 1079, string.Empty + sub.waves });
            // The frame index is zero-based: cityType 1 uses frame 0 and cityType 3 uses frame 2.
            cell.curFrame = curDungeons.cityType - 1;
            // Status 2 shows the clear mark and status 0 shows the new mark; any other status
            // shows neither.
            switch (sub.status)
            {
                case 2:
                    cell.showClear = true;
                    break;
                case 0:
                    cell.showNew = true;
                    break;
            }

            // stoneTimes starts at -1 and the other two values at 0. challengeIfSpendStone fills
            // them by ref for this floor, and the cell shows the result. OnClickSubDungeonsIndex
            // makes the same call to block a tap the player cannot pay for.
            int stoneState = 0;
            int stoneTimes = -1;
            int stoneCost = 0;
            dungeonsCtr.challengeIfSpendStone(sub.floorid, ref stoneState, ref stoneTimes, ref stoneCost);
            cell.freshState(stoneState, stoneTimes, stoneCost);
            tempScrListSub.AddScrollItem(cell.gameObject);

            // Tutorial steps mark cells of one city: HS_DungonsUINew11 in city 1, HS_Part1Main2 in
            // city 2 and HS_TryDungeons in city 5. All cells share the list's city, so either
            // every cell is marked or none is. A marked cell's help callback goes through
            // AdventureOnHelp to the same tap handler.
            if ((TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_DungonsUINew11 && sub.cityid == 1)
                || (TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_Part1Main2 && sub.cityid == 2)
                || (TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_TryDungeons && sub.cityid == 5))
            {
                cell.showHelpWithIndex(i);
                cell.myHelpWithIndex += AdventureOnHelp;
            }
        }

        // First extra item, at index subList.Count. OnClickSubDungeonsIndex opens user raiders for
        // that index.
        AdventureItem item = AdventureItem.Create();
        item.SetText(StringsController.GetString(16506));
        item.transform.position = tempScrListSub.GetPos(subList.Count);
        tempScrListSub.AddScrollItem(item.gameObject);

        // For time dungeons, the second extra item is left out for the listed city ids; for
        // ordinary dungeons it is always added. Without the item, index subCount + 1 does not
        // exist, so the adventure list cannot be opened from that floor list.
        if (bTimeDungeons)
        {
            int cityId = curDungeons.cityid;
            if (cityId != 121 && cityId != 122 && cityId != 123 && cityId != 124
                && cityId != 125 && cityId != 126 && cityId != 104 && cityId != 105
                && cityId != 106 && cityId != 107 && cityId != 108 && cityId != 109
                && cityId != 139)
            {
                item = AdventureItem.Create();
                item.transform.position = tempScrListSub.GetPos(subList.Count + 1);
                tempScrListSub.AddScrollItem(item.gameObject);
            }
        }
        else
        {
            item = AdventureItem.Create();
            item.transform.position = tempScrListSub.GetPos(subList.Count + 1);
            tempScrListSub.AddScrollItem(item.gameObject);
        }

        // The height is updated once, after all items are in place, and then taps are routed to
        // OnClickSubDungeonsIndex. The list belongs to a newly created view, so the handler is
        // attached only once to each list.
        tempScrListSub.UpdateHeight(true);
        tempScrListSub.myOnTapDeletate += OnClickSubDungeonsIndex;
    }

    /// <summary>
    /// Finds the DungeonsUI entry with the same cityid in the list for the current AdventureType.
    /// It returns null for a null dungeon, an unknown type, an empty list or no match; callers then
    /// fall back to OnBack.
    /// </summary>
    private DungeonsUI getDungoneUI(Dungeons dungeons)
    {
        if (dungeons != null)
        {
            List<DungeonsUI> dungeonsUIList = null;
            if (uiCtrl.AdventureType == 1)
            {
                dungeonsUIList = onApplicationLaunched.dungeonsController.getSpecDungoneList();
            }
            else if (uiCtrl.AdventureType == 0)
            {
                dungeonsUIList = onApplicationLaunched.dungeonsController.getCommDungoneList();
            }
            else if (uiCtrl.AdventureType == 2)
            {
                dungeonsUIList = onApplicationLaunched.dungeonsController.getCommHeavensDungoneList();
            }
            else if (uiCtrl.AdventureType == 3)
            {
                dungeonsUIList = onApplicationLaunched.dungeonsController.getCommHeroDungoneList();
            }

            if (dungeonsUIList != null && dungeonsUIList.Count > 0)
            {
                foreach (DungeonsUI dui in dungeonsUIList)
                {
                    if (dui != null && dui.dungeons != null && dui.dungeons.cityid == dungeons.cityid)
                    {
                        return dui;
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Help-mark callback for a floor cell. HS_DungonsUINew11 moves on to HS_Helper1, the step that
    /// OnClickChoseHelperWithPlayer checks, and the tap is then handled as a normal one.
    /// </summary>
    private void AdventureOnHelp(SQYUIAdventure cell, int index)
    {
        if (TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_DungonsUINew11)
        {
            TALVENOHelpManager.self.helpIndex = TALVENO_HELP_STATE.HS_Helper1;
        }
        OnClickSubDungeonsIndex(index);
    }

    /// <summary>
    /// Compares owned pets plus skill books with the box capacity ur_petBox. Over capacity it shows
    /// alert tag 14 with the excess (52 owned with capacity 50 gives 2) and returns true so the
    /// caller stops; exactly at capacity is still allowed. In AlertViewWithBehaviour, tag 14's OK
    /// leads to selling, cancel to merging and the other button to the box extension view.
    /// </summary>
    public bool ShowNotEnoughBoxView()
    {
        int ownedCount = pdCtrl.ownedPetsArray.Count + pdCtrl.ownedSkillBookArray.Count;
        if (ownedCount > pCtrl.ur_petBox)
        {
            TALVENOBoxNotEnoughView view = TALVENOBoxNotEnoughView.CreateBoxNotView();
            view.myAlertViewBehaviour += AlertViewWithBehaviour;
            view.alertTag = 14;
            view.FreshUI(ownedCount - pCtrl.ur_petBox);
            view.showView();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Resolves a tap in the floor list. An index below the floor count starts a fight after the
    /// box, stone and power checks; an index equal to the count opens user raiders for the
    /// dungeon's last floor; count + 1 opens the adventure list. Any higher index does nothing.
    /// </summary>
    private void OnClickSubDungeonsIndex(int index)
    {
        if (TALVENOHelpManager.self.needShowHelp2())
        {
            // A tap during the needShowHelp2 guide removes the highlight overlay before anything
            // else happens.
            BanHelpTool.Instance.Destroy();
        }

        int subCount = dungeonsCtr.getCommSubDungoneList(curDungeons.cityid).Count;
        if (index < subCount)
        {
            if (ShowNotEnoughBoxView())
            {
                return;
            }

            curSubDungeons = dungeonsCtr.getCommSubDungoneList(curDungeons.cityid)[index];
            int costPower = curSubDungeons.costPower;
            // For a DungeonsUI of type 1, the power cost is scaled by its factor and rounded with
            // MathHelper.MidpointRounding; for example, a cost of 10 with factor 1.5 becomes 15.
            if (curDungeonsUI.type == 1)
            {
                costPower = MathHelper.MidpointRounding(curSubDungeons.costPower * curDungeonsUI.factor);
            }

            int stoneState = 0;
            int stoneTimes = -1;
            int stoneCost = 0;
            dungeonsCtr.challengeIfSpendStone(curSubDungeons.floorid, ref stoneState, ref stoneTimes, ref stoneCost);
            // The stone cost is checked before power. Alert tag 25 only informs: its OK just hides
            // it.
            if (stoneCost > pCtrl.ur_stone)
            {
                TALVENOAlertView stoneView = TALVENOAlertView.CreateAlertView(25, TALVENO.YEStrings(new object[] { 4008, 1050 }));
                stoneView.myAlertViewBehaviour += AlertViewWithBehaviour;
                stoneView.showView();
                return;
            }

            // With enough power, the helper list opens. The tutorial takes its helpers from
            // UserGuide, everyone else from the assistant controller, and a false result from
            // either shows nothing.
            if (pCtrl.ur_power >= costPower)
            {
                if (TALVENOHelpManager.self.needShowHelp())
                {
                    if (UserGuide.getInstance().getAssistantList(out adventureList))
                    {
                        ResponseHelpFriendList(true);
                    }
                }
                else if (onApplicationLaunched.playerController.assistantCtrl.getAssistantList(out adventureList))
                {
                    ResponseHelpFriendList(true);
                }
            }
            else
            {
                // Not enough power. If even the maximum power for the player's level is below the
                // cost, alert tag 24 only informs. Otherwise tag 7 offers to add power, and its OK
                // sends TB_AddPower.
                int maxPower = pCtrl.levelController.getCurrentPower(pCtrl.ur_level);
                if (maxPower < costPower)
                {
                    TALVENOAlertView view = TALVENOAlertView.CreateAlertView(24, TALVENO.YEStrings(new object[] { 1254, 1050 }));
                    view.myAlertViewBehaviour += AlertViewWithBehaviour;
                    view.showView();
                }
                else
                {
                    TALVENOAlertView view = TALVENOAlertView.CreateAlertView(7, TALVENO.YEStrings(new object[] { 1057, 1058, 1059 }));
                    view.myAlertViewBehaviour += AlertViewWithBehaviour;
                    view.showView();
                }
            }
        }
        else if (index == subCount)
        {
            // Opens only when the dungeon has a last floor id. ShowUserRaidersView is registered
            // before the local lookup. If getChallengeTeam already has the team, the view opens
            // now and the handler is removed again. If not, the handler stays registered and the
            // connecting overlay is shown until ShowUserRaidersView runs.
            int finalId = GetFinalSubDungeonsID();
            if (finalId > 0)
            {
                if (mUserRaiders == null)
                {
                    mUserRaiders = UserRaidersManager.CreateUserRaiders();
                    mUserRaiders.transform.parent = this.transform;
                    mUserRaiders.transform.localPosition = v3_OutLocalPos;
                }

                ChallengeTeam team = null;
                TALVENONetController.netCtrlInstance.RegisterRespondMethod(ShowUserRaidersView);
                if (ChallengeTeamController.getInstance().getChallengeTeam(finalId, ref team))
                {
                    mViewState = VIEWState.UserRaiders;
                    if (mUserRaiders.SetVisible(true, finalId, team))
                    {
                        uiCtrl.Title_Cur2Sub();
                        uiCtrl.showRankButton(false);
                        uiCtrl.freshCurrentTitleWithHidde();
                        StartCoroutine(DelayShowUserRaiders());
                    }
                    TALVENONetController.netCtrlInstance.DeleteRespondEventMethod(ShowUserRaidersView);
                }
                else
                {
                    Conntecting.ShowView(2036);
                }
            }
        }
        else if (index == subCount + 1)
        {
            // Creates or reuses AdventureInfo and builds it for this city, with bTimeDungeons and
            // false as the last argument (OnBtnRank passes true). The rank button appears only
            // when the list has more than one entry.
            mViewState = VIEWState.Adventure;
            if (m_AdventureInfo == null)
            {
                m_AdventureInfo = new AdventureInfo();
            }
            m_AdventureInfo.CreateAdventrue(curDungeons.cityid, this.gameObject, bTimeDungeons, false);
            uiCtrl.Title_Cur2Sub();
            if (m_AdventureInfo.GetList().Count > 1)
            {
                uiCtrl.showRankButton(true);
            }
            else
            {
                uiCtrl.showRankButton(false);
            }
            uiCtrl.freshCurrentTitleWithHidde();
            uiCtrl.freshCurrentSubTitleRank();
            EaseEffect(m_AdventureInfo.GetScrollList().transform.parent.gameObject, mSubDgListView.gameObject);
        }
    }

    /// <summary>
    /// Power prompt with caller-supplied text. It uses tag 7, so OK leads to adding power exactly
    /// as in the floor-list check.
    /// </summary>
    public void AddPower(string str)
    {
        TALVENOAlertView view = TALVENOAlertView.CreateAlertView(7, TALVENO.YEStrings(new object[] { str, 1058, 1059 }));
        view.myAlertViewBehaviour += AlertViewWithBehaviour;
        view.showView();
    }

    /// <summary>
    /// Prompt whose OK, through tag 26, opens the stone shop.
    /// </summary>
    public void GotoShop(string content)
    {
        string[] strCell = new string[] { content, StringsController.GetString(22), StringsController.GetString(1059) };
        TALVENOAlertView view = TALVENOAlertView.CreateAlertView(26, strCell);
        view.myAlertViewBehaviour += AlertViewWithBehaviour;
        view.showView();
    }

    /// <summary>
    /// Response to the challenge-team request. It unregisters first so that it runs once. It opens
    /// the view only while the player is still on the floor list; during the wait mViewState is
    /// still SubDungeons_State, because the tap branch changes it only when the team was found
    /// locally.
    /// </summary>
    private void ShowUserRaidersView(object obj)
    {
        TALVENONetController.netCtrlInstance.DeleteRespondEventMethod(ShowUserRaidersView);
        Conntecting.HiddenView();
        GetFinishedSubDunTeamResponse resp = obj as GetFinishedSubDunTeamResponse;
        if (resp != null)
        {
            if (resp.status == Response.ERROR)
            {
                UIPrompt.ShowErrorPrompt(resp.errorCode, null);
                return;
            }

            int finalId = GetFinalSubDungeonsID();
            if (mUserRaiders != null && finalId > 0 && mViewState == VIEWState.SubDungeons_State)
            {
                ChallengeTeam team = null;
                if (ChallengeTeamController.getInstance().getChallengeTeam(finalId, ref team))
                {
                    mViewState = VIEWState.UserRaiders;
                    if (mUserRaiders.SetVisible(true, finalId, team))
                    {
                        uiCtrl.Title_Cur2Sub();
                        uiCtrl.showRankButton(false);
                        uiCtrl.freshCurrentTitleWithHidde();
                        StartCoroutine(DelayShowUserRaiders());
                    }
                }
            }
        }
    }

    /// <summary>
    /// Waits 0.1 s before sliding user raiders in over the floor list, or, without a floor list,
    /// bringing it in alone.
    /// </summary>
    private IEnumerator DelayShowUserRaiders()
    {
        yield return new WaitForSeconds(0.1f);
        EaseEffect(mUserRaiders.gameObject,
                   mSubDgListView != null ? mSubDgListView.gameObject : null);
    }

    /// <summary>
    /// Returns the last element of the dungeon's lastfloorid, or -1 when there is no dungeon or the
    /// array is null or empty. For example {3001, 3005} gives 3005. Callers only act on ids above
    /// 0.
    /// </summary>
    private int GetFinalSubDungeonsID()
    {
        if (curDungeons != null)
        {
            int[] lastFloorIds = curDungeons.lastfloorid;
            if (lastFloorIds != null && lastFloorIds.Length > 0)
            {
                return lastFloorIds[lastFloorIds.Length - 1];
            }
        }
        return -1;
    }

    /// <summary>
    /// Tap on a helper. A helper without an assist pet gets an alert and nothing else happens.
    /// Otherwise the helper's pet is stored, the confirmation view is filled and slid in, and the
    /// helper and floor are recorded in TALVENODataManager, where willCompleteDungeons and
    /// ResponseEnterDungeons read them later.
    /// </summary>
    private void OnClickChoseHelperWithPlayer(Player aPlayer)
    {
        // HS_Helper1 advances to HS_HelperConfirm, the step in which FightConfirmOK and
        // willCompleteDungeons use the first scripted battle.
        if (TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_Helper1)
        {
            TALVENOHelpManager.self.helpIndex = TALVENO_HELP_STATE.HS_HelperConfirm;
        }

        AssisPet assisPet = aPlayer.assisPet;
        if (assisPet == null)
        {
            TALVENOAlertView view = TALVENOAlertView.CreateAlertView(100, TALVENO.YEStrings(new object[] { 1106, 1050 }));
            view.myAlertViewBehaviour += AlertViewWithBehaviour;
            view.showView();
            return;
        }

        TALVENODataManager.getInstance().mHelperPet = pdCtrl.getPetObject(assisPet);
        if (cs_fightConfirm == null)
        {
            cs_fightConfirm = TALVENOFightConfirmation.CreateFightConfirmation();
            cs_fightConfirm.transform.parent = this.gameObject.transform;
            cs_fightConfirm.transform.localPosition = v3_OutLocalPos;
        }
        cs_fightConfirm.freshView(curSubDungeons, aPlayer, assisPet, curDungeonsUI);
        EaseEffect(cs_fightConfirm.gameObject, mHelperListView.gameObject);

        mViewState = VIEWState.FightConfirm_State;
        uiCtrl.freshCurrentTitleWithHidde();
        uiCtrl.Title_Cur2Sub();
        // The bottom bar stays hidden while the confirmation is up. OnBack's FightConfirm_State
        // branch turns it on again.
        uiCtrl.SetBottomActive(false);

        TALVENODataManager.getInstance().curFriendHelper = aPlayer;
        TALVENODataManager.getInstance().mSubDungonesID = curSubDungeons.floorid;
        TALVENODataManager.getInstance().mSubDungones = curSubDungeons;
    }

    /// <summary>
    /// Long press on a helper shows its pet's details. This is disabled during the tutorial and for
    /// helpers without a pet. The top bar, background and bottom bar are hidden here, and OnBack's
    /// LookPetInfo branch restores them.
    /// </summary>
    private void OnHoldChoseHelperWihtPlayer(Player aPlayer)
    {
        if (TALVENOHelpManager.self.needShowHelp())
        {
            return;
        }

        AssisPet assisPet = aPlayer.assisPet;
        if (assisPet == null)
        {
            return;
        }
        curHelperPet = onApplicationLaunched.petController.getPetObject(assisPet);
        ShowOne.soInstance.GenerateEnemy(assisPet.petNum);
        mViewState = VIEWState.LookPetInfo;

        if (mPetInfoView == null)
        {
            mPetInfoView = TALVENOPetInformation.CreatePetInfo();
            mPetInfoView.transform.parent = this.transform;
            mPetInfoView.transform.localPosition = v3_OutLocalPos;
        }
        mPetInfoView.updateInfoWithPet(curHelperPet);
        mPetInfoView.ShowPetInfo(curHelperPet.getGs());
        EaseEffect(mPetInfoView.gameObject, mHelperListView.gameObject);

        uiCtrl.SetTopInfoActive(false);
        uiCtrl.SetBackgroundActive(false, 0.3f);
        uiCtrl.SetBottomActive(false);
        uiCtrl.showRankButton(false);
        uiCtrl.bCanClickButtons = true;
        uiCtrl.Title_Cur2None();
        uiCtrl.freshCurrentTitleWithHidde();
    }

    /// <summary>
    /// Stores the pet that showGetNewPetAtFightWin will display.
    /// </summary>
    public void setShowNetPet(Pet apet)
    {
        curShowPet = apet;
    }

    #endregion

    #region- FightWin 使用状态机 处理 战斗 逻辑

    /// <summary>
    /// Places the pet info view directly over the win screen, without a tween, for the pet set
    /// through setShowNetPet. Back from PetInformation returns to FightWin_State and lets the win
    /// screen handle its own back.
    /// </summary>
    public void showGetNewPetAtFightWin()
    {
        if (mPetInfoView == null)
        {
            mPetInfoView = TALVENOPetInformation.CreatePetInfo();
            mPetInfoView.transform.parent = this.transform;
        }

        mViewState = VIEWState.PetInformation;
        mPetInfoView.transform.localPosition = v3_InLocalPos;
        mPetInfoView.updateInfoWithPet(curShowPet);
        mPetInfoView.ShowPetInfo(curShowPet.getGs());
    }
    #endregion

    #region - Fight 战斗相关
    /// <summary>
    /// Confirms the fight. ResponseEnterDungeons is registered first. In the three scripted
    /// tutorial steps it is then called directly with the result of UserGuide.HeroTrial(1, 2 or 3),
    /// and it unregisters itself on entry. Otherwise a real enter request is sent with flag 1 for
    /// time dungeons and 0 for common, TJP and YXP, and the overlay is shown while waiting.
    /// </summary>
    public void FightConfirmOK()
    {
        netCtrl.RegisterRespondMethod(ResponseEnterDungeons);
       
        if (TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_HelperConfirm)
        {
            TUTORIAL_TEST_POINT = true;
            // The start of each tutorial part is reported to both analytics hooks before the
            // overlay is removed.
            GooglePlusAccountManager.doSendPangeaEvent(GooglePlusAccountManager.PANGEA_EVENTS.DT_TUTORIAL_PART1_START, null, null);
			
			com.adjust.sdk.AdjustEvent adjstPart1Start = new AdjustEvent("gk85jn");
			Adjust.trackEvent(adjstPart1Start);
			
			
            BanHelpTool.Instance.Destroy();

            ResponseEnterDungeons(UserGuide.getInstance().HeroTrial(1));
        }
        else if (TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_Part1Main2)
        {
            GooglePlusAccountManager.doSendPangeaEvent(GooglePlusAccountManager.PANGEA_EVENTS.DT_TUTORIAL_PART2_START, null, null);         
			
			com.adjust.sdk.AdjustEvent adjstPart2Start = new AdjustEvent("que030");
			Adjust.trackEvent(adjstPart2Start);
			
			
            BanHelpTool.Instance.Destroy();

            ResponseEnterDungeons(UserGuide.getInstance().HeroTrial(2));
        }
        else if (TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_TryDungeons)
        {
            GooglePlusAccountManager.doSendPangeaEvent(GooglePlusAccountManager.PANGEA_EVENTS.DT_TUTORIAL_PART3_START, null, null);
			
			com.adjust.sdk.AdjustEvent adjstPart3Start = new AdjustEvent("9jzs1y");
			Adjust.trackEvent(adjstPart3Start);			
			
			            
            BanHelpTool.Instance.Destroy();
            ResponseEnterDungeons(UserGuide.getInstance().HeroTrial(3));
        }
        else
        {
            if (uiCtrl.AdventureType == 1)
            {
                netCtrl.RequestEnterDungones(curSubDungeons, 1);
            }
            else if (uiCtrl.AdventureType == 0)
            {
                netCtrl.RequestEnterDungones(curSubDungeons, 0);
            }
            else if (uiCtrl.AdventureType == 2)
            {
                netCtrl.RequestEnterDungones(curSubDungeons, 0);
            }
            else if (uiCtrl.AdventureType == 3)
            {
                netCtrl.RequestEnterDungones(curSubDungeons, 0);
            }
            Conntecting.ShowView(2036);
        }
    }
    #endregion

   

    #region - MainView 主页面Button 一些配置

    /// <summary>
    /// Variant of OnBtnMainView for buttons 6, 4 and 8. Unlike OnBtnMainView, cases 6 and 8 do not
    /// mark the main view as hidden, and case 8 lands on the mission list view rather than the
    /// mission menu, which is only created and parked. Index 11 and any other index do nothing. It
    /// always returns true.
    /// </summary>
    public bool OnBtnMainViewWithOutEffect(int index)
    {
        switch (index)
        {
            case 6:
                createTimeDungeonsUI();
                mTDgListView.transform.localPosition = v3_OutLocalPos;

                EaseEffect(mTDgListView.gameObject, this.csMainView.gameObject);
                {
                    mViewState = VIEWState.TimeDungeons_State;
                    this.uiCtrl.AdventureType = 1;
                    uiCtrl.Title_Cur2Sub();
                    uiCtrl.freshCurrentTitleWithHidde();
                    uiCtrl.showAdventure(false);

                    uiCtrl.showRankButton(false);
                }
                break;
            case 4:
                createDungeonsUI();
                this.mDgListView.transform.localPosition = v3_OutLocalPos;
                EaseEffect(mDgListView.gameObject, this.csMainView.gameObject);

                csMainView.didHiddenView();

                mViewState = VIEWState.Dungeons_State;
                this.uiCtrl.AdventureType = 0;
                uiCtrl.Title_Cur2Sub();
                uiCtrl.haveNewAdventure(false);
                uiCtrl.showRankButton(false);
                uiCtrl.showAdventure(TALVENOConst.BShowTJP);
                uiCtrl.freshCurrentTitleWithHidde();
                break;
            case 8:
                // The mission menu is created and parked so that OnBack from MissionView has a
                // screen to return to.
                if (this.m_Mission == null)
                {
                    m_Mission = Mission.Create(gameObject);
                    m_Mission.myOnClickIndex += this.OnClickIndex;
                }
                this.m_Mission.GetObj().transform.localPosition = this.v3_OutLocalPos;

                if (mMissionView == null)
                {
                    mMissionView = TALVENOMissionView.CreateMissionView();
                    mMissionView.transform.parent = this.transform;
                }
                mViewState = VIEWState.MissionView;
                mMissionView.freshUIWithData();
                mMissionView.transform.localPosition = v3_OutLocalPos;
                EaseEffect(mMissionView.gameObject, this.csMainView.gameObject);
                uiCtrl.SetBackgroundActive(true, 0.3f);
                uiCtrl.Title_Cur2Sub();
                uiCtrl.freshCurrentTitleWithHidde();

                break;
            case 11:
                break;
        }
        return true;
    }

    /// <summary>
    /// Dispatcher for the main-view buttons, also used by bulletin jumps (BulletinJumpWith) and
    /// ViewJumpToNotice (index 14). Most cases lazily create a screen, slide it in over the main
    /// view, mark the main view hidden, set mViewState and refresh the title bar. Cases 2, 12, 15
    /// and sometimes 14 fetch data first and open their screen from the response handler. Unknown
    /// indexes do nothing.
    /// </summary>
    public void OnBtnMainView(int index)
    {
        switch (index)
        {
            case 300:
                // The flag is set even when no bundle view opens, so the later limited-time closes
                // skip the monthly check from then on.
                limited_sale_clicked = true;
                Debug.Log("MIRA limited time sale clicked");
                // The bundle opens only once per TALVENOLimitedTimeEventView.shown and only if a
                // bundle was loaded earlier by ResponseLimitedTime.
                if (!TALVENOLimitedTimeEventView.shown
                        && onApplicationLaunched.shopController.mLimitedTimeBundle != null)
                {
                    TALVENOLimitedTimeEventView limitedView = TALVENOLimitedTimeEventView.CreateLimitedTimeEventView();
                    limitedView.alertTag = 999;
                    limitedView.myAlertViewBehaviour += AlertViewWithBehaviourEnd;
                    limitedView.showView();
                    limitedView.FreshUIWithData(onApplicationLaunched.shopController.mLimitedTimeBundle);
                }
                break;
            // New-level rewards. Top and bottom bars are hidden here, and OnBack's NEW_LV_Reward
            // branch shows both again.
            case 20:
                if (mLRUIManager == null)
                {
                    mLRUIManager = NewLevelRewardUIManager.createNewRewardUI();
                    mLRUIManager.transform.parent = base.transform;
                    mLRUIManager.transform.localPosition = v3_OutLocalPos;
                }
                EaseEffect(mLRUIManager.gameObject, csMainView.gameObject);
                csMainView.didHiddenView();
                mViewState = VIEWState.NEW_LV_Reward;
                uiCtrl.Title_Position(1);

                uiCtrl.Title_Cur2Sub();
                uiCtrl.freshCurrentTitleWithHidde();
                uiCtrl.showAdventure(false);
                uiCtrl.showRankButton(false);

                uiCtrl.SetTopInfoActive(false);
                uiCtrl.SetBottomActive(false);
                break;
            // Leaves for the team view. petInfo in lst_DontDelete keeps the shown pet model when
            // this part's hide cleanup runs.
            case 5:

                player = onApplicationLaunched.playerController;
                UnityEngine.Debug.LogError(" init3    " + player.ur_stone);
                this.lst_DontDelete.Add(IDObject.petInfo);
                uiCtrl.ViewToTeam();
                break;
            // Time dungeon list. AdventureType 1 tells OnClickDungeons1Index and OnBack which list
            // to use.
            case 6:
                createTimeDungeonsUI();
                this.mTDgListView.transform.localPosition = v3_OutLocalPos;

                EaseEffect(mTDgListView.gameObject, this.csMainView.gameObject);
                {
                    csMainView.didHiddenView();

                    mViewState = VIEWState.TimeDungeons_State;
                    this.uiCtrl.AdventureType = 1;
                    uiCtrl.Title_Cur2Sub();
                    uiCtrl.freshCurrentTitleWithHidde();
                    uiCtrl.showAdventure(false);

                    uiCtrl.showRankButton(false);
                }
                break;

            // Common dungeon list, AdventureType 0. The adventure button is shown according to
            // TALVENOConst.BShowTJP, so OnBtnAdventure can cycle on to TJP.
            case 4:
                createDungeonsUI();
                this.mDgListView.transform.localPosition = v3_OutLocalPos;
                EaseEffect(mDgListView.gameObject, this.csMainView.gameObject);

                csMainView.didHiddenView();

                mViewState = VIEWState.Dungeons_State;
                this.uiCtrl.AdventureType = 0;
                uiCtrl.Title_Cur2Sub();
                uiCtrl.haveNewAdventure(false);
                uiCtrl.showRankButton(false);
                uiCtrl.showAdventure(TALVENOConst.BShowTJP);
                uiCtrl.freshCurrentTitleWithHidde();
                if (TALVENOHelpManager.self.needShowHelp2())
                {
                    BanHelpTool.Instance.Destroy();
                }
                break;

            // The reward view is created once with tag 3 and parked before every slide-in.
            case 0:
                if (mRewardView == null)
                {
                    mRewardView = RewardView.CreateRewardView();
                    mRewardView.transform.parent = this.transform;
                    mRewardView.myAlertViewBehaviour += AlertViewWithBehaviour;
                    mRewardView.alertTag = 3;
                }
                mRewardView.transform.localPosition = v3_OutLocalPos;

                mViewState = VIEWState.RewardView_State;
                EaseEffect(mRewardView.gameObject, this.csMainView.gameObject);

                csMainView.didHiddenView();
                uiCtrl.Title_Cur2Sub();
                uiCtrl.freshCurrentTitleWithHidde();
                break;

            // PVP needs an extended team and level 20 or above. The response handler is removed
            // before it is added again, the pattern used here for requests that can be repeated,
            // and ShowPVPView opens the screen. Below level 20, the '#' in string 16791 is
            // replaced with 20, the same value the check uses.
            case 2:
                if (pdCtrl.hasBeenExtendedTeam)
                {
                    if (pCtrl.ur_level >= 20)
                    {
                        Conntecting.ShowView(2036);
                        PVPDataManager.Init();
                        netCtrl.DeleteRespondEventMethod(ShowPVPView);
                        netCtrl.RegisterRespondMethod(ShowPVPView);
                        netCtrl.RequestPVPBaseInfo();
                    }
                    else
                    {
                        string content = StringsController.GetString(16791);
                        content = content.Replace("#", 20.ToString());
                        UIPrompt.ShowErrorPrompt(content, null);
                    }
                }
                else
                {
                    TALVENOPart2Controller.part2Ctrl.popUpExtendTeamWindow();
                }
                break;
            // The daily slot is hidden here, and OnBack's PetIllustrations branch shows it again.
            // Selecting a pet in the catalog calls registerShowPetInfo, which is attached once
            // when the view is created.
            case 7://展示中心

                if(dailySlot)
                {
                    dailySlot.SetActive(false);
                }

                if (petIllustrations == null)
                {
                    petIllustrations = TALVENOPetIllustrations.CreataPetIllustrationsView();
                    petIllustrations.transform.parent = this.transform;
                    petIllustrations.mySelectPetWithPetData +=
                        registerShowPetInfo;
                }
                mViewState = VIEWState.PetIllustrations;

                petIllustrations.reloadPetIllustrations();
                petIllustrations.transform.localPosition = v3_OutLocalPos;
                EaseEffect(petIllustrations.gameObject, csMainView.gameObject);
                csMainView.didHiddenView();

                uiCtrl.SetBackgroundActive(true, 0.3f);
                uiCtrl.Title_Cur2Sub();
                uiCtrl.freshCurrentTitleWithHidde();

                AdjustEvent adjustEvent11 = new AdjustEvent("x84k93");
                Adjust.trackEvent(adjustEvent11);

                break;
            // Mission menu. Its choices come back through OnClickIndex, which is attached once
            // when the menu is created.
            case 8: //任务

                if (m_Mission == null)
                {
                    m_Mission = Mission.Create(gameObject);
                    m_Mission.myOnClickIndex += this.OnClickIndex;
                }
                mViewState = VIEWState.MissionInfo;
                EaseEffect(m_Mission.GetObj(), csMainView.gameObject);

                csMainView.didHiddenView();
                uiCtrl.SetBackgroundActive(true, 0.3f);
                uiCtrl.Title_Cur2Sub();
                uiCtrl.freshCurrentTitleWithHidde();

                AdjustEvent adjustEvent12 = new AdjustEvent("ujfa1g");
                Adjust.trackEvent(adjustEvent12);


                break;

            // Guide view. Title position 1 and a hidden top bar are used here; OnBack and
            // uiResetPart restore position 0 and the top bar.
            case 9: //raiders

                if (mGRView == null)
                {
                    mGRView = TALVENOGameRaidersView.CreateGRView();
                    mGRView.transform.parent = this.transform;
                    mGRView.transform.localPosition = v3_OutLocalPos;
                }

                EaseEffect(mGRView.gameObject, csMainView.gameObject);
                csMainView.didHiddenView();

                mViewState = VIEWState.RaidersView;

                uiCtrl.Title_Position(1);
                uiCtrl.Title_Cur2Sub();
                uiCtrl.freshCurrentTitleWithHidde();

                uiCtrl.SetTopInfoActive(false);
                break;
            // ExcessManagerActive makes the screen visible 0.35 s later, but only if the player is
            // still in the Excess state by then.
            case 10://revise

                if (mExcessManager == null)
                {
                    mExcessManager = ExcessManager.CreateExcessManager();
                    mExcessManager.transform.parent = this.transform;
                    mExcessManager.transform.localPosition = v3_OutLocalPos;
                }
                EaseEffect(mExcessManager.gameObject, csMainView.gameObject);
                StartCoroutine(ExcessManagerActive());

                csMainView.didHiddenView();

                mViewState = VIEWState.Excess;

                uiCtrl.Title_Position(1);
                uiCtrl.Title_Cur2Sub();
                uiCtrl.freshCurrentTitleWithHidde();

                uiCtrl.SetTopInfoActive(false);
                break;
            // Recruit screen. The rank button on the title shows the recruit system's own label
            // through getRankTitle.
            case 11: //recurit
                if (mRecruitSystem == null)
                {
                    mRecruitSystem = RecruitSystem.CreateRecruitSystem();
                    mRecruitSystem.transform.parent = this.transform;
                    mRecruitSystem.transform.localPosition = v3_OutLocalPos;
                }
                EaseEffect(mRecruitSystem.gameObject, csMainView.gameObject);
                mRecruitSystem.SetVisible(true);

                csMainView.didHiddenView();

                mViewState = VIEWState.Recruit;

                uiCtrl.Title_Position(1);

                uiCtrl.SetBackgroundActive(true, 0.3f);

                uiCtrl.showRankButton(true);
                uiCtrl.Title_Cur2Sub();

                uiCtrl.freshCurrentTitleWithHidde();
                uiCtrl.freshCurrentSubTitleRank();
                uiCtrl.SetTopInfoActive(false);
                break;

            // Day missions open only from the response, in ShowDayMission.
            case 15:
                netCtrl.DeleteRespondEventMethod(ShowDayMission);
                netCtrl.RegisterRespondMethod(ShowDayMission);
                netCtrl.RequestDayMissionState();
                break;
            // Ranking opens from the ShowRank callback that is passed to
            // RankDataManager.RequestRankList.
            case 12:

                if (dailySlot)
                {
                dailySlot.SetActive(false);
                }

                UnityEngine.Debug.LogError("ranking pressed");
                RankDataManager.RequestRankList(ShowRank);
                com.adjust.sdk.AdjustEvent rankingEvent = new AdjustEvent("4qsox0");
                Adjust.trackEvent(rankingEvent);
                break;
            // Side menu toggle. With the arrow's stored y at 0 the menu moves to x 3.759265,
            // otherwise back to 7.947034. SetArrows flips the arrow after 0.1 s, the same delay
            // the menu move waits.
            case 13:
                {
                    Quaternion temp_Qu = csMainView.arrows.transform.localRotation;
                    if (temp_Qu.y == 0f)
                    {
                        ObjectEaseDelay(csMainView.Menu_item,
                                        new Vector3(3.759265f, 0.9509391f, -0.8009109f),
                                        0.1f);
                        StartCoroutine(SetArrows());
                    }
                    else
                    {
                        ObjectEaseDelay(csMainView.Menu_item,
                                        new Vector3(7.947034f, 0.9509391f, -0.8009109f),
                                        0.1f);
                        StartCoroutine(SetArrows());
                    }
                }
                break;
            // Uses the cached BulletinData when it exists. Otherwise it fetches the data and opens
            // the bulletin from ShowBulletinInfo.
            case 14:

                UnityEngine.Debug.LogError("show notice:");

                if (BulletinData.Instance.data == null)
                {
                    Conntecting.ShowView(2036);
                    netCtrl.DeleteRespondEventMethod(ShowBulletinInfo);
                    netCtrl.RegisterRespondMethod(ShowBulletinInfo);
                    netCtrl.RequestBulletinInfo();
                }
                else
                {   
                    ShowBulletin();
                }

                break;
            // Opens the Excess screen directly in Wish mode. Unlike case 10, it does not wait on
            // ExcessManagerActive.
            case 16:
                if (mExcessManager == null)
                {
                    mExcessManager = ExcessManager.CreateExcessManager();
                    mExcessManager.transform.parent = this.transform;
                    mExcessManager.transform.localPosition = v3_OutLocalPos;
                }
                EaseEffect(mExcessManager.gameObject, csMainView.gameObject);

                uiCtrl.Title_Position(1);

                uiCtrl.Title_Cur2Sub();
                uiCtrl.freshCurrentTitleWithHidde();
                mExcessManager.ShowExcessView(EExcessType.Wish);

                csMainView.didHiddenView();

                mViewState = VIEWState.Excess;


                uiCtrl.SetTopInfoActive(false);
                break;
            // Sets a flag on part 3 and then switches to the part with index 2.
            case 100:

                TALVENOPart3Controller.part3Instance.bFirstTehui = true;
                SQYUIController.uiCtrlInstance.OnBtnPartWithIndex(2);
                break;
            // KK friend list. Its accept-gift screen is opened through KKFriendList2Accept.
            case 17:
                if (mKKFriendListView == null)
                {
                    mKKFriendListView = KKFriendListView.CreateKKFriendListView();
                    mKKFriendListView.transform.parent = this.transform;
                    mKKFriendListView.transform.localPosition = v3_OutLocalPos;
                }
                mViewState = VIEWState.KAKAO;
                EaseEffect(mKKFriendListView.gameObject, csMainView.gameObject);

                uiCtrl.Title_Position(1);
                uiCtrl.SetBackgroundActive(true, 0.3f);

                uiCtrl.Title_Cur2Sub();
                uiCtrl.freshCurrentTitleWithHidde();
                uiCtrl.freshCurrentSubTitleRank();
                uiCtrl.SetTopInfoActive(false);
                break;
        }
    }

    /// <summary>
    /// Called from the friend list to show the accept-gift screen on top of it. OnBack from
    /// KAKAO_Accept returns to the friend list.
    /// </summary>
    public void KKFriendList2Accept()
    {
        if (mKKAcceptGiftView == null)
        {
            mKKAcceptGiftView = KKAcceptPresentView.CreateKKAcceptPressentView();
            mKKAcceptGiftView.transform.parent = this.transform;
            mKKAcceptGiftView.transform.localPosition = v3_OutLocalPos;
        }
        mKKAcceptGiftView.FreshUIWithData();
        mViewState = VIEWState.KAKAO_Accept;
        EaseEffect(mKKAcceptGiftView.gameObject, mKKFriendListView.gameObject);
        uiCtrl.Title_Cur2Sub();
        uiCtrl.freshCurrentTitleWithHidde();
    }

    /// <summary>
    /// After 0.1 s, flips the stored y component of the arrow's local rotation between 0 and 180.
    /// The `== 0f` test here and in case 13 is what tells the menu's two positions apart.
    /// </summary>
    private IEnumerator SetArrows()
    {
        yield return new WaitForSeconds(0.1f);
        Quaternion temp_Qu = csMainView.arrows.transform.localRotation;
        if (temp_Qu.y == 0f)
        {
            temp_Qu.y = 180;
        }
        else
        {
            temp_Qu.y = 0;
        }
        csMainView.arrows.transform.localRotation = temp_Qu;
    }

    /// <summary>
    /// Waits 0.35 s, then turns the Excess screen on only if it still exists and is still the top
    /// screen, so a quick back does not reveal it.
    /// </summary>
    private IEnumerator ExcessManagerActive()
    {
        yield return new WaitForSeconds(0.35f);
        if (mViewState == VIEWState.Excess && mExcessManager != null)
        {
            mExcessManager.SetVisible(true);
        }
    }

    //受到查看每日任务状态消息
    private void ShowDayMission(object obj)
    {
        // Response to the day mission request. It unregisters first. On success it converts the
        // data and slides the day mission screen in; on error it shows a prompt and leaves the
        // main view in place. A response of any other type is ignored, and in that case the
        // overlay is left as it is.
        netCtrl.DeleteRespondEventMethod(ShowDayMission);
        DayMissionStateResponse resp = obj as DayMissionStateResponse;
        if (resp != null)
        {
            if (resp.status == Response.ERROR)
            {
                UIPrompt.ShowErrorPrompt(resp.errorCode, null);
            }
            else
            {
                if (mDayMissionManager == null)
                {
                    mDayMissionManager = DayMissionManager.CreateDayMission();
                    mDayMissionManager.transform.parent = this.transform;
                    mDayMissionManager.transform.localPosition = v3_OutLocalPos;
                }

                DayMissionDataManager.TransformData(resp.data);
                mDayMissionManager.SetVisible(true);

                EaseEffect(mDayMissionManager.gameObject, csMainView.gameObject);
                csMainView.didHiddenView();
                mViewState = VIEWState.DayMission;


                uiCtrl.Title_Position(0);

                uiCtrl.SetBackgroundActive(true, 0.3f);
                uiCtrl.Title_Cur2Sub();
                uiCtrl.freshCurrentTitleWithHidde();
            }
        }
    }




    /// <summary>
    /// Callback from RankDataManager.RequestRankList. It creates the ranking screen once and slides
    /// it over the main view.
    /// </summary>
    private void ShowRank()
    {
        if (mRankManager == null)
        {
            mRankManager = RankManager.CreateRankManager();
            mRankManager.transform.parent = this.transform;
            mRankManager.transform.localPosition = v3_OutLocalPos;
        }

        mRankManager.SetVisible(true);
        EaseEffect(mRankManager.gameObject, csMainView.gameObject);
        csMainView.didHiddenView();

        mViewState = VIEWState.Ranking;

        uiCtrl.Title_Position(1);


        uiCtrl.SetBackgroundActive(true, 0.3f);

        uiCtrl.Title_Cur2Sub();
        uiCtrl.freshCurrentTitleWithHidde();
        uiCtrl.SetTopInfoActive(false);
    }

    /// <summary>
    /// Response to RequestPVPBaseInfo. It unregisters first. The overlay is hidden only when the
    /// response is a PvpBaseInfoResponse, and on success the PVP screen opens.
    /// </summary>
    private void ShowPVPView(object obj)
    {
        netCtrl.DeleteRespondEventMethod(ShowPVPView);
        PvpBaseInfoResponse resp = obj as PvpBaseInfoResponse;
        if (resp != null)
        {
            Conntecting.HiddenView();
            if (resp.status == Response.ERROR)
            {
                UIPrompt.ShowErrorPrompt(resp.errorCode, null);
            }
            else
            {
                ShowPVPView();
            }
        }
    }

    /// <summary>
    /// Opens PVP over the main view. If BulletinJumpToPVP stored a sub-screen in pvpJump, it is
    /// opened through OnPrimaryClicked and the value is reset; only positive values are forwarded.
    /// </summary>
    private void ShowPVPView()
    {
        if (mPVPSystem == null)
        {
            mPVPSystem = PVPSystem.CreatePVPSystem();
            mPVPSystem.transform.parent = this.transform;
            mPVPSystem.transform.localPosition = v3_OutLocalPos;
        }

        mPVPSystem.SetVisible(true);
        EaseEffect(mPVPSystem.gameObject, csMainView.gameObject);
        csMainView.didHiddenView();
        mViewState = VIEWState.PVPMain_State;


        uiCtrl.Title_Position(1);
        uiCtrl.freshCurrentTitleWithHidde();

        uiCtrl.SetTopInfoActive(false);

        if (pvpJump > 0)
        {
            mPVPSystem.OnPrimaryClicked(pvpJump);
            pvpJump = -1;
           
        }
    }

    /// <summary>
    /// Response to a settlement request from requestPvpCalc. On error the main view is placed back
    /// at the origin and didShowView is passed as the prompt's callback. On success the result
    /// screen opens through ShowCalc.
    /// </summary>
    private void ShowPVPCalc(object obj)
    {
        netCtrl.DeleteRespondEventMethod(ShowPVPCalc);
        PvpCalcInfoResponse resp = obj as PvpCalcInfoResponse;
        if (resp != null)
        {
            Conntecting.HiddenView();
            if (resp.status == Response.ERROR)
            {
                csMainView.transform.localPosition = v3_InLocalPos;
                UIPrompt.ShowErrorPrompt(resp.errorCode,
                                         csMainView.didShowView);
            }
            else
            {
                ShowCalc();
            }
        }
    }

    /// <summary>
    /// Opens the PVP result screen over the main view. requestPvpCalc also calls it directly in PVP
    /// help mode, without a server response.
    /// </summary>
    public void ShowCalc()
    {
        if (mPVPSystem == null)
        {
            mPVPSystem = PVPSystem.CreatePVPSystem();
            mPVPSystem.transform.parent = this.transform;
            mPVPSystem.transform.localPosition = v3_OutLocalPos;
        }
        mPVPSystem.ShowCalc();

        EaseEffect(mPVPSystem.gameObject, csMainView.gameObject);
        csMainView.didHiddenView();
        mViewState = VIEWState.PVPMain_State;


        uiCtrl.Title_Position(1);

        uiCtrl.SetTopInfoActive(false);
    }

    /// <summary>
    /// Response to the bulletin request. It unregisters and hides the overlay, then opens the
    /// bulletin only on success.
    /// </summary>
    private void ShowBulletinInfo(object obj)
    {
        netCtrl.DeleteRespondEventMethod(ShowBulletinInfo);
        Conntecting.HiddenView();
        BulletinInfoResponse resp = obj as BulletinInfoResponse;
        if (resp != null)
        {
            if (resp.status == Response.ERROR)
            {
                UIPrompt.ShowErrorPrompt(resp.errorCode, null);
            }
            else
            {
                ShowBulletin();
            }
        }
    }

    /// <summary>
    /// Loads the bulletin prefab once from its pack path, parks it, and shows the cached
    /// BulletinData in it before sliding it in.
    /// </summary>
    private void ShowBulletin()
    {
        UnityEngine.Debug.LogError("show bulletin");
        if (mBulletinJump == null)
        {
            mBulletinJump = GalbelixLoadPrefab.GetPrefabClass<BulletinJump>("Pack/fhjPrefabs/");
            mBulletinJump.transform.parent = this.transform;
            mBulletinJump.transform.localPosition = v3_OutLocalPos;
        }
        mBulletinJump.ShowView(BulletinData.Instance.data);
        EaseEffect(mBulletinJump.gameObject, csMainView.gameObject);
        csMainView.didHiddenView();
        mViewState = VIEWState.NOTICE;

        uiCtrl.SetBackgroundActive(true, 0.3f);
        uiCtrl.Title_Cur2Sub();
        uiCtrl.freshCurrentTitleWithHidde();
    }

    /// <summary>
    /// Called from the bulletin. It closes the bulletin through OnBack (the NOTICE branch), then
    /// runs the same main-button action for a non-negative index. It returns false when no bulletin
    /// screen exists or the index is negative.
    /// </summary>
    public bool BulletinJumpWith(int index)
    {
        UnityEngine.Debug.LogError("bulletinjumpwith");
        if (mBulletinJump != null)
        {
            OnBack();
            if (index >= 0)
            {
                OnBtnMainView(index);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Jumps to PVP (button 2) and stores the sub-screen. Button 2 opens PVP only when the server
    /// response arrives, so pvpJump is set by the time ShowPVPView reads it.
    /// </summary>
    public void BulletinJumpToPVP(EPVPViewState state)
    {
        if (BulletinJumpWith(2))
        {
            pvpJump = (int)state;
        }
    }

    /// <summary>
    /// Choice in the mission menu: 0 opens the mission list; 1 opens the first unfinished main task
    /// of today.
    /// </summary>
    private void OnClickIndex(int index)
    {
        switch (index)
        {
            case 0://story
                if (mMissionView == null)
                {
                    mMissionView = TALVENOMissionView.CreateMissionView();
                    mMissionView.transform.parent = this.transform;
                }
                mViewState = VIEWState.MissionView;

                mMissionView.freshUIWithData();
                EaseEffect(mMissionView.gameObject, this.m_Mission.GetObj());

                uiCtrl.SetBackgroundActive(true, 0.3f);
                uiCtrl.Title_Cur2Sub();
                uiCtrl.freshCurrentTitleWithHidde();
                break;
            case 1://battle

                // Opens the first task with totalProgress under 100 in the dictionary's
                // enumeration order, and findUncompleted keeps later tasks from replacing it. With
                // no unfinished task, or an empty list, the same alert (string 2062, tag 1) is
                // shown, and onBtnOk closes it.
                if (onApplicationLaunched.mainTaskController.todayMainTaskList.Count != 0)
                {
                    bool findUncompleted = false;
                    foreach (var kvp in onApplicationLaunched.mainTaskController.todayMainTaskList)
                    {
                        MainTaskUI task = kvp.Value;
                        if (task.totalProgress < 100 && !findUncompleted)
                        {
                            if (m_SecretMission == null)
                            {
                                m_SecretMission = SecretMission.Create(task);
                                m_SecretMission.transform.parent = this.transform;
                            }
                            else
                            {
                                m_SecretMission.RefreshData(task);
                            }
                            mViewState = VIEWState.MissionSecret;
                            EaseEffect(m_SecretMission.gameObject, m_Mission.GetObj());

                            uiCtrl.SetBackgroundActive(true, 0.3f);
                            uiCtrl.Title_Cur2Sub();
                            uiCtrl.freshCurrentTitleWithHidde();

                            findUncompleted = true;
                        }
                    }
                    if (!findUncompleted)
                    {
                        String finishInfor = StringsController.GetString(2062);
                        String[] strCell = new String[] { finishInfor,
		                    StringsController.GetString(22) };

                        TALVENOAlertView view = TALVENOAlertView.CreateAlertView(1, strCell);
                        view.myAlertViewBehaviour += onBtnOk;
                        view.showView();
                    }
                }
                else
                {
                    String notOpenInfor = StringsController.GetString(2062);
                    String[] strCell = new String[] { notOpenInfor,
		                    StringsController.GetString(22) };

                    TALVENOAlertView view = TALVENOAlertView.CreateAlertView(1, strCell);
                    view.myAlertViewBehaviour += onBtnOk;
                    view.showView();
                }
                break;
        }
    }
    /// <summary>
    /// Handler for the alerts opened from the mission menu: OK and cancel hide the alert, and it is
    /// destroyed once hidden.
    /// </summary>
    private void onBtnOk(MDAlertBehaviour ab, MDBaseAlertView alertView)
    {
        if (ab == MDAlertBehaviour.CLICK_OK)
        {
            alertView.hiddenView();
        }
        else if (ab == MDAlertBehaviour.CLICK_CANCEL)
        {
            alertView.hiddenView();
        }
        else if (ab == MDAlertBehaviour.VIEW_DID_HIDDEN)
        {
            GameObject.Destroy(alertView.gameObject);
        }
    }

    /// <summary>
    /// Entry picked in the guide view. getTitle shows its King_Title while in RaidersItem1 or
    /// RaidersItem2.
    /// </summary>
    private Raiders mRaiders;
    /// <summary>
    /// KingID 1 opens the description view and KingID 2 the strengthening list, filled from
    /// King_Include. Any other id changes no screen or state but still refreshes the title.
    /// </summary>
    public void SelectRaiders(Raiders raiders)
    {
        mRaiders = raiders;
        if (raiders.KingID == 1)
        {
            if (mGRmvDesView == null)
            {
                mGRmvDesView = SQYGRMainViewDes.CreateGRMainView();
                mGRmvDesView.transform.parent = this.transform;
                mGRmvDesView.transform.localPosition = v3_OutLocalPos;
            }
            EaseEffect(mGRmvDesView.gameObject, mGRView.gameObject);
            mViewState = VIEWState.RaidersItem1;
        }
        else if (raiders.KingID == 2)
        {
            if (mGRHowStrongView == null)
            {
                mGRHowStrongView = SQYGRHowToStrong.CreateStrongView();
                mGRHowStrongView.transform.parent = this.transform;
                mGRHowStrongView.transform.localPosition = v3_OutLocalPos;
            }
            mGRHowStrongView.FreshUI(raiders.King_Include);
            EaseEffect(mGRHowStrongView.gameObject, mGRView.gameObject);
            mViewState = VIEWState.RaidersItem2;
        }
        uiCtrl.Title_Cur2Sub();
        uiCtrl.freshCurrentTitleWithHidde();
    }

    /// <summary>
    /// Opens the detail of one strengthening item over the strengthening list. Back returns to
    /// RaidersItem2.
    /// </summary>
    public void SelectHowStrongItem(RaidersItem ri)
    {
        if (mStrongItemView == null)
        {
            mStrongItemView = SQYGRStrongItemView.CreateStrongItemView();
            mStrongItemView.transform.parent = this.transform;
        }

        mStrongItemView.transform.localPosition = v3_OutLocalPos;

        mStrongItemView.FreshUIWithRaiderItem(ri);
        EaseEffect(mStrongItemView.gameObject, mGRHowStrongView.gameObject);
        mViewState = VIEWState.GRStrongItem;


        uiCtrl.Title_Cur2Sub();
        uiCtrl.freshCurrentTitleWithHidde();
    }

    /// <summary>
    /// Catalog selection. It stores the pet for getTitle, fills the info view with the description
    /// background, spawns the pet model through ShowOne, and hides the background and bottom bars;
    /// OnBack's PetDataInfo branch restores them and removes the model.
    /// </summary>
    private void registerShowPetInfo(PetData pData, 
            PetIllustrationsData petIttd)
    {
        if (qgPetInformation == null)
        {
            qgPetInformation = QGPetInformation.CreatePetInfo();
            qgPetInformation.transform.parent = this.transform;
        }
        currentPetData = pData;
        mViewState = VIEWState.PetDataInfo;

        qgPetInformation.updateInfoWithPet(pData, false);

        qgPetInformation.CreateBackground(petIttd.describe);

        EaseEffect(qgPetInformation.gameObject, petIllustrations.gameObject);
        ShowOne.soInstance.GenerateEnemy(pData.number);

        uiCtrl.SetBackgroundActive(false, 0.3f );
        uiCtrl.SetBottomActive(false);
        uiCtrl.bCanClickButtons = true;

        uiCtrl.Title_Cur2Sub();
        uiCtrl.freshCurrentTitleWithHidde();
    }
    #endregion
    #region - 奖励界面

    /// <summary>
    /// Callback from the daily reward view: flag 10 goes on to the notice, 11 and 12 drop the
    /// stored references, and 9 creates the view once and attaches this handler. Other flags are
    /// only logged.
    /// </summary>
    private void DailyRewardViewDelegate(int flag)
    {
        UnityEngine.Debug.LogError("DailyRewardViewDelegate     " + flag);
        switch (flag)
        {
            case 10:
                ViewJumpToNotice();
                break;

            case 11:
                mDailyRewardView = null;
                break;
            case 12:
                mDailyRewardCtr = null;
                break;
            case 9:
                if (mDailyRewardView == null)
                {
                    mDailyRewardView = QQDailyRewardView.CreateView();
                    mDailyRewardView.transform.parent = this.transform;
                    mDailyRewardView.myDelegateBehaviour += DailyRewardViewDelegate;
                }
                break;
        }
    }
    #endregion

    #region - AlertView 代理

    /// <summary>
    /// Second alert handler, used by the login chain views and the share results. Tag 30 writes
    /// KEY_APPRAISAL; tag 40 (daily reward) goes on to CheckForLimitedTimeEvent; tag 999 is the
    /// limited-time bundle with its confirmation 1000; tag 66 retries the share request. Only tags
    /// 30 and 50 are destroyed on VIEW_DID_HIDDEN.
    /// </summary>
    private void AlertViewWithBehaviourEnd(MDAlertBehaviour ab, 
                                           MDBaseAlertView alertView)
    {
        int alertTag = alertView.alertTag;

        switch (ab)
        {
            case MDAlertBehaviour.CLICK_OK:
                alertView.hiddenView();
                if (alertTag == 30)
                {
                    //没有评价过还是领取丁大王，设置PrefrenceKey AppraisalStateKey为2
                    PlayerPrefs.SetInt(KEY_APPRAISAL, 2);
                }
                else if (alertTag == 999)
                {
                    Debug.Log("MIRA Limited time view ok pressed");
                    // OK on the bundle opens the confirmation (tag 1000) and refreshes the main
                    // view's limited-time display. The monthly reward check follows unless the
                    // player opened the bundle from main button 300.
                    LimitedTimeConfirmDialog confirm 
                            = LimitedTimeConfirmDialog.CreateLimitedTimeConfirmDialog();
                    confirm.myAlertViewBehaviour += AlertViewWithBehaviourEnd;
                    confirm.transform.parent = this.transform;
                    confirm.transform.localPosition = new Vector3(0, 0, -13);
                    confirm.alertTag = 1000;

                    //refresh limited time event for new new time left
                    csMainView.updateLimitedTimeView();
                    confirm.showView();

                    if (!limited_sale_clicked)
                    {
                        Debug.LogError("limit sale click is false");
                        CheckForMonthlyReward();
                    }
                }
                else if (alertTag == 1000)
                {
                    // OK on the confirmation only hides the overlay; the next step was already
                    // started when the bundle's OK was handled.
                    Conntecting.HiddenView();
                }
                else if (alertTag == 40)
                {
                    CheckForLimitedTimeEvent();
                }
                else if (alertTag == 66)
                {
                    // Retries the saved share request, with the share handler registered again to
                    // receive the result.
                    if (retryRequest != null)
                    {
                        netCtrl.RegisterRespondMethod(ResponeseSharedFacebook);
                        netCtrl.RetryWithRequest(retryRequest);
                        Conntecting.ShowView(2036);
                    }
                }

                break;
            case MDAlertBehaviour.CLICK_CANCEL:
                alertView.hiddenView();
                if (alertTag == 30)
                {
                    PlayerPrefs.SetInt(KEY_APPRAISAL, 2);
                }
                else if (alertTag == 999 || alertTag == 1000)
                {
                    Debug.Log("MIRA Limited time view canceled pressed alerttag" 
                            + alertTag);
                    //refresh limited time event for no new time left
                    csMainView.updateLimitedTimeView();
                    if (!limited_sale_clicked)
                    {
                        Debug.LogError("limit sale click is false");
                        CheckForMonthlyReward();
                    }
                }

                break;
            case MDAlertBehaviour.CLICK_OTHER:
                alertView.hiddenView();
                if (alertTag == 30)
                {
                    //没有评价过还是领，设置PrefrenceKey AppraisalStateKey为1 
                    PlayerPrefs.SetInt(KEY_APPRAISAL, 1);
                }
                else if (alertTag == 40)
                {
                    Debug.Log("MIRA daily reward other button press");
                    CheckForLimitedTimeEvent();
                }
                else if (alertTag == 999)
                {
                    Debug.Log("MIRA daily reward tag 999 other button pressed");
                    if (!limited_sale_clicked)
                    {
                        Debug.LogError("limit sale click is false");
                        CheckForMonthlyReward();
                    }
                }

                break;
            case MDAlertBehaviour.VIEW_DID_HIDDEN:
                // Only these two tags are destroyed when hidden; the other views using this
                // handler are not destroyed here.
                if (alertTag == 30
                        || alertTag == 50)
                {
                    GameObject.Destroy(alertView.gameObject);
                }
                break;
            case MDAlertBehaviour.VIEW_DID_SHOW:
                break;
            case MDAlertBehaviour.VIEW_WILL_SHOW:
                break;
            case MDAlertBehaviour.VIEW_WILL_HIDDEN:
                break;
        }
    }

    /// <summary>
    /// Share dialog callbacks: both only hide the connecting overlay.
    /// </summary>
    private void facebookSharedDialogFailWithError(string error)
    {
        Conntecting.HiddenView();
    }

    private void facebookSharedDialogSuccess(Dictionary<string, object> dic)
    {
        Conntecting.HiddenView();
    }

    /// <summary>
    /// Main alert handler for this part, keyed by alertTag. OK, cancel and the other button act per
    /// tag, and VIEW_DID_HIDDEN always destroys the alert's GameObject, so each path only needs to
    /// hide the view for it to be cleaned up.
    /// </summary>
    private void AlertViewWithBehaviour(MDAlertBehaviour ab,
            MDBaseAlertView alertView)
    {
        TALVENO.Log("MDAlertBehaviour=" + ab + ";" + alertView);

        int alertTag = alertView.alertTag;

        if (ab == MDAlertBehaviour.CLICK_OK)
        {
            switch (alertTag)
            {
                case 1:   //提示进去新手教程协议 Form99

                    // Hides the announcement and opens the aim info view with tag 2, the same view
                    // used when there is no notice.
                    alertView.hiddenView();

                    AimInfoUI ai = AimInfoUI.CreateAimInfoUI();
                    ai.myAlertViewBehaviour += AlertViewWithBehaviour;
                    ai.transform.parent = this.transform;
                    ai.transform.localPosition = new Vector3(0, 0, -13);
                    ai.alertTag = 2;
                    ai.showView();
                    break;

                // Aim info OK. During the tutorial the main view slides in. Otherwise the
                // continuous-day reward request starts the login chain: daily reward, limited-time
                // event, monthly reward, then notice.
                case 2:
                    UnityEngine.Debug.LogError("check daily");
                    alertView.hiddenView();
                    if (TALVENOHelpManager.self.needShowHelp())
                    {
                        UnityEngine.Debug.LogError("check daily2");
                        uiCtrl.ObjectEaseDelay(csMainView.gameObject, this.transform.position + v3_InLocalPos, 0.1f);
                        csMainView.didShowView();
                    }
                    else
                    {
                        UnityEngine.Debug.LogError("check daily3");
                        bool ischeckDailyyes = true;
                        if (ischeckDailyyes)
                        {
                            UnityEngine.Debug.LogError("check daily4");
                            Conntecting.ShowView(2036);
                            
                            netCtrl.RegisterRespondMethod(ResponeseContinuousDay);
                            netCtrl.RequestContinuousDayReward();
                        }
                        else
                        {
                            CheckForLimitedTimeEvent();
                        }
                    }
                    break;

                case 4://取消战斗
                    {
                        // Shows the main view without a tween and returns the state to the main
                        // view; this tag's alert is not hidden here.
                        csMainView.didShowView();
                        mViewState = VIEWState.MainView_State;
                    }
                    break;
                case 7:   //钥匙不够界面 Form152

                    alertView.hiddenView();

                    // Hides the prompt and sends TB_AddPower to the UI controller.
                    SQYUIController.uiCtrlInstance.ReceiveTapButton(SQYUIController.TAP_BTN.TB_AddPower);

                    break;

                case 11: //砍怪传出去的alert

                    alertView.hiddenView();

                    // After a failed completion, returns to the floor list, or to the main view
                    // when no floor list exists, and turns the bottom bar back on.
                    mViewState = VIEWState.SubDungeons_State;

                    if (mSubDgListView != null)
                    {
                        uiCtrl.ObjectEase(mSubDgListView.gameObject, this.transform.position + v3_InLocalPos);
                    }
                    else
                    {
                        mViewState = VIEWState.MainView_State;
                        uiCtrl.ObjectEase(csMainView.gameObject, this.transform.position + v3_InLocalPos);
                        csMainView.didShowView();
                    }

                    uiCtrl.SetBottomActive(true);
                    uiCtrl.Title_Cur2Sub();

                    break;
                case 13:   //战斗设置界面第二次进去战斗
                    alertView.hiddenView();

                    // Tag 13 comes from an ExceptionResponse in ResponseEnterDungeons. OK resends
                    // the saved enter request to the same handler.
                    if (retryRequest != null)
                    {
                        netCtrl.RegisterRespondMethod(ResponseEnterDungeons);
                        netCtrl.RetryWithRequest(retryRequest);
                        Conntecting.ShowView(2036);
                    }

                    break;

                case 14: //升级宠物界面

                    alertView.hiddenView();
                    // Tag 14 is the full-box alert from ShowNotEnoughBoxView.
                    SQYUIController.uiCtrlInstance.ViewToSellPet();

                    break;

                case 15: //加好友
                    alertView.hiddenView();
                    // Sends the friend request for the helper just used. ResponseAddFriend then
                    // goes on through OnBack.
                    netCtrl.RegisterRespondMethod(ResponseAddFriend);
                    netCtrl.RequestAddFriend(TALVENODataManager.getInstance().curFriendHelper.id);
                    Conntecting.ShowView(2036);

                    break;

                case 22:
                    alertView.hiddenView();

                    // Tag 22 comes from an ExceptionResponse in ResponseCompeleteDungeons. OK
                    // resends the saved completion request.
                    if (retryRequest != null)
                    {
                        netCtrl.RegisterRespondMethod(ResponseCompeleteDungeons);
                        netCtrl.RetryWithRequest(retryRequest);
                        Conntecting.ShowView(2036);
                    }
                    break;

                // These tags only inform, so OK just hides them.
                case 12:
                case 20:
                case 21:
                case 23:
                case 24:
                case 25:
                    {
                        alertView.hiddenView();
                        break;
                    }

                case 26:
                    {
                        // 金币不足，到道具商店购买金币
                        alertView.hiddenView();
                        // Tag 26 is the prompt built by GotoShop.
                        SQYUIController.uiCtrlInstance.ViewToStoneShop();

                        break;
                    }

                default:
                    break;
            }
        }
        else if (ab == MDAlertBehaviour.CLICK_CANCEL)
        {
            alertView.hiddenView();

            // Cancel on the full-box alert leads to merging. Cancel on the add-friend view
            // continues back from AddAdventruer without adding.
            if (alertTag == 14)
            {
                SQYUIController.uiCtrlInstance.ViewToMergePet();
            }
            else if (alertTag == 15)
            {
                this.OnBack();
            }
        }
        else if (ab == MDAlertBehaviour.VIEW_DID_HIDDEN)
        {
            GameObject.Destroy(alertView.gameObject);
            alertView = null;
        }
        else if (ab == MDAlertBehaviour.CLICK_OTHER)
        {
            // Tags 7, 13, 21, 22 and 23 stay open when the other button is pressed; all other tags
            // are hidden first.
            switch (alertTag)
            {
                case 7:
                case 13:
                case 21:
                case 22:
                case 23:
                    break;
                default:
                    alertView.hiddenView();
                    break;
            }

            if (alertTag == 14)
            {
                // The other button on the full-box alert opens the box extension view.
                TALVENOExtendPetBoxNumberView view = TALVENOExtendPetBoxNumberView.CreateExtendView();
                view.ShowAlertView();
            }
            else if (alertTag == 11)
            {
                // The other button on a failed-completion alert returns to the floor list just
                // like its OK.
                mViewState = VIEWState.SubDungeons_State;

                if (mSubDgListView != null)
                {
                    uiCtrl.ObjectEase(mSubDgListView.gameObject, this.transform.position + v3_InLocalPos);
                }
                else
                {
                    mViewState = VIEWState.MainView_State;
                    uiCtrl.ObjectEase(csMainView.gameObject, this.transform.position + v3_InLocalPos);
                    csMainView.didShowView();
                }

                uiCtrl.SetBottomActive(true);
                uiCtrl.Title_Cur2Sub();
            }
        }
    }

    /// <summary>
    /// Last network step of the login chain. It shows the monthly reward view (tag 50) unless the
    /// first entry is already rewarded and ShowOnceADay is set. isComingNotice is set true and
    /// never cleared, so the notice jump follows on every path unless the player came from part 6.
    /// </summary>
    private void ResponseMonthlyReward(object obj)
    {
        UnityEngine.Debug.LogError("ResponseMonthlyReward callback");
        Conntecting.HiddenView();
        netCtrl.DeleteRespondEventMethod(ResponseMonthlyReward);
        ExceptionResponse exception = obj as ExceptionResponse;
        MonthlyRewardResponse resp = obj as MonthlyRewardResponse;

        bool isComingNotice = true;

        if (resp != null && resp.data != null)
        {

            if (resp.data[0] != null
                && resp.data[0].rewarded == "true"
                && ShowOnceADay)
            {
                UnityEngine.Debug.LogError("ResponseMonthlyReward callback1");
            }
            else if (resp.data[0] != null)
            {
                UnityEngine.Debug.LogError("ResponseMonthlyReward callback2");
                TALVENOMonthlyRewardEventView view = TALVENOMonthlyRewardEventView.CreateMonthlyRewardEventView();
                view.alertTag = 50;
                view.myAlertViewBehaviour += AlertViewWithBehaviourEnd;
                view.showView();
                UnityEngine.Debug.LogError(" data 0  " + resp.data[0]);
                view.FreshUIWithData(resp.data);
            }


        }

        if (isComingNotice && !(TALVENOPart6Controller.getInstance().fromPart6))
        {
            UnityEngine.Debug.LogError("ResponseMonthlyReward callback a");
            ViewJumpToNotice();
        }

    }

    /// <summary>
    /// Requests the monthly reward; ResponseMonthlyReward receives the result.
    /// </summary>
    public void CheckForMonthlyReward()
    {
        Conntecting.ShowView(2036);

        netCtrl.RegisterRespondMethod(ResponseMonthlyReward);
        netCtrl.RequestGetMonthlyReward();
    }

    /// <summary>
    /// Limited-time event response. Every path except an opened bundle view calls
    /// CheckForMonthlyReward exactly once: a status error, empty data, an expired bundle, an
    /// exception, and a response of another type all continue. When the bundle view opens, its
    /// buttons continue the chain instead.
    /// </summary>
    private void ResponseLimitedTime(object obj)
    {
        Debug.Log("MIRA ResponseLimitedTime callback");
        Conntecting.HiddenView();
        netCtrl.DeleteRespondEventMethod(ResponseLimitedTime);
        ExceptionResponse exception = obj as ExceptionResponse;
        LimitedTimeResponse resp = obj as LimitedTimeResponse;



        bool isComingNotice = true;

        if (resp != null)
        {
            if (resp.status != Response.ERROR)
            {
                if (resp.data != null && resp.data.Length > 0)
                {
                    // The first bundle is kept in the shop controller, where OnBtnMainView case
                    // 300 reads it to reopen the view later.
                    onApplicationLaunched.shopController.mLimitedTimeBundle = resp.data[0];
                    isComingNotice = false;

                    //Check for expiration, if expired then no show
                    System.DateTime eTime = System.DateTime.Parse(onApplicationLaunched.shopController.mLimitedTimeBundle.eTime);
                    long lRemainingLong = (eTime - System.DateTime.Now).Ticks;
                    if (lRemainingLong <= 0)
                    {
                        isComingNotice = true;
                    }
                    else
                    {
                        TALVENOLimitedTimeEventView view = TALVENOLimitedTimeEventView.CreateLimitedTimeEventView();
                        view.alertTag = 999;
                        view.myAlertViewBehaviour += AlertViewWithBehaviourEnd;
                        view.showView();
                        view.FreshUIWithData(resp.data[0]);
                    }
                }
                else
                {
                    isComingNotice = false;
                    CheckForMonthlyReward();
                }
            }
        }
        else if (exception == null)
        {
            isComingNotice = false;
            CheckForMonthlyReward();
        }

        if (isComingNotice)
        {
            CheckForMonthlyReward();
        }
    }

    /// <summary>
    /// Requests the limited-time event; ResponseLimitedTime receives the result.
    /// </summary>
    private void CheckForLimitedTimeEvent()
    {
        Conntecting.ShowView(2036);

        netCtrl.RegisterRespondMethod(ResponseLimitedTime);
        netCtrl.RequestGetLimitedTimeEvent();
    }

    /// <summary>
    /// End of the login chain. It opens the bulletin (button 14) when the notice controller has any
    /// main-view images, downloaded or local. Otherwise it slides the main view in and activates
    /// it.
    /// </summary>
    private void ViewJumpToNotice()
    {
        string[] downloadImages = onApplicationLaunched.noticeController.downloadUrlsMainView;
        string[] localImages = onApplicationLaunched.noticeController.localUrlsMainView;
        if ((downloadImages != null && downloadImages.Length > 0) ||
                (localImages != null && localImages.Length > 0))
        {
            OnBtnMainView(14);
        }
        else
        {
            uiCtrl.ObjectEaseDelay(csMainView.gameObject, this.transform.position + v3_InLocalPos, 0.1f);
            csMainView.didShowView();
        }
    }

    /// <summary>
    /// Share reward response. An error shows its message with tag 50, and error code 4119 also
    /// marks the share view as shown. Success with data marks it as shown and, when data[0] is
    /// above 0, shows string 1390 with that value inserted. An exception keeps its request in
    /// retryRequest for tag 66's OK.
    /// </summary>
    private void ResponeseSharedFacebook(object obj)
    {
        Conntecting.HiddenView();
        netCtrl.DeleteRespondEventMethod(ResponeseSharedFacebook);
        CommonResponse resp = obj as CommonResponse;
        ExceptionResponse exception = obj as ExceptionResponse;
        if (resp != null)
        {
            if (resp.status == Response.ERROR)
            {
                TALVENOAlertView view = 
                        TALVENOAlertView.CreateAlertView(50,
                            TALVENO.YEStrings(new object[] { resp.errorCode, 1050 }));
                view.myAlertViewBehaviour += AlertViewWithBehaviourEnd;
                view.showView();

                if (resp.errorCode == 4119)
                {
                    TALVENODataManager.getInstance().bHasShowSharedView = true;
                }
            }
            else
            {
                if (resp.data != null && resp.data.Length > 0)
                {
                    if (resp.data[0] > 0)
                    {
                        TALVENOAlertView view = 
                                TALVENOAlertView.CreateAlertView(50,
                                    TALVENO.YEStrings(new object[] { TALVENO.Replace(1390, new object[]{resp.data[0]}), 1050 }));
                        view.myAlertViewBehaviour += AlertViewWithBehaviourEnd;
                        view.showView();
                    }
                    TALVENODataManager.getInstance().bHasShowSharedView = true;
                }
            }
        }
        else if (exception != null)
        {
            retryRequest = exception.retryRequest;
            TALVENOAlertView view = 
                    TALVENOAlertView.CreateAlertView(66,
                        TALVENO.YEStrings(new object[] { exception.exception, 1050, 1059 }));
            view.myAlertViewBehaviour += AlertViewWithBehaviourEnd;
            view.showView();
        }
    }

    /// <summary>
    /// Looks up objects by name across the scene and returns true only when btn_Ok, BanTextView and
    /// at least one of Title or lab_Title all exist. GameObject.Find returns active objects only,
    /// so inactive popups are not counted.
    /// </summary>
    public bool hasPopupWindow()
    {
        GameObject bdlg = GameObject.Find("btn_Ok");
        GameObject bdlg1 = GameObject.Find("Title");
        GameObject bdlg2 = GameObject.Find("lab_Title");
        GameObject bdlg3 = GameObject.Find("BanTextView");

        if (bdlg != null && (bdlg1 != null || bdlg2 != null) && bdlg3 != null)
        {
            return true;
        }
        return false;
    }


    /// <summary>
    /// Instantiates the daily slot parent and slot prefabs from Resources under the Part_1 object,
    /// then finds the slot by its "(Clone)" name and shares it through SQYUIController.dailyslot.
    /// Each call adds new instances; ResponeseContinuousDay calls it whenever the DailySlot pref is
    /// "On".
    /// </summary>
    void AddDailySlot()
    {

        GameObject go = GameObject.Find("Part_1");

        Debug.LogError(" onStart");
        var boug_parentdialog = Resources.Load("DailySlot/pblotterparent_test") as GameObject;
        var boug = Resources.Load("DailySlot/pblotterytest") as GameObject;

        GameObject boug_par = Instantiate(boug_parentdialog) as GameObject;
        GameObject Boug = Instantiate(boug) as GameObject;

        boug_par.transform.parent = go.transform;
        Boug.transform.parent = go.transform;

        dailySlot = GameObject.Find("pblotterytest(Clone)");

        SQYUIController.dailyslot = dailySlot;
    }
    /// <summary>
    /// First network step of the login chain. Status 3 or any data sets the DailySlot pref to "On".
    /// With data, the daily reward view (tag 40) opens and its buttons continue to
    /// CheckForLimitedTimeEvent. Every other path (no data, a status error, an exception, or a
    /// response of another type) calls CheckForLimitedTimeEvent exactly once.
    /// </summary>
    private void ResponeseContinuousDay(object obj)
    {
        Conntecting.HiddenView();
        netCtrl.DeleteRespondEventMethod(ResponeseContinuousDay);
        ExceptionResponse exception = obj as ExceptionResponse;
        AddUpResponse resp = obj as AddUpResponse;



        bool isComingNotice = true;

        if (resp != null)
        {
            Debug.LogError("test daily     " + resp.status);
        }

        if (resp != null)
        {
            if (resp.status != Response.ERROR)
            {
                if (resp.status == 3)
                {
                    PlayerPrefs.SetString("DailySlot", "On");
                    PlayerPrefs.Save();
                }
                if (resp.data != null)
                {
                    isComingNotice = false;
					
					TALVENODailyRewardView view = TALVENODailyRewardView.CreateDailyRewardView();
                    view.alertTag = 40;
                    view.myAlertViewBehaviour += AlertViewWithBehaviourEnd;
                    view.FreshUIWithData(resp);
                    view.showView();
                    PlayerPrefs.SetString("DailySlot", "On");
                    PlayerPrefs.Save();
                }
                else
                {
                    isComingNotice = false;
                    CheckForLimitedTimeEvent();
                }
            }
        }
        else if (exception == null)
        {
            isComingNotice = false;
            CheckForLimitedTimeEvent();
        }




        // Checked after the branches, so a pref set just above already counts. PlayerPrefs
        // persists between sessions, so a slot switched on earlier is added again on later logins.
        if (PlayerPrefs.GetString("DailySlot") == "On")
        {
            Debug.LogError("daily slot is on");
            AddDailySlot();
        }



        if (isComingNotice)
        {
            Debug.LogError("in notice");
            CheckForLimitedTimeEvent();
        }
    }


    /// <summary>
    /// Result of entering a dungeon, either from the server or from the tutorial's HeroTrial. On
    /// success it stores the battle response, destroys the confirm view, uses up the helper and
    /// marks the floor with status 1. A quick win (bYiZhiChan) completes at once and plays a result
    /// prefab while touch is locked for 4.5 s; otherwise memory is released and the Game scene is
    /// loaded. A status error shows tag 12, and an exception shows tag 13 and keeps the request for
    /// a retry.
    /// </summary>
    private void ResponseEnterDungeons(object obj)
    {
        retryRequest = null;
        Conntecting.HiddenView();
        netCtrl.DeleteRespondEventMethod(ResponseEnterDungeons);
        BattleResponse resp = obj as BattleResponse;
        ExceptionResponse exception = obj as ExceptionResponse;

        if (resp != null && resp.status != Response.ERROR)
        {
            TALVENODataManager.getInstance().curBattleResp = resp;

            // The confirm view always exists here, because FightConfirmOK is only reached from it.
            GameObject.Destroy(cs_fightConfirm.gameObject);
            cs_fightConfirm = null;


            onApplicationLaunched.playerController.assistantCtrl.useAssistant(
                    TALVENODataManager.getInstance().curFriendHelper);
            onApplicationLaunched.dungeonsController.updateStatus(
                    TALVENODataManager.getInstance().mSubDungones.floorid,
                    1);


            bool bYiZhiChan = TALVENODataManager.getInstance().bYiZhiChan;
            if (bYiZhiChan)
            {
                // A quick win skips the battle scene: true sends RequestQuickWin, and the win
                // screen follows through ResponseCompeleteDungeons.
                willCompleteDungeons(true);
				
				GameObject yizhiresultview = PrefabLoader.getCommonPrefab(
                        "Pack/RalsalixResources/YiZhiTongGuan_nl",
                        LoadType.GAMEOBJECT) as GameObject;
                GameObject YiZhiResult = GameObject.Instantiate(yizhiresultview) as GameObject;
                // The result prefab is placed at x 100, away from this part's screens at the
                // origin and at the parking spot.
                YiZhiResult.transform.position = new Vector3(100, 0, 0);

                // Touch stays locked until YizhiTongguanIE releases it after 4.5 s.
                SQYUIController.CanTouch = false;
                SQYUIController.LockTouch = true;
                StartCoroutine(YizhiTongguanIE());
            }
            else
            {
                // Textures that PrefbsController listed for release are unloaded before the battle
                // scene loads, and the list is emptied.
                if (PrefbsController.pbCtroller != null)
                {
                    foreach (Texture2D tex in PrefbsController.pbCtroller.lst_ToGameRelease)
                    {
                        if (tex != null)
                        {
                            Resources.UnloadAsset(tex);
                        }
                    }
                    PrefbsController.pbCtroller.lst_ToGameRelease.Clear();
                }
                //Destory object TALVENOScriptableObjectManager
                GameObject.Destroy(
                        TALVENOScriptableObjectManager.sctabObjManagerInstance.gameObject);


                if (TALVENOHelpManager.self.needShowHelp())
                {
                    TALVENOHelpWoman.ReleaseHelpWoman();
                }
                //Release Texture2D from memory
                SXImage.UnloadUnusedTexture2D();

                // The level before the battle is kept; OnBack's AddAdventruer branch compares it
                // with the new level to detect level-ups.
                TALVENODataManager.getInstance().mOldPlayerLevel = pCtrl.ur_level;
                Performance.getInstance().showCurrentStamp("Start to load level");
                // Set true before the scene change; uiWillShowPart reads it on return to choose
                // dungeon completion over PVP settlement.
                BanBattle.g_B_UseBall = true;

                //Load Level
                NewLevelRewardManager.getInstance().isComing -= NewRewardIsComing;

                EmptyLoad.Load("Game");
                RemoveAssetIfSplit.rmSplit.releaseMemory("Menu2_");

                Resources.UnloadUnusedAssets();

                Performance.getInstance().showCurrentStamp("End to load level");
                GC.Collect();
            }
        }
        else
        {
            string[] str = null;

            if (resp != null)// 返回不正常的状态 Form12
            {
                str = TALVENO.YEStrings(new object[] { resp.errorCode, 1050 }).ToArray() as string[];
                
                TALVENOAlertView view = TALVENOAlertView.CreateAlertView(12, str);
                view.myAlertViewBehaviour += AlertViewWithBehaviour;
                view.showView();
            }
            else if (exception != null)// 没有建立连接 Form99
            {
                retryRequest = exception.retryRequest;
                str = TALVENO.YEStrings(new object[] { exception.exception, 1050 }).ToArray() as string[];
                TALVENOAlertView view = TALVENOAlertView.CreateAlertView(13, str);
                view.myAlertViewBehaviour += AlertViewWithBehaviour;
                view.showView();
            }
        }
    }
    /// <summary>
    /// Releases the touch lock set on a quick win, 4.5 s after it started.
    /// </summary>
    private IEnumerator YizhiTongguanIE()
    {
        yield return new WaitForSeconds(4.5f);
        SQYUIController.LockTouch = false;
        SQYUIController.CanTouch = true;
    }

    /// <summary>
    /// Goes back through OnBack from AddAdventruer whatever the response was, so adding a friend
    /// never blocks the return.
    /// </summary>
    private void ResponseAddFriend(object obj)
    {        
        netCtrl.DeleteRespondEventMethod(ResponseAddFriend);
        Conntecting.HiddenView(); 
        this.OnBack();
    }

    /// Guide HelpState For Fightwin
    IEnumerator GuideFightWin()
    {
        // After 0.1 s, continues the tutorial on the win screen. HS_Part1Main2 shows message 10007
        // and moves to HS_WillMerge; HS_TryDungeons moves to HS_WillTalent and shows 10011. When
        // the message closes, helpDidHidden picks the next step. HS_FightWin1 does nothing here,
        // because ResponseCompeleteDungeons already started its message.
        yield return new WaitForSeconds(0.1f);

        if (TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_FightWin1)
        {
			 
        }
        else if (TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_Part1Main2)
        {
            BanHelpTool.Instance.Destroy();
            TALVENOHelpWoman.self.message = StringsController.GetString(10007);
            TALVENOHelpWoman.self.myHelpDidHidden += helpDidHidden;
            TALVENOHelpWoman.self.showTextWithAnimation(true, 1.0f);

            TALVENOHelpManager.self.helpIndex = TALVENO_HELP_STATE.HS_WillMerge;
        }
        else if (TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_TryDungeons)
        {			
            TALVENOHelpManager.self.helpIndex = TALVENO_HELP_STATE.HS_WillTalent;
			
			
            BanHelpTool.Instance.Destroy();

            TALVENOHelpWoman.self.message = StringsController.GetString(10011);
            
			TALVENOHelpWoman.self.myHelpDidHidden += helpDidHidden;
            TALVENOHelpWoman.self.showTextWithAnimation(true, 1.0f);
        }
    }

    /// <summary>
    /// Last completion response. OnBack's AddAdventruer branch checks it before offering the sale
    /// message.
    /// </summary>
    private WinBattleReponse currentWinBR = null;
    /// <summary>
    /// Result of completing a dungeon, either from the server or scripted through championsReward.
    /// Tutorial bookkeeping runs first. On success the win screen is placed in view directly, the
    /// floor is marked status 2, battleCount is incremented and saved, and GuideFightWin starts. A
    /// status error shows tag 11, and an exception shows tag 22 with a retry. bYiZhiChan is cleared
    /// on every path.
    /// </summary>
    private void ResponseCompeleteDungeons(object obj)
    {
        netCtrl.DeleteRespondEventMethod(ResponseCompeleteDungeons);
        Conntecting.HiddenView();
        WinBattleReponse resp = obj as WinBattleReponse;
        currentWinBR = resp;
        retryRequest = null;

        // The first scripted battle moves to HS_FightWin1 and shows message 10005; when it closes,
        // helpDidHidden advances to HS_FightWin2.
        if (TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_HelperConfirm)
        {
            UnityEngine.Debug.LogError(" test1");
            TALVENOHelpManager.self.helpIndex = TALVENO_HELP_STATE.HS_FightWin1;
            TALVENOHelpWoman.self.message = StringsController.GetString(10005);
            TALVENOHelpWoman.self.showTextWithAnimation(true, 1.5f);
            TALVENOHelpWoman.self.myHelpDidHidden += helpDidHidden;
        }

        // In the second guide, floors 6002 and 6003 move to HS_CommonDungeons2. OnBack's
        // AddAdventruer branch ends that guide after floor 6003.
        if (TALVENOHelpManager.self.needShowHelp2())
        {
            if (TALVENODataManager.getInstance().mSubDungones.floorid == 6003
                || TALVENODataManager.getInstance().mSubDungones.floorid == 6002)
            {
                TALVENOHelpManager.self.helpIndex = TALVENO_HELP_STATE.HS_CommonDungeons2;
            }
        }


        uiCtrl.Title_Cur2None();
        if (resp != null && resp.status != Response.ERROR)
        {            

            WinBattle battle = resp.data[0];
            // The response's avgBead is stored as the player's trick_point.
            onApplicationLaunched.playerController.trick_point = resp.avgBead;
            mViewState = VIEWState.FightWin_State;

            if (cs_fightWin == null)
            {
                cs_fightWin = TALVENOFightWin.CreateFightWinView();
                cs_fightWin.transform.parent = this.transform;
            }
            uiCtrl.SetBottomActive(false);
            cs_fightWin.freshUIWithWinBattle(resp);

            cs_fightWin.transform.localPosition = v3_InLocalPos;
            onApplicationLaunched.dungeonsController.updateStatus(
                    TALVENODataManager.getInstance().mSubDungones.floorid,
                    2);

            // The battle count is saved to file at once, so it survives a restart.
            onApplicationLaunched.playerController.prefs.battleCount++;
            onApplicationLaunched.playerController.saveToFile();

            int cityId = TALVENODataManager.getInstance().mSubDungones.cityid;
            Dungeons dungeon;
            if (onApplicationLaunched.dungeonsController.DungeonsList.TryGetValue(cityId, out dungeon))
            {
                // 挑战导魂者，返回battledata判断enemySpirit是否是导魂者恢复过来，是，则下次不用抛第一次checkPoint
                if (dungeon.type == 911)  
                {
                    TemporyData.getInstance().hasTryToChanllenge = true;
                }
            }

            SQYUIPlayer.playerInstanse.freshPlayerInfo();

            StartCoroutine(GuideFightWin());
        }
        else
        {
            if (resp != null)
            {
                string[] str = new string[] { StringsController.GetString(resp.errorCode), StringsController.GetString(1050) };

                TALVENOAlertView view = TALVENOAlertView.CreateAlertView(11, str);
                view.myAlertViewBehaviour += AlertViewWithBehaviour;
                view.showView();
            }
            else
            {
                ExceptionResponse exception = obj as ExceptionResponse;
                retryRequest = exception.retryRequest;

                string[] str = new string[] { exception.exception, StringsController.GetString(1050) };
                TALVENOAlertView view = TALVENOAlertView.CreateAlertView(22, str);
                view.myAlertViewBehaviour += AlertViewWithBehaviour;
                view.showView();
            }
        }

        uiCtrl.freshCurrentTitleWithHidde();

        TALVENODataManager.getInstance().bYiZhiChan = false;
    }
    private int helpState = 0;

    /// <summary>
    /// Shows the helper list for adventureList. The callers pass true, not a server response. The
    /// list is created once with its select and hold handlers; it is parked, refilled and slid in
    /// 0.1 s after the floor list, or the mission view when View2View is 1, is pushed out.
    /// </summary>
    private void ResponseHelpFriendList(object obj)
    {
        mViewState = VIEWState.ChoseHelper_State;

        if (mHelperListView == null)
        {
            mHelperListView = TALVENOHelperListView.CreateHelperListView();

            mHelperListView
                    .mySelectHelper += OnClickChoseHelperWithPlayer;

            mHelperListView
                    .myHoldHelper += OnHoldChoseHelperWihtPlayer;
        }

        mHelperListView.transform.parent = this.transform;
        mHelperListView.transform.localPosition = v3_OutLocalPos;
        mHelperListView.reloadHelperListViewWithPlayers(adventureList);

        uiCtrl.freshCurrentTitleWithHidde();
        uiCtrl.Title_Cur2Sub();
        if(mSubDgListView != null)
        {
            uiCtrl.ObjectEase(mSubDgListView.gameObject,
                              this.transform.position + v3_OutLocalPos);
        }
        //编队界面直接进入战斗
        if (View2View == 1)
        {
            uiCtrl.ObjectEase(mMissionView.gameObject,
                              this.transform.position + v3_OutLocalPos);
        }   
        uiCtrl.ObjectEaseDelay(mHelperListView.gameObject, 
                               this.transform.position + v3_InLocalPos, 0.1f);
    }

    #endregion

    #region - Help 教学提示

    /// <summary>
    /// Starts the talent and egg tutorial messages: 0 begins the talent step, 1 ends it only from
    /// HS_Talent_TalentConfirm, 2 ends it unconditionally, and 3 begins the egg step. Each message
    /// registers helpDidHidden, which chains the next step.
    /// </summary>
    public void startXQHelp(int index)
    {
        if (index == 0)
        {
            TALVENOHelpManager.self.helpIndex = TALVENO_HELP_STATE.HS_Talent_Start;
            TALVENOHelpWoman.self.message = StringsController.GetString(11001);
            TALVENOHelpWoman.self.showTextWithAnimation(true, 1.5f);
            TALVENOHelpWoman.self.myHelpDidHidden += helpDidHidden;
        }
        if (index == 1)
        {
            if (TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_Talent_TalentConfirm)
            {
                TALVENOHelpManager.self.helpIndex = TALVENO_HELP_STATE.HS_Talent_End;
                TALVENOHelpWoman.self.message = StringsController.GetString(11002);
                TALVENOHelpWoman.self.showTextWithAnimation(true, 1.5f);
                TALVENOHelpWoman.self.myHelpDidHidden += helpDidHidden;
            }
        }
        if (index == 2)
        {
            TALVENOHelpManager.self.helpIndex = TALVENO_HELP_STATE.HS_Talent_End;
            TALVENOHelpWoman.self.message = StringsController.GetString(11002);
            TALVENOHelpWoman.self.showTextWithAnimation(true, 1.5f);
            TALVENOHelpWoman.self.myHelpDidHidden += helpDidHidden;
        }
        if (index == 3)
        {
            TALVENOHelpManager.self.helpIndex = TALVENO_HELP_STATE.HS_GetEgg_Start;
            TALVENOHelpWoman.self.message = StringsController.GetString(11003);
            TALVENOHelpWoman.self.showTextWithAnimation(true, 1.5f);
            TALVENOHelpWoman.self.myHelpDidHidden += helpDidHidden;
        }
    }

    /// <summary>
    /// Runs once per message: it removes itself first, and each branch that shows another message
    /// adds itself again. It branches on helpIndex to the next highlight, message or movie; for
    /// example, HS_FightWin1 moves to HS_FightWin2 with message 10006, whose close highlights the
    /// win screen target, and HS_Talent_End chains to the egg step through startXQHelp(3).
    /// </summary>
    private void helpDidHidden()
    {
        TALVENOHelpWoman.self.myHelpDidHidden -= helpDidHidden;
        if (TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_RegistorEnd)
        {
            TALVENOHelpManager.self.helpIndex = TALVENO_HELP_STATE.HS_DungonsUINew1;
            TALVENOHelpManager.self.showTargetWithKey(GUIDE_TARGET.GT_CommonDungeon, false, 1.0f);
        }
        else if (TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_FightWin1)
        {		
            TALVENOHelpManager.self.helpIndex = TALVENO_HELP_STATE.HS_FightWin2;
            TALVENOHelpWoman.self.message = StringsController.GetString(10006);
            TALVENOHelpWoman.self.myHelpDidHidden += helpDidHidden;
            TALVENOHelpWoman.self.showTextWithAnimation(true, 1.0f);
        }
        else if (TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_FightWin2)
        {
            TALVENOHelpManager.self.showTargetWithKey(GUIDE_TARGET.GT_FightWin, true, 1f);
        }
        else if (TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_WillMerge)
        {
            TALVENOHelpManager.self.showTargetWithKey(GUIDE_TARGET.GT_FightWin, true, 1.0f);
        }
        else if (TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_Talent_Start)
        {
            TALVENOHelpManager.self.showTargetWithKey(GUIDE_TARGET.GT_FightWin, true, 1.0f);
        }
        else if (TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_Talent_End)
        {
            startXQHelp(3);
        }
        else if (TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_GetEgg_Start)
        {
            uiCtrl.showButtonHelp(3);
        }
        else if (TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_WillTalent)
        {
            startXQHelp(0);
        }
        else if (TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.H2S_WorldOpen)
        {
            // The movie's finish goes to finishPlayCG, which ends the guide from
            // HS_CommonDungeons2End.
            TALVENOHelpManager.self.helpIndex = TALVENO_HELP_STATE.HS_CommonDungeons2End;
            TALVENOPlayCG cg = TALVENOPlayCG.CreatePlayCG("FaZhen.ogg");
            cg.myMovieFinish += finishPlayCG;
        }
        else if (TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.H2S_PlayCG)
        {
			if( BanHelpTool.HasInstance ){
				BanHelpTool.Instance.Destroy();
			}
            TALVENOPlayCG cg = TALVENOPlayCG.CreatePlayCG("Kan.ogg");
            // The state is set before the movie finishes, so finishPlayCG takes its
            // HS_CommonDungeons1 branch and brings the main view in.
            TALVENOHelpManager.self.helpIndex = TALVENO_HELP_STATE.HS_CommonDungeons1;
            cg.myMovieFinish += finishPlayCG;

        }
    }

    #endregion

    #region - 创建 副本UI 本
    /// <summary>
    /// Clears bTimeDungeons, builds the common list once with OnClickDungeons1Index attached, and
    /// reloads it on every call. The position is not reset on reuse; callers park the list before
    /// they tween it.
    /// </summary>
    private void createDungeonsUI()
    {
        bTimeDungeons = false;
        if (mDgListView == null)
        {
            mDgListView = TALVENODungeonsListView.CreateDungeonsListView();

            mDgListView.transform.parent = this.transform;
            mDgListView.transform.localPosition = v3_OutLocalPos;

            mDgListView
                    .myOnSelectACellWithDungeons += OnClickDungeons1Index;
        }

        mDgListView.reloadDungeonsListView();
    }

    /// <summary>
    /// Sets bTimeDungeons and builds the time list once with the same selection handler, reloading
    /// it on every call.
    /// </summary>
    private void createTimeDungeonsUI()
    {
        bTimeDungeons = true;
        if (mTDgListView == null)
        {
            mTDgListView = TALVENODungeonsTimeListView.CreateTimeDungeonsListView();


            mTDgListView.transform.parent = this.transform;
            mTDgListView.transform.localPosition = v3_OutLocalPos;

            mTDgListView
                    .myOnSelectACellWithDungeons += OnClickDungeons1Index;
        }

        mTDgListView.reloadDungeonsListView();
    }

    /// <summary>
    /// Builds the TJP list once and reloads it. It leaves bTimeDungeons as it was.
    /// </summary>
    private void createTJPDungeonsUI()
    {

        if (mTJPListView == null)
        {
            mTJPListView = TALVENOAdventureTJPView.CreateTJPDungeonsListView();

            mTJPListView.transform.parent = this.transform;
            mTJPListView.transform.localPosition = v3_OutLocalPos;

            mTJPListView
                    .myOnSelectACellWithDungeons += OnClickDungeons1Index;
        }
        mTJPListView.reloadTJPDungeonsListView();
    }

    /// <summary>
    /// Builds the YXP list once and reloads it. It leaves bTimeDungeons as it was.
    /// </summary>
    private void createYXPDungeonsUI()
    {

        if (mYXPListView == null)
        {
            mYXPListView = TALVENOAdventureYXPView.CreateYXPDungeonsListView();

            mYXPListView.transform.parent = this.transform;
            mYXPListView.transform.localPosition = v3_OutLocalPos;

            mYXPListView
                 .myOnSelectACellWithDungeons += OnClickDungeons1Index;
        }
        mYXPListView.reloadYXPDungeonsListView();//YXP
    }
    #endregion
    #region - 网络 相关协议 给服务器发协议

    /// <summary>
    /// Reports the finished fight. ResponseCompeleteDungeons is registered first. In the three
    /// scripted tutorial steps the request is only built and passed to UserGuide.championsReward,
    /// and the result goes straight to ResponseCompeleteDungeons. Otherwise a quick win sends
    /// RequestQuickWin; a normal completion sends adventure type 2 as 0 and types 0, 1 and 3
    /// unchanged; the overlay is then shown while waiting.
    /// </summary>
    private void willCompleteDungeons(bool yizhi)
    {
        // The helper and floor were recorded in TALVENODataManager by OnClickChoseHelperWithPlayer
        // before the battle.
        Player player = TALVENODataManager.getInstance().curFriendHelper;

        SubDungeons subDungeons = TALVENODataManager.getInstance().mSubDungones;

        netCtrl.RegisterRespondMethod(ResponseCompeleteDungeons);

        if (TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_HelperConfirm)
        {
            Request request = netCtrl.getRequestCompeleteDungones(
                    subDungeons,
                    player.id, player.isFriend,
                    onApplicationLaunched.playerController.prefs.adventureType);

            ResponseCompeleteDungeons(UserGuide.getInstance().championsReward(1, request));
			
			//adjust
		    com.adjust.sdk.AdjustEvent adjstAchPart1End = new AdjustEvent("jglbue");
			Adjust.trackEvent(adjstAchPart1End);
			
            GooglePlusAccountManager.doSendPangeaEvent(GooglePlusAccountManager.PANGEA_EVENTS.DT_TUTORIAL_PART1_END, null, null);
        }
        else if (TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_Part1Main2)
        {
            Request request = netCtrl.getRequestCompeleteDungones(
                    subDungeons, player.id, player.isFriend,
                    onApplicationLaunched.playerController.prefs.adventureType);
            ResponseCompeleteDungeons(
                        UserGuide.getInstance().championsReward(2, request));
			
			AdjustEvent adjstAchPart2End = new AdjustEvent("6zc0ua");
			Adjust.trackEvent(adjstAchPart2End);
			
            GooglePlusAccountManager.doSendPangeaEvent(GooglePlusAccountManager.PANGEA_EVENTS.DT_TUTORIAL_PART2_END, null, null);


        }
        else if (TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_TryDungeons)
        {			
            Request request = netCtrl.getRequestCompeleteDungones(
                    subDungeons, player.id, player.isFriend,
                     onApplicationLaunched.playerController.prefs.adventureType);


            ResponseCompeleteDungeons(
                        UserGuide.getInstance().championsReward(3, request));
						
			AdjustEvent adjstAchPart3End = new AdjustEvent("vjg7tt");
			Adjust.trackEvent(adjstAchPart3End);
			
            GooglePlusAccountManager.doSendPangeaEvent(GooglePlusAccountManager.PANGEA_EVENTS.DT_TUTORIAL_PART3_END, null, null);
        }
        else
        {            
            if (yizhi)
            {
                netCtrl.RequestQuickWin(subDungeons, player.id, player.isFriend);            
            }
            else
            {
                int fightype = onApplicationLaunched.playerController.prefs.adventureType;
                if (fightype == 2)
                {
                    fightype = 0;
                }
                netCtrl.RequestCompeleteDungones(
                        subDungeons, player.id, player.isFriend, fightype);
            }            
            Conntecting.ShowView(2036);
        }
    }
    #endregion
    #region - MenuButton 动作
    /// <summary>
    /// Rank button on the title bar. In Adventure it rebuilds the list with true as the last
    /// argument; Recruit and PVP pass the tap to their own screens. Other states ignore it.
    /// </summary>
    public override void OnBtnRank()
    {
        if (mViewState == VIEWState.Adventure)
        {
            m_AdventureInfo.CreateAdventrue(curDungeons.cityid, this.gameObject, bTimeDungeons, true);
            EaseEffect(m_AdventureInfo.GetScrollList().transform.parent.gameObject, null);
            uiCtrl.Title_Cur2Sub();
            uiCtrl.freshCurrentTitleWithHidde();
        }
        else if (mViewState == VIEWState.Recruit)
        {
            if (mRecruitSystem != null)
            {
                mRecruitSystem.onClickTitle();
                uiCtrl.Title_Cur2Sub();
                uiCtrl.freshCurrentTitleWithHidde();
            }
        }
        else if (mViewState == VIEWState.PVPMain_State)
        {
            if (mPVPSystem != null)
            {
                mPVPSystem.onClickTitle();
            }
        }
    }

    /// <summary>
    /// Cycles the dungeon lists: common goes to TJP (type 2), TJP to YXP (type 3) and YXP back to
    /// common (type 0). From any other state, only the adventure button is shown and the title
    /// refreshed.
    /// </summary>
    public override void OnBtnAdventure()
    {
        if (mViewState == VIEWState.Dungeons_State)
        {
            mViewState = VIEWState.TJPAdventure_State;
            createTJPDungeonsUI();
            EaseEffect(mTJPListView.gameObject, mDgListView.gameObject);
            this.uiCtrl.AdventureType = 2;
        }
        else if (mViewState == VIEWState.YXPAdventure_State)
        {
            com.adjust.sdk.AdjustEvent adjustbackfromYXP = new AdjustEvent("qi0qqw");
            Adjust.trackEvent(adjustbackfromYXP);
		
            mViewState = VIEWState.Dungeons_State;
            createDungeonsUI();
            EaseEffect(mDgListView.gameObject, mYXPListView.gameObject);
            uiCtrl.haveNewAdventure(false);
            this.uiCtrl.AdventureType = 0;
        }
        else if (mViewState == VIEWState.TJPAdventure_State)
        {
            mViewState = VIEWState.YXPAdventure_State;
            createYXPDungeonsUI();
            EaseEffect(mYXPListView.gameObject, mTJPListView.gameObject);
            this.uiCtrl.AdventureType = 3;
        }
        uiCtrl.showAdventure(true);
        uiCtrl.Title_Cur2Sub();
        uiCtrl.freshCurrentTitleWithHidde();
    }
    /// <summary>
    /// Label for the rank button in Adventure, Recruit and PVP; any other state returns "error".
    /// </summary>
    public override string getRankTitle()
    {
        if (mViewState == VIEWState.Adventure)
        {
            return StringsController.GetString(2065);
        }
        else if (mViewState == VIEWState.Recruit)
        {
            if (mRecruitSystem != null)
            {
                return mRecruitSystem.getTitleBtnName();
            }
        }
        else if (mViewState == VIEWState.PVPMain_State)
        {
            if (mPVPSystem != null)
            {
                return mPVPSystem.getTitleBtnName();
            }
        }
        return "error";
    }
    /// <summary>
    /// Returns the title for mViewState. It hides the rank button first and shows it again only for
    /// Adventure with more than one entry and for Recruit. A state without a branch, or whose
    /// screen is null, reaches "part1Error!".
    /// </summary>
    public override string getTitle()
    {
        #region 设置标题上的按钮显示状态
        uiCtrl.showRankButton(false);
        #endregion

        if (mViewState == VIEWState.SubDungeons_State)
        {
            if (curDungeons != null)
            {
                return curDungeons.cityname;
            }
            return "Error:curDungeons is null";
        }
        else if (mViewState == VIEWState.Dungeons_State)
        {
            return StringsController.GetString(1232);
        }
        else if (mViewState == VIEWState.TJPAdventure_State)
        {
            return StringsController.GetString(1233);
        }
        else if (mViewState == VIEWState.YXPAdventure_State)
        {
            return StringsController.GetString(1301);
        }
        else if (mViewState == VIEWState.Adventure)
        {
            // The adventure title comes from part 6's boss list for ordinary dungeons or its
            // common list for time dungeons, at the index that AdventureInfo reports.
            if (m_AdventureInfo.GetList().Count > 1)
            {
                uiCtrl.showRankButton(true);
            }
            if (!bTimeDungeons)
            {
                return TALVENOPart6Controller.getInstance().AdventureBossList[m_AdventureInfo.GetBossIndex()].floorName;
            }
            else
            {
                return TALVENOPart6Controller.getInstance().AdventureCommonList[m_AdventureInfo.GetCommonIndex()].floorName;
            }
        }
        else if (mViewState == VIEWState.ChoseHelper_State)
        {
            return StringsController.GetString(1033);
        }
        else if (mViewState == VIEWState.FightConfirm_State)
        {
            return StringsController.GetString(1034);
        }
        else if (mViewState == VIEWState.FightWin_State)
        {
            return StringsController.GetString(1035);
        }
        else if (mViewState == VIEWState.TimeDungeons_State)
        {
            return StringsController.GetString(1119);
        }
        else if (mViewState == VIEWState.NoticeView_State)
        {
            return string.Empty;
        }
        else if (mViewState == VIEWState.HelpMsgView_State)
        {
            return string.Empty;
        }
        else if (mViewState == VIEWState.RewardView_State)
        {
            return StringsController.GetString(1036);
        }
        else if (mViewState == VIEWState.MainView_State)
        {
            return string.Empty;
        }
        else if (mViewState == VIEWState.PVPMain_State)
        {
            if (mPVPSystem != null)
            {
                return mPVPSystem.getTitleName();
            }
        }
        else if (mViewState == VIEWState.LookPetInfo)
        {
            return curHelperPet.name;
        }
        else if (mViewState == VIEWState.PetIllustrations)
        {
            return StringsController.GetString(1211);
        }
        else if (mViewState == VIEWState.PetDataInfo)
        {
            return currentPetData.name;
        }
        else if (mViewState == VIEWState.MissionView)
        {
            return StringsController.GetString(1223);
        }
        else if (mViewState == VIEWState.MissionInfo)
        {
            return StringsController.GetString(2061);
        }
        else if (mViewState == VIEWState.NOTICE)
        {
            return StringsController.GetString(2200);
        }
        else if (mViewState == VIEWState.MissionSecret)
        {
            return StringsController.GetString(2060);
        }
        else if (mViewState == VIEWState.RaidersView)
        {
            return StringsController.GetString(1234);
        }
        else if (mViewState == VIEWState.RaidersItem1 
                || mViewState == VIEWState.RaidersItem2)
        {
            return mRaiders.King_Title;
        }
        else if (mViewState == VIEWState.GRStrongItem)
        {
            return mStrongItemView.TitleName();
        }
        else if (mViewState == VIEWState.Excess)
        {
            return mExcessManager.getTitleName();
        }
        else if (mViewState == VIEWState.Recruit)
        {
            uiCtrl.showRankButton(true);
            uiCtrl.freshCurrentSubTitleRank();
            if (mRecruitSystem != null)
            {
                return mRecruitSystem.getTitleName();
            }
        }
        else if (mViewState == VIEWState.DayMission)
        {
            if (mDayMissionManager != null)
            {
                return mDayMissionManager.getTitleName();
            }
        }
        else if (mViewState == VIEWState.Ranking)
        {
            if (mRankManager != null)
            {
                return mRankManager.getTitleName();
            }
        }
        else if (mViewState == VIEWState.UserRaiders)
        {
            if (mUserRaiders != null)
            {
                return mUserRaiders.getTitleName();
            }
        }
        else if (mViewState == VIEWState.KAKAO)
        {
            return StringsController.GetString(1328);
        }
        else if (mViewState == VIEWState.KAKAO_Accept)
        {
            return StringsController.GetString(1329);
        }

        else if (mViewState == VIEWState.PVPMain_State)
        {
            if (mPVPSystem != null)
            {
                return mPVPSystem.getTitleName();
            }
        }
        else if (mViewState == VIEWState.NEW_LV_Reward)
        {
            return StringsController.GetString(193);
        }
            return "part1Error!";
    }
    #endregion
    #region -- 3种DestroyObject 相关

    /// <summary>
    /// Waits 1 s so the win screen can finish sliding out, then destroys it and nulls the field.
    /// </summary>
    private IEnumerator DestroyFightWin()
    {
        yield return new WaitForSeconds(1.0f);
        if (cs_fightWin != null)
        {
            GameObject.Destroy(cs_fightWin.gameObject);
            cs_fightWin = null;
        }
    }

    IEnumerator DeleteFiniteTime(float time)
    {
        yield return new WaitForSeconds(time);
    }

    #endregion
    #region - 当用户点击手机Back回退键时的行为
    /// <summary>
    /// POP back with checking part0 为 SNSPart
    /// </summary>
    /// <returns> int </returns>
    public override int OnBack()
    {
        // Back handling by mViewState. Each branch slides the previous screen in over the current
        // one and sets the state it returns to. Screens with their own back stack (reward,
        // recruit, ranking, user raiders, PVP) are only left when their own back call returns
        // true. The title is refreshed at the end and 0 is always returned.
        if (mViewState == VIEWState.SubDungeons_State)
        {
            // Returns to the list that matches AdventureType, recreating it if it was destroyed.
            // The adventure button is shown again for the common, TJP and YXP lists.
            if (this.uiCtrl.AdventureType == 0)
            {
                if (mDgListView == null)
                {
                    createDungeonsUI();
                }
                mViewState = VIEWState.Dungeons_State;
                EaseEffect(mDgListView.gameObject,
                           mSubDgListView == null ? null : mSubDgListView.gameObject);
                uiCtrl.showAdventure(TALVENOConst.BShowTJP);
            }
            else if (this.uiCtrl.AdventureType == 1)
            {
                if (mTDgListView == null)
                {
                    createTimeDungeonsUI();
                }
                mViewState = VIEWState.TimeDungeons_State;
                EaseEffect(mTDgListView.gameObject,
                           mSubDgListView == null ? null : mSubDgListView.gameObject);
                uiCtrl.showAdventure(false);
            }
            else if (this.uiCtrl.AdventureType == 2)
            {
                if (mTJPListView == null)
                {
                    createTJPDungeonsUI();
                }
                mViewState = VIEWState.TJPAdventure_State;
                EaseEffect(mTJPListView.gameObject,
                           mSubDgListView == null ? null : mSubDgListView.gameObject);
                uiCtrl.showAdventure(true);
            }
            else if (this.uiCtrl.AdventureType == 3)
            {
                //YXP
                if (mYXPListView == null)
                {
                    createYXPDungeonsUI();
                }
                mViewState = VIEWState.YXPAdventure_State;
                EaseEffect(mYXPListView.gameObject,
                           mSubDgListView == null ? null : mSubDgListView.gameObject);
                uiCtrl.showAdventure(true);
            }
            uiCtrl.Title_Cur2Sub();
            uiCtrl.showRankButton(false);
        }
        //Adventure VIEW BACK
        else if (mViewState == VIEWState.Adventure)
        {
            mViewState = VIEWState.SubDungeons_State;
            this.EaseEffect(mSubDgListView.gameObject,
                            this.m_AdventureInfo.GetScrollList().transform.parent.gameObject);
            uiCtrl.Title_Cur2Sub();
        }
        //choose helper VIEW BACK
        else if (mViewState == VIEWState.ChoseHelper_State)
        {
            // Via the mission route (View2View 1) the mission view comes back and the flag is
            // reset; otherwise the floor list returns.
            if (View2View == 1)
            {
                View2View = 0; //重新置0
                mViewState = VIEWState.MissionView;
                EaseEffect(mMissionView.gameObject, mHelperListView.gameObject);
                uiCtrl.Title_Cur2Sub();
            }
            else
            {
                mViewState = VIEWState.SubDungeons_State;
                EaseEffect(mSubDgListView.gameObject, mHelperListView.gameObject);
                uiCtrl.Title_Cur2Sub();
            }

        }

        //Fight VIEW BACK     
        else if (mViewState == VIEWState.FightConfirm_State)
        {           
            // SubDungeons_State is set first and replaced by MissionView on the mission route.
            // Without a confirm view, only the floor list is tweened in.
            mViewState = VIEWState.SubDungeons_State;
            if (View2View == 1)
            {
                View2View = 0; //重新置0
                mViewState = VIEWState.MissionView;
                EaseEffect(mMissionView.gameObject, cs_fightConfirm.gameObject);
            }
            else if (cs_fightConfirm != null)
            {
                EaseEffect(mSubDgListView.gameObject, cs_fightConfirm.gameObject);
            }
            else
            {
                uiCtrl.ObjectEase(mSubDgListView.gameObject,
                                  this.transform.position + v3_InLocalPos);
            }
            uiCtrl.Title_Cur2Sub();
            uiCtrl.SetBottomActive(true);
        }

        // FightWin VIEW BACK

        else if (mViewState == VIEWState.FightWin_State)
        {
            // Removes the lottery pet model and moves to AddAdventruer. It then either recurses at
            // once into that branch, or, for a helper whose isFriend is 2, first offers to add
            // them as a friend with tag 15; both buttons of that view end in OnBack. In the
            // tutorial it recurses and then highlights the next button.
            ShowOne.DeleteShowPet(ShowOne.SHOW_TYPE.LOTTERY);
            mViewState = VIEWState.AddAdventruer;

            if (!TALVENOHelpManager.self.needShowHelp())
            {
                if (TALVENODataManager.getInstance().curFriendHelper.isFriend != 2)
                {
                    this.OnBack();
                }
                else
                {
                    if(cs_fightWin != null)
                    {
                        EaseEffect(null, cs_fightWin.gameObject);
                        TALVENOAddFriendView addFView = TALVENOAddFriendView.CreateFriendView();
                        addFView
                        .myAlertViewBehaviour += AlertViewWithBehaviour;
                        addFView.alertTag = 15;
                        addFView.UpdataUIWithPlayer(
                                TALVENODataManager.getInstance().curFriendHelper);
                        addFView.showView();
                        uiCtrl.Title_Cur2None();
                    }
                }
            }
            else
            {
                this.OnBack();
                if (TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_FightWin2)
                {
                    TALVENOHelpManager.self.helpIndex = TALVENO_HELP_STATE.HS_WillToPart2;
                    uiCtrl.showButtonHelp(1);
                }
                else if (TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_WillMerge)
                {
                    uiCtrl.showButtonHelp(1);
                }
                else if (TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_Talent_Start)
                {
                    uiCtrl.showXQButtonHelp();
                }
            }
        }
        // getReward BACK
        else if (mViewState == VIEWState.RewardView_State)
        {
            // The reward view decides whether it can be left; only then does the main view return,
            // with its daily reward count refreshed.
            if (mRewardView.OnBack())
            {
                mViewState = VIEWState.MainView_State;
                uiCtrl.Title_Cur2None();
                EaseEffect(this.csMainView.gameObject, mRewardView.gameObject);
                csMainView.didShowView();
                csMainView.updateDailyRewardCount();
            }
        }
        //dungeons VIEW BACK
        else if (mViewState == VIEWState.Dungeons_State)
        {
			com.adjust.sdk.AdjustEvent adjustGotoStory = new AdjustEvent("elbj4k");
         	Adjust.trackEvent(adjustGotoStory);
			
            mViewState = VIEWState.MainView_State;
            uiCtrl.Title_Cur2None();

            uiCtrl.showAdventure(false);
            EaseEffect(this.csMainView.gameObject, mDgListView.gameObject);
            csMainView.didShowView();
        }
        else if (mViewState == VIEWState.TimeDungeons_State)
        {
			com.adjust.sdk.AdjustEvent adjustevntBack = new AdjustEvent("y94um5");
			Adjust.trackEvent(adjustevntBack);
	
            mViewState = VIEWState.MainView_State;
            uiCtrl.Title_Cur2None();

            uiCtrl.showAdventure(false);
            EaseEffect(this.csMainView.gameObject, mTDgListView.gameObject);
            csMainView.didShowView();
        }
        else if (mViewState == VIEWState.TJPAdventure_State)
        {
            mViewState = VIEWState.MainView_State;
            uiCtrl.Title_Cur2None();

            uiCtrl.showAdventure(false);
            EaseEffect(this.csMainView.gameObject, mTJPListView.gameObject);
            csMainView.didShowView();
        }
        else if (mViewState == VIEWState.YXPAdventure_State)
        {
            mViewState = VIEWState.MainView_State;
            uiCtrl.Title_Cur2None();

            uiCtrl.showAdventure(false);
            EaseEffect(this.csMainView.gameObject, mYXPListView.gameObject);// YXP
            csMainView.didShowView();
        }
        else if (mViewState == VIEWState.AddAdventruer)
        {
            // Follow-up after a win. Crossing level 10 in this battle (for example, old level 9
            // and new level 10) requests the reward list and opens the recruit screen. Otherwise
            // the floor list of the same dungeon is rebuilt and slid in, or OnBack goes up one
            // level when that dungeon is not in the current list.
            this.mViewState = VIEWState.SubDungeons_State;
            if (TALVENODataManager.getInstance().mOldPlayerLevel < 10
                    && pCtrl.ur_level >= 10)
            {
                onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(
                       RequestFactory.instanceHttpRequest(
                       RequestType.GET_REWARD_LIST,
                        new CommonParam(onApplicationLaunched.playerController.ur_id)));

                //first Recruit

                if (mRecruitSystem == null)
                {
                    mRecruitSystem = RecruitSystem.CreateRecruitSystem();
                    mRecruitSystem.transform.parent = this.transform;
                    mRecruitSystem.transform.localPosition = v3_OutLocalPos;
                }

                EaseEffect(mRecruitSystem.gameObject, cs_fightWin.gameObject);

                mRecruitSystem.SetVisible(true);
                uiCtrl.SetTopInfoActive(false);

                uiCtrl.Title_Position(1);
                this.mViewState = VIEWState.Recruit;

                uiCtrl.SetBackgroundActive(true, 0.3f);
                uiCtrl.showRankButton(true);
                uiCtrl.Title_Cur2Sub();

                uiCtrl.freshCurrentTitleWithHidde();
                uiCtrl.freshCurrentSubTitleRank();

            }
            else
            {
                curDungeonsUI = getDungoneUI(TALVENODataManager.getInstance().mDungones);
                if (curDungeonsUI != null)
                {
                    OnClickDungeons1Index(curDungeonsUI);
                    EaseEffect(mSubDgListView.gameObject,
                        cs_fightWin != null ? cs_fightWin.gameObject : null);
                }
                else
                {
                    this.mViewState = VIEWState.SubDungeons_State;
                    this.OnBack();
                }
                if (TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_CommonDungeons2
                        && TALVENODataManager.getInstance().mSubDungones.floorid == 6003)
                {
                    TALVENOHelpManager.self.helpIndex = TALVENO_HELP_STATE.H2S_STATE_END;
                }
                // The sale message appears only on the first back after a successful win while the
                // sale is shown: the post-increment turns showTimes from 0 to 1, and later checks
                // see 1 or more.
                if (currentWinBR != null && currentWinBR.status != Response.ERROR 
                        && OnSale.getInstance().show)
                {
                    if (OnSale.getInstance().showTimes++ == 0)
                    {
                        MessageBuy.CreateMessageBuy();
                    }
                }
                // Suggests sharing (tag 60) after each such win until the share view has been
                // marked as shown, but never during the tutorial.
                if (!TALVENODataManager.getInstance().bHasShowSharedView
                        && !TALVENOHelpManager.self.needShowHelp())
                {
                    TALVENOAlertView view = TALVENOAlertView.CreateRedHeaderAlertView(60, TALVENO.YEString(new object[]{1387}), TALVENO.YEString(new object[]{1388}), TALVENO.YEString(new object[]{1389}), TALVENO.YEString(new object[]{1059}));
                    view.myAlertViewBehaviour += AlertViewWithBehaviourEnd;
                    view.showView();
                }

                // Fires when the level crosses a multiple of 10: old level not a multiple and new
                // level a multiple, so 19 to 20 fires, while 20 to 30 does not (old 20 % 10 is 0)
                // and 18 to 21 does not. Levels 400 and above use message 10017, all others 10016.
                if (TALVENODataManager.getInstance().mOldPlayerLevel
                        % 10 > 0
                    && pCtrl.ur_level % 10 == 0)
                {
					int playerLevelLegendReward = pCtrl.ur_level 
                            >= 400 ?
                            10017
                            : 10016;
					TALVENOHelpWoman.self.message = StringsController.GetString(playerLevelLegendReward);
                    TALVENOHelpWoman.self.showTextWithAnimation(true, 1.5f);
                    TALVENOHelpWoman.self.myHelpDidHidden += helpDidHidden;

                    onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(
                       RequestFactory.instanceHttpRequest(
                       RequestType.GET_REWARD_LIST,
                        new CommonParam(onApplicationLaunched.playerController.ur_id)));
                }
            }
            // The win screen is destroyed one second later, after its slide-out.
            StartCoroutine(DestroyFightWin());
            uiCtrl.SetBottomActive(true);
            uiCtrl.showRankButton(false);
        }
        else if (mViewState == VIEWState.LookPetInfo)
        {
            // The helper list comes back, the pet model is removed, and the bars hidden by
            // OnHoldChoseHelperWihtPlayer are shown again.
            this.mViewState = VIEWState.ChoseHelper_State;
            EaseEffect(mHelperListView.gameObject, mPetInfoView.gameObject);
            ShowOne.soInstance.DeleteShowOne();

            uiCtrl.SetTopInfoActive(true);
            uiCtrl.SetBottomActive(true);

            uiCtrl.SetBackgroundActive(true, 0.3f );

            uiCtrl.bCanClickButtons = true;
            uiCtrl.Title_Cur2Sub();
        }
        else if (mViewState == VIEWState.PetIllustrations)
        {
            mViewState = VIEWState.MainView_State;
            EaseEffect(this.csMainView.gameObject,
                       petIllustrations.gameObject);
            csMainView.didShowView();

            if (dailySlot)
            {
                dailySlot.SetActive(true);
            }

            uiCtrl.SetBackgroundActive(false, 0.3f);
            uiCtrl.Title_Cur2None();
        }
        else if (mViewState == VIEWState.PetDataInfo)
        {
            mViewState = VIEWState.PetIllustrations;
            EaseEffect(petIllustrations.gameObject, qgPetInformation.gameObject);
            ShowOne.DeleteShowPet(ShowOne.SHOW_TYPE.SHOW_ONE);
            uiCtrl.SetBottomActive(true);
            
            uiCtrl.SetBackgroundActive(true, 0.3f );
            
            uiCtrl.bCanClickButtons = true;
            uiCtrl.Title_Cur2Sub();
        }
        else if (mViewState == VIEWState.MissionInfo)
        {
            mViewState = VIEWState.MainView_State;
            EaseEffect(this.csMainView.gameObject, m_Mission.GetObj());
            csMainView.didShowView();

            uiCtrl.SetBackgroundActive(false, 0.3f);
            uiCtrl.Title_Cur2None();

        }
        else if (mViewState == VIEWState.NOTICE)
        {
            // The bulletin and the main view are moved directly, without tweens.
            mViewState = VIEWState.MainView_State;
            mBulletinJump.transform.localPosition = v3_OutLocalPos;
            csMainView.transform.localPosition = v3_InLocalPos;
            csMainView.didShowView();
            uiCtrl.SetBackgroundActive(false, 0.3f);
            uiCtrl.Title_Cur2None();
        }
        else if (mViewState == VIEWState.MissionView)
        {
            // Back from the mission list returns to the mission menu, not to the main view.
            com.adjust.sdk.AdjustEvent adjstEvnGoToMissionInfo = new AdjustEvent("ujfa1g");
            Adjust.trackEvent(adjstEvnGoToMissionInfo);
		
            mViewState = VIEWState.MissionInfo;
            EaseEffect(m_Mission.GetObj(), mMissionView.gameObject);
            csMainView.didShowView();

            uiCtrl.SetBackgroundActive(true, 0.3f);
            uiCtrl.Title_Cur2Sub();
        }
        else if (mViewState == VIEWState.MissionSecret)
        {
	 		com.adjust.sdk.AdjustEvent adjstEvnGoToMissionSecret = new AdjustEvent("o32klm");
            Adjust.trackEvent(adjstEvnGoToMissionSecret);
		
            // Back from the task detail also returns to the mission menu.
            mViewState = VIEWState.MissionInfo;
            EaseEffect(m_Mission.GetObj(), m_SecretMission.gameObject);
            csMainView.didShowView();

            uiCtrl.SetBackgroundActive(true, 0.3f);
            uiCtrl.Title_Cur2Sub();
        }
        else if (mViewState == VIEWState.RaidersView)
        {
            mViewState = VIEWState.MainView_State;
            EaseEffect(this.csMainView.gameObject, mGRView.gameObject);
            uiCtrl.Title_Position(0);
            csMainView.didShowView();

            uiCtrl.SetBackgroundActive(false, 0.3f);
            uiCtrl.Title_Cur2None();

            uiCtrl.SetTopInfoActive(true);
        }
        else if (mViewState == VIEWState.RaidersItem1)
        {
            mViewState = VIEWState.RaidersView;
            EaseEffect(mGRView.gameObject, mGRmvDesView.gameObject);
            uiCtrl.Title_Cur2Sub();
        }
        else if (mViewState == VIEWState.RaidersItem2)
        {
            mViewState = VIEWState.RaidersView;
            EaseEffect(mGRView.gameObject, mGRHowStrongView.gameObject);
            uiCtrl.Title_Cur2Sub();
        }
        else if (mViewState == VIEWState.GRStrongItem)
        {
            mViewState = VIEWState.RaidersItem2;
            EaseEffect(mGRHowStrongView.gameObject, 
                    mStrongItemView.gameObject);
            uiCtrl.Title_Cur2Sub();
        }
        else if (mViewState == VIEWState.Excess)
        {
            // The Excess screen is hidden after its slide-out starts, matching the delayed show in
            // ExcessManagerActive.
            mViewState = VIEWState.MainView_State;
            EaseEffect(this.csMainView.gameObject, mExcessManager.gameObject);
            uiCtrl.Title_Position(0);
            csMainView.didShowView();
            mExcessManager.SetVisible(false);
            uiCtrl.SetBackgroundActive(false, 0.3f);
            uiCtrl.Title_Cur2None();

            uiCtrl.SetTopInfoActive(true);
        }
        else if (mViewState == VIEWState.Recruit)
        {
            if (mRecruitSystem != null 
                        && mRecruitSystem.onBack())
            {
                mViewState = VIEWState.MainView_State;
                EaseEffect(this.csMainView.gameObject,
                           mRecruitSystem.gameObject);
                uiCtrl.Title_Position(0);

                csMainView.didShowView();
                mRecruitSystem.SetVisible(false);

                uiCtrl.SetBackgroundActive(false, 0.3f);
                uiCtrl.Title_Cur2None();
                uiCtrl.showRankButton(false);

                uiCtrl.SetTopInfoActive(true);
            }
        }
        else if (mViewState == VIEWState.DayMission)
        {
            if (mDayMissionManager != null)
            {
                mViewState = VIEWState.MainView_State;
                EaseEffect(this.csMainView.gameObject,
                           mDayMissionManager.gameObject);
                uiCtrl.Title_Position(0);
                csMainView.didShowView();

                uiCtrl.SetBackgroundActive(false, 0.3f);
                uiCtrl.Title_Cur2None();
                uiCtrl.showRankButton(false);
            }
        }
        else if (mViewState == VIEWState.Ranking)
        {
            if (mRankManager != null && mRankManager.onBack())
            {
                mViewState = VIEWState.MainView_State;
                EaseEffect(this.csMainView.gameObject,
                           mRankManager.gameObject);
                uiCtrl.Title_Position(0);
                csMainView.didShowView();
                UnityEngine.Debug.LogError("backfrom rank");
                if (dailySlot)
                {dailySlot.SetActive(true);}
             
                uiCtrl.SetBackgroundActive(false, 0.3f);
                uiCtrl.showRankButton(false);
                uiCtrl.SetTopInfoActive(true);
            }
        }
        else if (mViewState == VIEWState.PetInformation)
        {
            // Returns to the win screen state and lets the win screen run its own back before the
            // pet view is parked.
            mViewState = VIEWState.FightWin_State;
            if (cs_fightWin != null)
            {
                cs_fightWin.OnBtnBack();
            }
            mPetInfoView.transform.localPosition = v3_OutLocalPos;
        }
        else if (mViewState == VIEWState.UserRaiders)
        {
            // Returns to the floor list only when the raiders screen has no inner page left to go
            // back to.
            if (mUserRaiders != null && mUserRaiders.onBack())
            {
                mViewState = VIEWState.SubDungeons_State;
                EaseEffect(mSubDgListView.gameObject, mUserRaiders.gameObject);
            }
        }
        else if (mViewState == VIEWState.KAKAO)
        {
            if (mKKFriendListView != null )
            {
                mViewState = VIEWState.MainView_State;
                EaseEffect(this.csMainView.gameObject, mKKFriendListView.gameObject);
                uiCtrl.Title_Position(0);
                csMainView.didShowView();

                uiCtrl.SetBackgroundActive(false, 0.3f);
                uiCtrl.showRankButton(false);
                uiCtrl.SetTopInfoActive(true);
            }

        }
        else if (mViewState == VIEWState.KAKAO_Accept)
        {
            mViewState = VIEWState.KAKAO;
            EaseEffect(mKKFriendListView.gameObject, 
                       mKKAcceptGiftView.gameObject);
            uiCtrl.Title_Cur2Sub();
            uiCtrl.freshCurrentTitleWithHidde();
        }
        else if (mViewState == VIEWState.PVPMain_State)
        {
            if (mPVPSystem != null && mPVPSystem.onBack())
            {
                mViewState = VIEWState.MainView_State;
                EaseEffect(this.csMainView.gameObject,
                           mPVPSystem.gameObject);
                uiCtrl.Title_Position(0);

                csMainView.didShowView();
                uiCtrl.Title_Cur2None();
                uiCtrl.SetBackgroundActive(false, 0.3f);
                uiCtrl.showRankButton(false);
                uiCtrl.SetTopInfoActive(true);
            }
        }
        else if (mViewState == VIEWState.NEW_LV_Reward)
        {
            if (mLRUIManager != null)
            {
                mViewState = VIEWState.MainView_State;
                EaseEffect(this.csMainView.gameObject, mLRUIManager.gameObject);
                uiCtrl.Title_Position(0);

                csMainView.didShowView();
                uiCtrl.Title_Cur2None();
                uiCtrl.SetBackgroundActive(false, 0.3f);
                uiCtrl.showRankButton(false);
                uiCtrl.SetTopInfoActive(true);
                uiCtrl.SetBottomActive(true);
            }
        }

        uiCtrl.freshCurrentTitleWithHidde();
        return 0;
    }

    /// <summary>
    /// Fail view callback: btnIndex 1 opens the user raiders of the last dungeon, and 2 opens the
    /// egg view with -1.
    /// </summary>
    private void FailViewEndWithBehaviour(MDAlertBehaviour ab, TALVENOAdventureFailVIew afv, int btnIndex)
    {
        switch (ab)
        {
            case MDAlertBehaviour.VIEW_DID_HIDDEN:  //隐藏view事件              
                GameObject.Destroy(afv.gameObject);
                break;
            case MDAlertBehaviour.CLICK_CANCEL:     //取消              
                afv.hiddenView();

                break;
            case MDAlertBehaviour.CLICK_OK:     //打开商店或者编队
                afv.hiddenView();
                if (btnIndex == 1)
                {
                    ViewToUserRaiders();
                }
                else if (btnIndex == 2)
                {
                    SQYUIController.uiCtrlInstance.ViewToEgg(-1);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// From the fail view, opens user raiders for the dungeon last fought. It hides the main view,
    /// rebuilds that dungeon's floor list, then taps the index equal to the floor count, the
    /// raiders entry in CreateNewSubDungeons. It falls back to OnBack when the dungeon is not in
    /// the current list or its floor list is null.
    /// </summary>
    private void ViewToUserRaiders()
    {
        EaseEffect(null, csMainView.gameObject);
        csMainView.didHiddenView();
        uiCtrl.Title_Cur2Sub();
        uiCtrl.haveNewAdventure(false);
        uiCtrl.showRankButton(false);
        uiCtrl.freshCurrentTitleWithHidde();
        mViewState = VIEWState.SubDungeons_State;

        curDungeonsUI = getDungoneUI(TALVENODataManager.getInstance().mDungones);
        if (curDungeonsUI != null)
        {
            OnClickDungeons1Index(curDungeonsUI);
            List<SubDungeons> subList = this.dungeonsCtr
                    .getCommSubDungoneList(curDungeons.cityid);
            if (subList != null)
            {
                OnClickSubDungeonsIndex(subList.Count);
            }
            else
            {
                OnBack();
            }
        }
        else
        {
            OnBack();
        }
    }

    
    /// <summary>
    /// Settles a PVP battle from PVPSaveInformation's backup; without a backup nothing is sent and
    /// no screen changes. The calc data is filled for the result screen. In PVP help mode the
    /// finish goes through PVPDataManager and the result is shown at once. Otherwise
    /// [backup.info.ur_id, battleID, 1 for a win or 0 for a loss] goes to the request for the
    /// battle type; for example, a won battle 77 against ur_id 1234 sends {1234, 77, 1}.
    /// </summary>
    private void requestPvpCalc(bool win)
    {
        List<int> data = new List<int>();    
        PVPBackupData backup = PVPSaveInformation.Instance.backup;
        if (backup != null && backup.info != null)
        {
             PVPDataManager.Instance.calcInfo = new PVPCalcData();
             PVPDataManager.Instance.calcInfo.win = win;
             PVPDataManager.Instance.calcInfo.info = backup.info;
             PVPDataManager.Instance.calcInfo.type = backup.type;
             PVPDataManager.Instance.calcInfo.winInfo = backup.win;
             PVPDataManager.Instance.calcInfo.loseInfo = backup.lose;

            if (PVPDataManager.Instance.IsPvPHelp)
            {
                PVPDataManager.RequestPVPFinish();
                ShowCalc();
                return;
            }
            data.Add(backup.info.ur_id);
            data.Add(backup.battleID);
            data.Add(win ? 1 : 0);
            // The settlement handler is removed before it is added again, so that it is registered
            // once for this request.
            netCtrl.DeleteRespondEventMethod(ShowPVPCalc);
            netCtrl.RegisterRespondMethod(ShowPVPCalc);
            switch (backup.type)
            {
                case EPVPBattleType.Normal:
                    {
                        netCtrl.RequestPVPCalcInfo(data.ToArray());
                        break;
                    }
                case EPVPBattleType.Friend:
                    {
                        netCtrl.RequestPVPFriendCalc(data.ToArray());
                        break;
                    }
                case EPVPBattleType.Revenge:
                    {
                        netCtrl.RequestPVPRevengeCalc(data.ToArray());
                        break;
                    }
            }
        }
    }

    #endregion
    #region - AfterToEnd ViewPart Deletgate
    /// <summary>
    /// Destroys each argument that is a Component, together with its GameObject; nulls and
    /// non-components are skipped. Unity performs the destruction at the end of the frame. Only the
    /// local copy is nulled, not the caller's field, which then compares equal to null through
    /// Unity's overloaded equality.
    /// </summary>
    private void SafeDestroyComponentGO(params object[] css)
    {
        foreach (object obj in css)
        {
            Component cs = obj as Component;
            if (cs != null)
            {
                GameObject.Destroy(cs.gameObject);
                GameObject.Destroy(cs);
                cs = null;
            }
        }
    }

    /// <summary>
    /// Core screen swap. It pushes outObj to the parking spot at once and brings inObj to the
    /// origin after 0.1 s, each with a 0.4 s ease-out-quart tween. Either argument may be null so
    /// that only one screen moves. Bringing a screen in blocks touch until its tween ends.
    /// </summary>
    private void EaseEffect(GameObject inObj, GameObject outObj)
    {
        if (outObj != null)
        {
            ObjectEase(outObj, v3_OutLocalPos);
        }
        if (inObj != null)
        {
            ObjectEaseDelay(inObj, v3_InLocalPos, 0.1f);
        }
    }

    /// <summary>
    /// Immediate move without touch blocking. The end callback does nothing.
    /// </summary>
    private void ObjectEase(GameObject go, Vector3 v3)
    {
        MiniItween itween = MiniItween.MoveTo(go, v3, fDeltaTime, MiniItween.EasingType.EaseOutQuart);
        itween.myDelegateFuncWithObject += ObjectEaseEnd;
    }

    private void ObjectEaseEnd(GameObject go)
    {
    }

    /// <summary>
    /// Turns CanTouch off at once. ObjectEaseDelayEnd turns it on again when the tween finishes,
    /// 0.1 s + 0.4 s later for EaseEffect.
    /// </summary>
    private void ObjectEaseDelay(GameObject go, Vector3 v3, float delta)
    {
        SQYUIController.CanTouch = false;
        StartCoroutine(ObjectEaseDelayIE(go, v3, delta));
    }

    private IEnumerator ObjectEaseDelayIE(GameObject go, Vector3 v3, float delta)
    {
        yield return new WaitForSeconds(delta);
        MiniItween itween = MiniItween.MoveTo(go, v3, fDeltaTime, MiniItween.EasingType.EaseOutQuart);
        itween.myDelegateFuncWithObject += ObjectEaseDelayEnd;
    }

    /// <summary>
    /// Restores touch once a delayed move has finished.
    /// </summary>
    private void ObjectEaseDelayEnd(GameObject go)
    {
        SQYUIController.CanTouch = true;
    }
    #endregion
}
