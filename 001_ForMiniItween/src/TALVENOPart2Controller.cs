/*
 * Drives one menu-based section of a Unity UI in which the player manages pets: a team editor, a
 * pet box browser used in several modes, merge, evolution, skill learning, pet detail views and a
 * super evolution screen. Each sub-view is built on first use by a lazy property, parented here
 * and parked off to the right, and EaseEffect slides one view out while the next slides in. Two
 * enum fields form the state machine: mGameState is the screen now shown, and _mTempState records
 * which flow opened the pet box, so the PetBoxViewWillDisappear methods and OnBack know where to
 * send the user next. The base-class hooks build the menu on show, fill in its badges and run
 * tutorial steps, and on hide park and destroy every view; the lazy properties then recreate them
 * on the next visit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.adjust.sdk;

public partial class TALVENOPart2Controller : TALVENOPartBaseController
{
    /// <summary>
    /// Same value as the tag that popUpExtendTeamWindow passes as the first argument to
    /// CreateTitleAlertView; onBtnOk sends the extend request only for an alert whose alertTag is
    /// 1.
    /// </summary>
    private const int TRY_TO_EXTENDTEAM_WINDOW = 1;

    /// <summary>
    /// Same value as the tag given to the result alert in http_onReceieve, so pressing OK on that
    /// alert only hides it.
    /// </summary>
    private const int EXTENDTEAM_RESULT_WINDOW = 2;

    /// <summary>
    /// Built only in uiWillShowPart and has no lazy property, so it can be null before the part is
    /// first shown; OnClickPart2WithIndex and the ViewTo methods check it for that reason.
    /// </summary>
    private TALVENOMenuViewController menuView;

    /// <summary>
    /// Backing field for petETeamView. Hide and destroy code reads this field directly so that it
    /// never builds a view just to tear it down.
    /// </summary>
    private TALVENOPetTeamEController _petETeamView;

    private TALVENOPetBoxController _petBoxView;

    private TALVENOMergeController _mergeView;

    private TALVENOEvolutionController _evlView;

    private SQYUISkillController _uiSkillView;

    private TALVENOPetInformation _petInfoView;

    private SuperEVOManager _superEVO;

    /// <summary>
    /// Built and reused by ShowPetDataInfoView rather than by a lazy property. Unlike petInfoView,
    /// it shows PetData looked up by number rather than an owned Pet.
    /// </summary>
    QGPetInformation petDataInfoView;

    /// <summary>
    /// Inspector-assigned label. upDataPetBoxUI writes nothing unless this label and lab_PetNum are
    /// both assigned.
    /// </summary>
    [SerializeField]
    private MDSQYText lab_NewNum;

    [SerializeField]
    private MDSQYText lab_PetNum;

    [SerializeField]
    private GameObject go_RedBack;

    public int mPetWillChangeTeam = 0;

    public int mPetTeamWillChangeIndex = -1;

    /// <summary>
    /// Set to true when the team view opens from the menu and to false when a head pet is chosen
    /// for merging; this file only writes it.
    /// </summary>
    public bool bNeedClear = true;

    public int mMergeAddPetIndex = 0;

    public bool mMergeAddMore = false;

    /// <summary>
    /// The screen shown now. It selects the branch taken by getTitle, getRankTitle, OnBtnRank,
    /// OnBack and uiResetPart, and uiDidHiddenPart and uiResetPart set it back to IN_MENU.
    /// </summary>
    private VIEWSTATES mGameState;

    /// <summary>
    /// Return route. While the pet box is shown it holds the flow that opened it: IN_MERGE_1,
    /// IN_EVO1, IN_SKILL1, IN_SKILL2, IN_SKILL3, IN_SELL, IN_TEAM, IN_SUPER_EVO, or IN_MENU for
    /// plain browsing. While IN_LOOK1 is shown it holds IN_EVO2, the screen to go back to.
    /// </summary>
    private VIEWSTATES _mTempState;

    /// <summary>
    /// Parking spot 20 units to the right of this object. v3_InLocalPos below is the visible spot.
    /// Both use z -0.3, so a view that slides between them stays at the same depth.
    /// </summary>
    private Vector3 v3_OutLocalPos = new Vector3(20f, 0f, -0.3f);

    private Vector3 v3_InLocalPos = new Vector3(0f, 0f, -0.3f);

    /// <summary>
    /// Name of the pet on display. getTitle returns it while the state is IN_LOOK or IN_LOOK1.
    /// </summary>
    private string str_PetName;

    private SQYUIController uiCtrl;

    private PlayerController playerCtrl;

    private PetDataController petDtCtrl;

    /// <summary>
    /// Set in Awake and never cleared, so it refers to the most recently awakened instance.
    /// </summary>
    public static TALVENOPart2Controller part2Ctrl;

    /// <summary>
    /// Menu cells found by type while uiWillShowPart builds the menu. They stay null until then,
    /// and FreshPetBoxNumberUI checks this one before use.
    /// </summary>
    private TALVENOMenuCellController petBoxCellCtrl;

    private TALVENOMenuCellController petMergeCell;

    private TALVENOMenuCellController petSkillCell;

    private TALVENOMenuCellController petTeamCell;

    /// <summary>
    /// String-table ids that getTitle uses for the pet box, merge, evolution and skill titles.
    /// </summary>
    private int STRING_ID_PetBox = 1014;

    private int STRING_ID_Merge = 1015;

    private int STRING_ID_Evolution = 1016;

    private int STRING_ID_Skill = 1017;

    /// <summary>
    /// Lazy accessor shared by every team-view path: the first read builds the view, parents it
    /// here and parks it off screen. The setter only replaces the reference and leaves any old view
    /// in place.
    /// </summary>
    private TALVENOPetTeamEController petETeamView
    {
        get
        {
            // Unity's overloaded == also reports a destroyed object as null, so after
            // uiDidHiddenPart destroys the view, the next read builds a fresh one.
            if (this._petETeamView == null)
            {
                this._petETeamView = TALVENOPetTeamEController.CreatePetTeamE();
                // SetParent keeps the world position by default, so the localPosition on the next
                // line is what places the new view at the parking spot.
                this._petETeamView.transform.SetParent(base.transform);
                this._petETeamView.transform.localPosition = this.v3_OutLocalPos;
            }
            return this._petETeamView;
        }
        set
        {
            this._petETeamView = value;
        }
    }

    /// <summary>
    /// Lazy pet box accessor. One pet box instance serves every mode; callers switch it with
    /// SetBoxType before easing it in.
    /// </summary>
    private TALVENOPetBoxController petBoxView
    {
        get
        {
            if (this._petBoxView == null)
            {
                this._petBoxView = TALVENOPetBoxController.CreatePetBox();
                this._petBoxView.transform.SetParent(base.transform);
                this._petBoxView.transform.localPosition = this.v3_OutLocalPos;
            }
            return this._petBoxView;
        }
        set
        {
            this._petBoxView = value;
        }
    }

    /// <summary>
    /// Lazy merge view, built and parked the same way as the team view.
    /// </summary>
    private TALVENOMergeController mergeView
    {
        get
        {
            if (this._mergeView == null)
            {
                this._mergeView = TALVENOMergeController.CreateMerge();
                this._mergeView.transform.SetParent(base.transform);
                this._mergeView.transform.localPosition = this.v3_OutLocalPos;
            }
            return this._mergeView;
        }
        set
        {
            this._mergeView = value;
        }
    }

    /// <summary>
    /// Lazy evolution view, built and parked the same way as the team view.
    /// </summary>
    private TALVENOEvolutionController evlView
    {
        get
        {
            if (this._evlView == null)
            {
                this._evlView = TALVENOEvolutionController.CreateEvolution();
                this._evlView.transform.SetParent(base.transform);
                this._evlView.transform.localPosition = this.v3_OutLocalPos;
            }
            return this._evlView;
        }
        set
        {
            this._evlView = value;
        }
    }

    /// <summary>
    /// Lazy skill view, used for both skill steps; it is built and parked the same way.
    /// </summary>
    private SQYUISkillController uiSkillView
    {
        get
        {
            if (this._uiSkillView == null)
            {
                this._uiSkillView = SQYUISkillController.CreateSkillController();
                this._uiSkillView.transform.SetParent(base.transform);
                this._uiSkillView.transform.localPosition = this.v3_OutLocalPos;
            }
            return this._uiSkillView;
        }
        set
        {
            this._uiSkillView = value;
        }
    }

    /// <summary>
    /// Lazy detail view for an owned Pet. HiddenPetInfoView reads it through this property, so
    /// calling that method builds the view if none exists.
    /// </summary>
    private TALVENOPetInformation petInfoView
    {
        get
        {
            if (this._petInfoView == null)
            {
                this._petInfoView = TALVENOPetInformation.CreatePetInfo();
                this._petInfoView.transform.SetParent(base.transform);
                this._petInfoView.transform.localPosition = this.v3_OutLocalPos;
            }
            return this._petInfoView;
        }
        set
        {
            this._petInfoView = value;
        }
    }

    /// <summary>
    /// Lazy super evolution screen, built and parked the same way as the others.
    /// </summary>
    private SuperEVOManager SuperEVO
    {
        get
        {
            if (this._superEVO == null)
            {
                this._superEVO = SuperEVOManager.CreateSuperEVO();
                this._superEVO.transform.SetParent(base.transform);
                this._superEVO.transform.localPosition = this.v3_OutLocalPos;
            }
            return this._superEVO;
        }
        set
        {
            this._superEVO = value;
        }
    }

    /// <summary>
    /// Caches the shared UI, player and pet controllers and publishes this instance through
    /// part2Ctrl. Every other method here depends on these three references.
    /// </summary>
    private void Awake()
    {
        this.uiCtrl = SQYUIController.uiCtrlInstance;
        TALVENOPart2Controller.part2Ctrl = this;
        this.mGameState = VIEWSTATES.IN_MENU;
        this.playerCtrl = onApplicationLaunched.playerController;
        this.petDtCtrl = onApplicationLaunched.petController;
    }

    private void Start()
    {
        // Configures the Adjust SDK for the production environment with verbose logging and starts
        // it. This runs once per Start, before the pet count labels are filled in.
        AdjustConfig adjustConfig = new AdjustConfig("YOUR_ADJUST_APP_TOKEN", AdjustEnvironment.Production);
        adjustConfig.setStartAutomatically(true);
        adjustConfig.setLogLevel(AdjustLogLevel.Verbose);
        Adjust.start(adjustConfig);
        this.upDataPetBoxUI();
    }

    /// <summary>
    /// Writes the current pet count over the box capacity into lab_PetNum; for example, a count of
    /// 35 and ur_petBox of 50 give "35/50". If either label is missing, nothing is written.
    /// </summary>
    public void upDataPetBoxUI()
    {
        if (this.lab_NewNum != null && this.lab_PetNum != null)
        {
            this.lab_NewNum.text = "???";
            this.lab_PetNum.text = string.Concat(new object[]
			{
				"",
				this.petDtCtrl.getCurPetCount(),
				"/",
				this.playerCtrl.ur_petBox
			});
        }
    }

    /// <summary>
    /// Offers to extend the team only once, and only after guide step 300. The response handler is
    /// registered at the moment the prompt is shown; http_onReceieve removes itself after one
    /// reply, and a cancel removes it.
    /// </summary>
    public void popUpExtendTeamWindow()
    {
        // Both conditions must hold: the team has not been extended yet, and the user guide has
        // reached step 300 or later. Otherwise the call does nothing, so callers can invoke it
        // every time the team view opens.
        if (!this.petDtCtrl.hasBeenExtendedTeam && UserGuide.getInstance(false).data.curStep >= 300)
        {
            string tilte = StringsController.GetString(166);
            string content = StringsController.GetString(167);
            string btn_ok = StringsController.GetString(22);
            TALVENOAlertView av = TALVENOAlertView.CreateTitleAlertView(1, tilte, content, btn_ok, null);
            // The same onBtnOk handler serves both the prompt and the result alert; alertTag tells
            // them apart.
            av.myAlertViewBehaviour += new MDBaseAlertView.AlertViewBehaviour(this.onBtnOk);
            av.showView();
            TALVENONetController.netCtrlInstance.RegisterRespondMethod(new TALVENONetController.RespondEnd(this.http_onReceieve));
        }
    }

    /// <summary>
    /// Alert callback. OK on the prompt (tag 1) sends an EXTEND_TEAM_COUNT request with the player
    /// id and hides the alert. OK on any other alert only hides it. Cancel also drops the response
    /// handler, so no reply is awaited. VIEW_DID_HIDDEN destroys the alert's game object, so every
    /// alert is freed once its hide finishes.
    /// </summary>
    private void onBtnOk(MDAlertBehaviour ab, MDBaseAlertView alertView)
    {
        if (ab == MDAlertBehaviour.CLICK_OK)
        {
            if (alertView.alertTag == 1)
            {
                // The reply to this request arrives in http_onReceieve, which
                // popUpExtendTeamWindow registered when it showed the prompt.
                onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(RequestFactory.instanceHttpRequest(RequestType.EXTEND_TEAM_COUNT, new CommonParam(this.playerCtrl.ur_id)));
            }
            alertView.hiddenView();
        }
        else if (ab == MDAlertBehaviour.CLICK_CANCEL)
        {
            TALVENONetController.netCtrlInstance.DeleteRespondEventMethod(new TALVENONetController.RespondEnd(this.http_onReceieve));
            alertView.hiddenView();
        }
        else if (ab == MDAlertBehaviour.VIEW_DID_HIDDEN)
        {
            UnityEngine.Object.Destroy(alertView.gameObject);
        }
    }

    /// <summary>
    /// Handles the extend-team reply. It shows a success alert or a failure alert, both with tag 2,
    /// so neither one sends another request.
    /// </summary>
    private void http_onReceieve(object obj)
    {
        Conntecting.HiddenView();
        // Unregisters on the first reply so that the handler runs once for each prompt. The next
        // prompt registers it again.
        TALVENONetController.netCtrlInstance.DeleteRespondEventMethod(new TALVENONetController.RespondEnd(this.http_onReceieve));
        // Any other response type casts to null and takes the failure branch, as does a response
        // whose status is ERROR.
        ExtendTeamCountResponse ref_info = obj as ExtendTeamCountResponse;
        string _title = null;
        string _content = null;
        string _ok = null;
        if (ref_info != null && ref_info.status != Response.ERROR)
        {
            // The team view is refreshed only while it is on screen. Calling the lazy property in
            // any other state would build a hidden view for nothing.
            if (this.mGameState == VIEWSTATES.IN_TEAM)
            {
                this.petETeamView.re_initialized(ref_info);
            }
            _title = StringsController.GetString(170);
            _content = StringsController.GetString(168);
            _ok = StringsController.GetString(22);
        }
        else
        {
            _title = StringsController.GetString(171);
            _content = StringsController.GetString(169);
            _ok = StringsController.GetString(22);
        }
        TALVENOAlertView av = TALVENOAlertView.CreateTitleAlertView(2, _title, _content, _ok, null);
        av.myAlertViewBehaviour += new MDBaseAlertView.AlertViewBehaviour(this.onBtnOk);
        av.showView();
    }

    /// <summary>
    /// Opens the team view directly, with no slide. The flag passed to viewWillAppearAndInit is
    /// true only when the UI move status is pvp_P2. The menu, if it exists, is parked, and the
    /// extend-team prompt may follow.
    /// </summary>
    public void ViewToTeamWithOutEffect()
    {
        this.petETeamView.viewWillAppearAndInit(this.uiCtrl.mUIMoveStatus == SQYUIController.UIMOVE.pvp_P2);
        this.petETeamView.transform.localPosition = this.v3_InLocalPos;
        if (this.menuView != null)
        {
            this.menuView.transform.localPosition = this.v3_OutLocalPos;
        }
        this.mGameState = VIEWSTATES.IN_TEAM;
        this.uiCtrl.SetTopInfoActive(false);
        this.uiCtrl.freshCurrentTitleWithHidde();
        this.uiCtrl.freshCurrentSubTitleRank();
        this.uiCtrl.Title_Position(1);
        this.uiCtrl.SetBottomActive(false);
        this.uiCtrl.Title_Cur2Sub();
        this.popUpExtendTeamWindow();
    }

    /// <summary>
    /// Coroutine that waits the given number of seconds and then sets the background's visibility,
    /// passing 0.3 as the second argument.
    /// </summary>
    private IEnumerator showBackground(float time, bool show)
    {
        yield return new WaitForSeconds(time);
        this.uiCtrl.SetBackgroundActive(show, 0.3f);
        yield break;
    }

    /// <summary>
    /// Jumps straight to the pet box in sell mode, with no slide. Setting _mTempState to IN_SELL
    /// makes OnBack return to the menu.
    /// </summary>
    public void ViewToSellPetWithOutEffect()
    {
        this.petBoxView.SetBoxType(TALVENOPetBoxController.BOX_TYPE.SELL_TYPE);
        this.petBoxView.transform.localPosition = this.v3_InLocalPos;
        if (this.menuView != null)
        {
            this.menuView.transform.localPosition = this.v3_OutLocalPos;
        }
        this.uiCtrl.showRankButton(true);
        this.mGameState = VIEWSTATES.IN_PETBOX;
        this._mTempState = VIEWSTATES.IN_SELL;
        this.uiCtrl.freshCurrentTitleWithHidde();
        this.uiCtrl.freshCurrentSubTitleRank();
        this.uiCtrl.Title_Cur2Sub();
    }

    /// <summary>
    /// Same as the sell jump, but in merge mode. _mTempState IN_MERGE_1 makes a pet pick go to the
    /// merge view through PetBoxViewWillDisappearWithPet.
    /// </summary>
    public void ViewToMergePetWithOutEffect()
    {
        this.petBoxView.SetBoxType(TALVENOPetBoxController.BOX_TYPE.MERGE_TYPE);
        this.petBoxView.transform.localPosition = this.v3_InLocalPos;
        if (this.menuView != null)
        {
            this.menuView.transform.localPosition = this.v3_OutLocalPos;
        }
        this.uiCtrl.showRankButton(true);
        this.mGameState = VIEWSTATES.IN_PETBOX;
        this._mTempState = VIEWSTATES.IN_MERGE_1;
        this.uiCtrl.freshCurrentTitleWithHidde();
        this.uiCtrl.freshCurrentSubTitleRank();
        this.uiCtrl.Title_Cur2Sub();
    }

    /// <summary>
    /// Tap handler for the menu scroll list, hooked up in uiWillShowPart. It acts only while the
    /// menu is showing and only for an index within the list. For each cell type it picks the view
    /// and pet box mode, then records where the flow should return.
    /// </summary>
    private void OnClickPart2WithIndex(int index)
    {
        if (this.mGameState == VIEWSTATES.IN_MENU)
        {
            // Resets the pet box to the parking spot before any slide, so that it enters from the
            // same place every time.
            this.petBoxView.transform.localPosition = this.v3_OutLocalPos;
            if (this.menuView != null && this.menuView.menuList != null && this.menuView.menuList.GetScrollListCount() > index)
            {
                TALVENOMenuCellController ccclickAt = this.menuView.menuList.GetObjUseIndex(index).GetComponent<TALVENOMenuCellController>();
                if (ccclickAt != null)
                {
                    switch (ccclickAt.mMenuType)
                    {
                        case TALVENOMenuCellController.MENU_TYPE.MT_PET_TEAM:
                            // Clearing the move status to NONE makes a later OnBack from the team
                            // take the plain slide-back-to-menu branch instead of leaving the
                            // part.
                            this.uiCtrl.mUIMoveStatus = SQYUIController.UIMOVE.NONE;
                            this.bNeedClear = true;
                            this.petETeamView.viewWillAppearAndInit(false);
                            this.EaseEffect(this.petETeamView.gameObject, this.menuView.gameObject);
                            this.uiCtrl.SetTopInfoActive(false);
                            this.uiCtrl.Title_Position(1);
                            this.uiCtrl.showRankButton(true);
                            this.uiCtrl.SetBottomActive(false);
                            this.mGameState = VIEWSTATES.IN_TEAM;
                            this.popUpExtendTeamWindow();
                            break;
                        case TALVENOMenuCellController.MENU_TYPE.MT_MERGE:
                            this.petBoxView.SetBoxType(TALVENOPetBoxController.BOX_TYPE.MERGE_TYPE);
                            this.EaseEffect(this.petBoxView.gameObject, this.menuView.gameObject);
                            this.uiCtrl.showRankButton(true);
                            this.mGameState = VIEWSTATES.IN_PETBOX;
                            this._mTempState = VIEWSTATES.IN_MERGE_1;
                            break;
                        case TALVENOMenuCellController.MENU_TYPE.MT_EVOLUTION:
                            this.petBoxView.SetBoxType(TALVENOPetBoxController.BOX_TYPE.EVOLUTION_TYPE);
                            this.EaseEffect(this.petBoxView.gameObject, this.menuView.gameObject);
                            this.uiCtrl.showRankButton(true);
                            this.mGameState = VIEWSTATES.IN_PETBOX;
                            this._mTempState = VIEWSTATES.IN_EVO1;
                            break;
                        case TALVENOMenuCellController.MENU_TYPE.MT_SKILL_MERGE:
                            this.petBoxView.SetBoxType(TALVENOPetBoxController.BOX_TYPE.SKILL1_TYPE);
                            this.EaseEffect(this.petBoxView.gameObject, this.menuView.gameObject);
                            this.uiCtrl.showRankButton(true);
                            // Skill merge is the only mode that also calls OnBtnPets on the pet
                            // box right after switching its type.
                            this.petBoxView.OnBtnPets();
                            this.mGameState = VIEWSTATES.IN_PETBOX;
                            this._mTempState = VIEWSTATES.IN_SKILL1;
                            break;
                        case TALVENOMenuCellController.MENU_TYPE.MT_PET_BOX:
                            this.petBoxView.SetBoxType(TALVENOPetBoxController.BOX_TYPE.LOOK_TYPE);
                            this.EaseEffect(this.petBoxView.gameObject, this.menuView.gameObject);
                            this.uiCtrl.showRankButton(true);
                            this.mGameState = VIEWSTATES.IN_PETBOX;
                            // Browsing uses IN_MENU as the return route, so OnBack slides the menu
                            // back in, and a pet pick matches no branch in
                            // PetBoxViewWillDisappearWithPet.
                            this._mTempState = VIEWSTATES.IN_MENU;
                            break;
                        case TALVENOMenuCellController.MENU_TYPE.MT_SELL_PET:
                            this.petBoxView.SetBoxType(TALVENOPetBoxController.BOX_TYPE.SELL_TYPE);
                            this.EaseEffect(this.petBoxView.gameObject, this.menuView.gameObject);
                            this.uiCtrl.showRankButton(true);
                            this.mGameState = VIEWSTATES.IN_PETBOX;
                            this._mTempState = VIEWSTATES.IN_SELL;
                            break;
                        case TALVENOMenuCellController.MENU_TYPE.MT_SUPER_EVO:
                            this.SuperEVO.InitData();
                            this.EaseEffect(this.SuperEVO.gameObject, this.menuView.gameObject);
                            // Super evolution hides the rank button, unlike the pet box modes;
                            // while this state is active, OnBtnRank acts as Back.
                            this.uiCtrl.showRankButton(false);
                            this.mGameState = VIEWSTATES.IN_SUPER_EVO;
                            break;
                    }
                    // These title refreshes run after any cell found at the index, including a
                    // cell type the switch does not handle, in which case only the titles change.
                    this.uiCtrl.freshCurrentSubTitleRank();
                    this.uiCtrl.freshCurrentTitleWithHidde();
                    this.uiCtrl.Title_Cur2Sub();
                }
            }
        }
    }

    /// <summary>
    /// Opens the pet box over the super evolution screen to pick a pet. _mTempState IN_SUPER_EVO
    /// lets OnBack slide SuperEVO back in.
    /// </summary>
    public void SuperEVOSwitchPet()
    {
        this.petBoxView.SetBoxType(TALVENOPetBoxController.BOX_TYPE.SUPER_EVO);
        this.EaseEffect(this.petBoxView.gameObject, this.SuperEVO.gameObject);
        this.uiCtrl.showRankButton(true);
        this.mGameState = VIEWSTATES.IN_PETBOX;
        this._mTempState = VIEWSTATES.IN_SUPER_EVO;
        this.uiCtrl.freshCurrentSubTitleRank();
        this.uiCtrl.freshCurrentTitleWithHidde();
        this.uiCtrl.Title_Cur2Sub();
    }

    public void MergeUpgradeAndRefreshPetBox()
    {
        this.petBoxView.reloadPetBox();
    }

    /// <summary>
    /// Shows an owned pet's details. It asks ShowOne to build a display for the pet's number and
    /// fills the info view. It slides the view in only from the pet box or evolution step 2, and it
    /// always switches to IN_LOOK. _mTempState is left alone, so OnBack can tell an evolution
    /// origin from a pet box origin.
    /// </summary>
    public void ShowPetInfoView(Pet apet)
    {
        ShowOne.soInstance.GenerateEnemy(apet.number);
        this.petInfoView.updateInfoWithPet(apet);
        this.petInfoView.ShowPetInfo(apet.getGs());
        Vector3 outPosition = base.transform.position + this.v3_InLocalPos;
        outPosition.z = this.petInfoView.transform.position.z;
        this.str_PetName = apet.name;
        // From any other state the info view is filled but not moved, and the state still becomes
        // IN_LOOK.
        if (this.mGameState == VIEWSTATES.IN_PETBOX)
        {
            this.EaseEffect(this.petInfoView.gameObject, this.petBoxView.gameObject);
        }
        else if (this.mGameState == VIEWSTATES.IN_EVO2)
        {
            this.EaseEffect(this.petInfoView.gameObject, this.evlView.gameObject);
        }
        this.uiCtrl.SetTopInfoActive(false);
        this.mGameState = VIEWSTATES.IN_LOOK;
        this.uiCtrl.SetBackgroundActive(false, 0.3f);
        this.uiCtrl.SetBottomActive(false);
        this.uiCtrl.showRankButton(false);
        this.uiCtrl.bCanClickButtons = true;
        this.uiCtrl.Title_Cur2None();
        this.uiCtrl.freshCurrentTitleWithHidde();
    }

    /// <summary>
    /// Shows catalog data for a pet number rather than an owned pet. If getPetDataFromNum gives
    /// null, nothing happens. The QGPetInformation view is built once and reused, and it gets an
    /// illustration background only when the number is in dic_PetIllustrations.
    /// </summary>
    public void ShowPetDataInfoView(int number)
    {
        PetData petData = onApplicationLaunched.petController.getPetDataFromNum(number);
        if(petData != null)
        {
            this.str_PetName = petData.name;
            ShowOne.soInstance.GenerateEnemy(number);
            if (this.petDataInfoView == null)
            {
                this.petDataInfoView = QGPetInformation.CreatePetInfo();
                this.petDataInfoView.transform.SetParent(base.transform);
            }
            this.petDataInfoView.updateInfoWithPet(petData, false);
            PetIllustrationsData pid;
            if (onApplicationLaunched.petController.dic_PetIllustrations.TryGetValue(number, out pid))
            {
                this.petDataInfoView.CreateBackground(pid.describe);
            }
            // The view is parked every time. It slides in only from evolution step 2, which is
            // also the only case that records IN_EVO2 as the return route for OnBack.
            this.petDataInfoView.transform.localPosition = this.v3_OutLocalPos;
            if(this.mGameState == VIEWSTATES.IN_EVO2)
            {
                this.mGameState = VIEWSTATES.IN_LOOK1;
                this._mTempState = VIEWSTATES.IN_EVO2;
                this.EaseEffect(this.petDataInfoView.gameObject, this.evlView.gameObject);
            }
            this.uiCtrl.SetBackgroundActive(false, 0.3f);
            this.uiCtrl.SetBottomActive(false);
            this.uiCtrl.bCanClickButtons = true;
            this.uiCtrl.Title_Cur2Sub();
            this.uiCtrl.freshCurrentTitleWithHidde();
        }
    }

    /// <summary>
    /// Removes the ShowOne display and slides the owned-pet info view to the parking spot while
    /// keeping its current z. Both OnBack and uiResetPart use it on leaving IN_LOOK.
    /// </summary>
    public void HiddenPetInfoView()
    {
        ShowOne.soInstance.DeleteShowOne();
        Vector3 outPosition = base.transform.position + this.v3_OutLocalPos;
        outPosition.z = this.petInfoView.transform.position.z;
        this.uiCtrl.ObjectEase(this.petInfoView.gameObject, outPosition);
    }

    /// <summary>
    /// Opens the pet box from the team, merge step 2 or skill step 2. It first copies the current
    /// state into _mTempState so the matching disappear method can return there. For any other
    /// state nothing moves, but _mTempState is still overwritten and the titles and counts are
    /// refreshed.
    /// </summary>
    public void PetBoxViewWillAppear()
    {
        this._mTempState = this.mGameState;
        switch (this._mTempState)
        {
            case VIEWSTATES.IN_TEAM:
                // Team mode brings the bottom bar and top info back and resets the title position,
                // because the team view had hidden them.
                this.petBoxView.SetBoxType(TALVENOPetBoxController.BOX_TYPE.TEAM_TYPE);
                this.EaseEffect(this.petBoxView.gameObject, this.petETeamView.gameObject);
                this.petETeamView.didHiddenView();
                this.uiCtrl.SetBottomActive(true);
                this.mGameState = VIEWSTATES.IN_PETBOX;
                this.uiCtrl.SetTopInfoActive(true);
                this.uiCtrl.Title_Position(0);
                break;
            case VIEWSTATES.IN_MERGE_2:
                this.petBoxView.SetBoxType(TALVENOPetBoxController.BOX_TYPE.MERGE2_TYPE);
                this.EaseEffect(this.petBoxView.gameObject, this.mergeView.gameObject);
                this.mGameState = VIEWSTATES.IN_PETBOX;
                break;
            case VIEWSTATES.IN_SKILL2:
                this.petBoxView.SetBoxType(TALVENOPetBoxController.BOX_TYPE.SKILL2_TYPE);
                this.EaseEffect(this.petBoxView.gameObject, this.uiSkillView.gameObject);
                this.mGameState = VIEWSTATES.IN_PETBOX;
                this._mTempState = VIEWSTATES.IN_SKILL2;
                break;
        }
        this.uiCtrl.Title_Cur2Sub();
        this.uiCtrl.showRankButton(true);
        this.uiCtrl.freshCurrentSubTitleRank();
        this.petBoxView.FreshPetBoxNum();
        this.uiCtrl.freshCurrentTitleWithHidde();
    }

    /// <summary>
    /// Entry used by the skill view with the key "skill3". type must not be null, since Equals is
    /// called on it. Any other key only refreshes the titles and box count.
    /// </summary>
    public void PetBoxViewWillAppearType(string type)
    {
        if (type.Equals("skill3"))
        {
            this._mTempState = VIEWSTATES.IN_SKILL3;
            this.petBoxView.SetBoxType(TALVENOPetBoxController.BOX_TYPE.SKILL3_TYPE);
            this.EaseEffect(this.petBoxView.gameObject, this.uiSkillView.gameObject);
            this.mGameState = VIEWSTATES.IN_PETBOX;
        }
        this.uiCtrl.Title_Cur2Sub();
        this.uiCtrl.showRankButton(true);
        this.uiCtrl.freshCurrentSubTitleRank();
        this.petBoxView.FreshPetBoxNum();
        this.uiCtrl.freshCurrentTitleWithHidde();
    }

    /// <summary>
    /// Closes the pet box after a team edit. It restores mGameState from _mTempState, and only when
    /// that is IN_TEAM does it slide the team view back, reload its data and restore the team
    /// layout; otherwise it only refreshes titles.
    /// </summary>
    public void PetBoxViewWillDisappear()
    {
        this.mGameState = this._mTempState;
        VIEWSTATES tEMP_GAMESTATE = this._mTempState;
        if (tEMP_GAMESTATE == VIEWSTATES.IN_TEAM)
        {
            this.EaseEffect(this.petETeamView.gameObject, this.petBoxView.gameObject);
            this.petETeamView.UpdateTeamInfoFromPart2();
            if (this.uiCtrl.mUIMoveStatus == SQYUIController.UIMOVE.pvp_P2)
            {
                this.uiCtrl.showRankButton(false);
            }
            this.uiCtrl.SetBottomActive(false);
            this.uiCtrl.Title_Cur2Sub();
            this.uiCtrl.Title_Position(1);
            this.uiCtrl.SetTopInfoActive(false);
            this.uiCtrl.bCanClickButtons = true;
        }
        this.uiCtrl.freshCurrentSubTitleRank();
        this.uiCtrl.freshCurrentTitleWithHidde();
    }

    /// <summary>
    /// Passes the picked pet to the next step of the flow that opened the box. Merge 1 becomes
    /// merge 2 with this pet as the head, evolution 1 becomes evolution 2, and skill 1 becomes
    /// skill 2. For any other return route, mGameState simply becomes _mTempState and nothing
    /// moves.
    /// </summary>
    public void PetBoxViewWillDisappearWithPet(Pet aPet)
    {
        this.mGameState = this._mTempState;
        switch (this._mTempState)
        {
            case VIEWSTATES.IN_MERGE_1:
                this.EaseEffect(this.mergeView.gameObject, this.petBoxView.gameObject);
                this.mGameState = VIEWSTATES.IN_MERGE_2;
                this.bNeedClear = false;
                this.mergeView.updateWithHeadPet(aPet);
                this.uiCtrl.showRankButton(false);
                this.uiCtrl.Title_Cur2Sub();
                break;
            case VIEWSTATES.IN_EVO1:
                this.EaseEffect(this.evlView.gameObject, this.petBoxView.gameObject);
                this.uiCtrl.showRankButton(false);
                this.mGameState = VIEWSTATES.IN_EVO2;
                this.evlView.updateInformationWithPet(aPet);
                this.uiCtrl.Title_Cur2Sub();
                break;
            case VIEWSTATES.IN_SKILL1:
                this.EaseEffect(this.uiSkillView.gameObject, this.petBoxView.gameObject);
                this.mGameState = VIEWSTATES.IN_SKILL2;
                this.uiSkillView.UpdataUIWithPet(aPet);
                this.uiCtrl.showRankButton(false);
                this.uiCtrl.Title_Cur2Sub();
                break;
        }
        this.uiCtrl.freshCurrentTitleWithHidde();
    }

    /// <summary>
    /// Passes a list of picked material pets back to the merge view. It has an effect only when the
    /// pet box was opened from merge step 2.
    /// </summary>
    public void PetBoxViewWillDisappearPets(List<Pet> pets)
    {
        this.mGameState = this._mTempState;
        VIEWSTATES tEMP_GAMESTATE = this._mTempState;
        if (tEMP_GAMESTATE == VIEWSTATES.IN_MERGE_2)
        {
            this.EaseEffect(this.mergeView.gameObject, this.petBoxView.gameObject);
            this.mGameState = VIEWSTATES.IN_MERGE_2;
            this.mergeView.updateWithPetList(pets);
            this.uiCtrl.showRankButton(false);
            this.uiCtrl.Title_Cur2Sub();
        }
        this.uiCtrl.freshCurrentTitleWithHidde();
    }

    /// <summary>
    /// Passes a skill-learning result back to the skill view. obj must be a boxed bool; the cast
    /// fails on null or on any other type. Both IN_SKILL2 and IN_SKILL3 return to the IN_SKILL2
    /// screen. For any other route, nothing at all changes.
    /// </summary>
    public void PetBoxViewWillDisappearWithObject(object obj)
    {
        switch (this._mTempState)
        {
            case VIEWSTATES.IN_SKILL2:
                this.EaseEffect(this.uiSkillView.gameObject, this.petBoxView.gameObject);
                this.mGameState = VIEWSTATES.IN_SKILL2;
                this.uiSkillView.StudyNewSkillResponseWithResult((bool)obj);
                this.uiCtrl.showRankButton(false);
                this.uiCtrl.Title_Cur2Sub();
                break;
            case VIEWSTATES.IN_SKILL3:
                this.EaseEffect(this.uiSkillView.gameObject, this.petBoxView.gameObject);
                this.mGameState = VIEWSTATES.IN_SKILL2;
                this.uiSkillView.StudyNewSkillResponseWithResult((bool)obj);
                this.uiCtrl.showRankButton(false);
                this.uiCtrl.Title_Cur2Sub();
                break;
        }
    }

    public void FreshPetBoxNumberUI()
    {
        if(this.petBoxCellCtrl != null)
        {
            // The count shown on the pet box cell includes skill books; for example, 30 pets and 5
            // books in a box of 50 give "35/50". newPetCount goes into the first string.
            int mycount = this.petDtCtrl.ownedPetsArray.Count + this.petDtCtrl.ownedSkillBookArray.Count;
            string msg2 = string.Concat(new object[]
			{
				"",
				mycount,
				"/",
				this.playerCtrl.ur_petBox
			});
            this.petBoxCellCtrl.freshUIWithString(string.Concat(string.Empty, this.petDtCtrl.newPetCount), msg2);
        }
        // Reads the backing field so that counts are refreshed only in a pet box that already
        // exists.
        if (this._petBoxView != null)
        {
            this._petBoxView.FreshPetBoxNum();
        }
    }

    /// <summary>
    /// Subscribed in uiDidShowPart. When the helper's message hides during HS_WillEvolution, it
    /// points the guide at the evolution target.
    /// </summary>
    private void womanDidHidden()
    {
        if (TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_WillEvolution)
        {
            TALVENOHelpManager.self.showTargetWithKey(GUIDE_TARGET.GT_WillEvolution, false, 1f);
        }
    }

    /// <summary>
    /// The rank button acts per state. In the pet box and the team view it goes to their own
    /// ranking; on the super evolution screen it acts as Back. In every state the subtitle rank is
    /// refreshed afterwards.
    /// </summary>
    public override void OnBtnRank()
    {
        switch (this.mGameState)
        {
            case VIEWSTATES.IN_PETBOX:
                this.petBoxView.OnBtnRank();
                break;
            case VIEWSTATES.IN_TEAM:
                this.petETeamView.OnBtnRank();
                this.uiCtrl.freshCurrentTitleWithHidde();
                this.uiCtrl.showRankButton(true);
                this.uiCtrl.Title_Cur2Sub();
                break;
            case VIEWSTATES.IN_SUPER_EVO:
                this.OnBack();
                break;
        }
        this.uiCtrl.freshCurrentSubTitleRank();
    }

    /// <summary>
    /// Only the pet box and the team view supply a rank title; every other state returns an empty
    /// string.
    /// </summary>
    public override string getRankTitle()
    {
        switch (this.mGameState)
        {
            case VIEWSTATES.IN_PETBOX:
                return this.petBoxView.getRankTitle();
            case VIEWSTATES.IN_TEAM:
                return this.petETeamView.getRankTitle();
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Picks the header text for the current state. IN_LOOK and IN_LOOK1 show the stored pet name,
    /// and IN_SUPER_EVO asks SuperEVO. States with no branch, such as IN_MENU, IN_EVO1 and
    /// IN_SKILL1, fall back to string 2104.
    /// </summary>
    public override string getTitle()
    {
        string ret = string.Empty;
        if (this.mGameState == VIEWSTATES.IN_TEAM)
        {
            ret = this.petETeamView.getTitle();
        }
        else if (this.mGameState == VIEWSTATES.IN_PETBOX)
        {
            ret = StringsController.GetString(this.STRING_ID_PetBox);
        }
        else if (this.mGameState == VIEWSTATES.IN_MERGE_1 || this.mGameState == VIEWSTATES.IN_MERGE_2)
        {
            ret = StringsController.GetString(this.STRING_ID_Merge);
        }
        else if (this.mGameState == VIEWSTATES.IN_EVO2)
        {
            ret = StringsController.GetString(this.STRING_ID_Evolution);
        }
        else if (this.mGameState == VIEWSTATES.IN_SKILL2)
        {
            ret = StringsController.GetString(this.STRING_ID_Skill);
        }
        else
        {
            if (this.mGameState == VIEWSTATES.IN_LOOK)
            {
                return this.str_PetName;
            }
            if (this.mGameState == VIEWSTATES.IN_SUPER_EVO)
            {
                return this.SuperEVO.getTitleName();
            }
            if (this.mGameState == VIEWSTATES.IN_LOOK1)
            {
                return this.str_PetName;
            }
            return StringsController.GetString(2104);
        }
        return ret;
    }

    /// <summary>
    /// Runs when the part is about to be shown, and only when the UI move status is NONE. The first
    /// time, it builds the menu list from a set of cells, records four of them by menu type and
    /// hooks up the tap handler. Every time, it refreshes the upgrade, month card and pet box
    /// badges and locks scrolling while help is showing.
    /// </summary>
    public override void uiWillShowPart()
    {
        if (this.uiCtrl.mUIMoveStatus == SQYUIController.UIMOVE.NONE)
        {
            this.uiCtrl.Title_Cur2Super();
            if (this.menuView == null)
            {
                TALVENOMenuCells listCells = TALVENOMenuCells.CreateMenuCells();
                this.menuView = TALVENOMenuViewController.CreateMenuView();
                this.menuView.transform.SetParent(base.gameObject.transform);
                this.menuView.transform.localPosition = this.v3_InLocalPos;
                this.mGameState = VIEWSTATES.IN_MENU;
                // Each cell is added to the scroll list and placed at the slot position for its
                // index. The merge, skill and team cells must be found here, because the badge
                // code below calls them without a null check.
                for (int i = 0; i < listCells.goList.Count; i++)
                {
                    TALVENOMenuCellController ctrlLocal = listCells.goList[i].GetComponent<TALVENOMenuCellController>();
                    if (ctrlLocal.mMenuType == TALVENOMenuCellController.MENU_TYPE.MT_PET_BOX)
                    {
                        this.petBoxCellCtrl = ctrlLocal;
                    }
                    else if (ctrlLocal.mMenuType == TALVENOMenuCellController.MENU_TYPE.MT_MERGE)
                    {
                        this.petMergeCell = ctrlLocal;
                    }
                    else if (ctrlLocal.mMenuType == TALVENOMenuCellController.MENU_TYPE.MT_SKILL_MERGE)
                    {
                        this.petSkillCell = ctrlLocal;
                    }
                    else if (ctrlLocal.mMenuType == TALVENOMenuCellController.MENU_TYPE.MT_PET_TEAM)
                    {
                        this.petTeamCell = ctrlLocal;
                    }
                    this.menuView.menuList.AddScrollItem(listCells.goList[i]);
                    listCells.goList[i].transform.position = this.menuView.menuList.GetPos(i);
                }
                this.menuView.menuList.UpdateHeight(true);
                this.menuView.menuList.myOnTapDeletate += new TALVENOScrollView.OnTapDelegate(this.OnClickPart2WithIndex);
                TALVENOMemoryManager.Shared().CheckPrefbs(this.menuView.gameObject);
                // The CreateMenuCells container is destroyed only after the loop, which reads its
                // goList.
                UnityEngine.Object.Destroy(listCells.gameObject);
            }
            DragonTimer tCtrl = onApplicationLaunched.timerController;
            List<UpgradeInfo> infoList = tCtrl.getUpgradeInfo();
            UpgradeInfo upIText = null;
            UpgradeInfo upSText = null;
            // Scans the running upgrades. An entry with pty 1 feeds the merge cell, and one with
            // pty 2 or 3 feeds the skill cell. Only ty 1 or 2 count, and a later entry in the list
            // replaces an earlier one of the same group. An empty list leaves both cells without a
            // badge.
            if(infoList.Count > 0)
            {
                for(int i = 0; i < infoList.Count; i ++)
                {
                    if(infoList[i].pty == 1)
                    {
                        if(infoList[i].ty == 1)
                        {
                            upIText = infoList[i];
                        }
                        else if(infoList[i].ty == 2)
                        {
                            upIText = infoList[i];
                        }
                    }
                    else if(infoList[i].pty == 2 || infoList[i].pty == 3)
                    {
                        if(infoList[i].ty == 1)
                        {
                            upSText = infoList[i];
                        }
                        else if(infoList[i].ty == 2)
                        {
                            upSText = infoList[i];
                        }
                    }
                }
            }
            if(upIText != null)
            {
                // The string id is 1280 plus ty, so ty 1 gives 1281 and ty 2 gives 1282, with rt
                // as the value filled into the template.
                this.petMergeCell.freshUIWithString(TALVENO.Replace(1280 + upIText.ty, new object[] { upIText.rt }), TALVENOMenuCellController.MSG_TYPE.MSG_1);
            }
            else
            {
                this.petMergeCell.freshUIWithString(null, TALVENOMenuCellController.MSG_TYPE.NONE);
            }
            if (upSText != null)
            {
                this.petSkillCell.freshUIWithString(TALVENO.Replace(1280 + upSText.ty, new object[] { upSText.rt }), TALVENOMenuCellController.MSG_TYPE.MSG_1);
            }
            else
            {
                this.petSkillCell.freshUIWithString(null, TALVENOMenuCellController.MSG_TYPE.NONE);
            }
            if (this.playerCtrl.monthCard != null)
            {
                string _msg = null;
                // The month card's end time is converted from a Unix timestamp, formatted with the
                // pattern held in string 1386 and inserted into template 1381.
                string au = DateHelper.UnixTimeStampToDateTime(this.playerCtrl.monthCard.endTime, false).ToString(StringsController.GetString(1386));
                _msg = TALVENO.Replace(1381, new object[] { au });
                this.petTeamCell.freshUIWithString(_msg, TALVENOMenuCellController.MSG_TYPE.MSG_OverLoad);
            }
            else
            {
                this.petTeamCell.freshUIWithString(null, TALVENOMenuCellController.MSG_TYPE.NONE);
            }
            // Scrolling of the menu is turned off whenever the help manager reports that help is
            // showing, and back on otherwise.
            if (TALVENOHelpManager.self.needShowHelp())
            {
                this.menuView.menuList.b_MoveEnable = false;
            }
            else
            {
                this.menuView.menuList.b_MoveEnable = true;
            }
            this.FreshPetBoxNumberUI();
        }
    }

    /// <summary>
    /// Runs as the part begins to hide. Only views that already exist are told they are hidden, so
    /// nothing gets built here. From the team, the top info and title position are restored unless
    /// the move status is pvp_P2. Whenever an info or super evolution view exists, its display is
    /// removed and the background comes back.
    /// </summary>
    public override void uiWillHiddenPart()
    {
        if (this._petETeamView != null)
        {
            this._petETeamView.didHiddenView();
        }
        if (this._mergeView != null)
        {
            this._mergeView.didHiddenView();
        }
        if (this._evlView != null)
        {
            this._evlView.didHiddenView();
        }
        if (this.mGameState == VIEWSTATES.IN_TEAM)
        {
            // The property is safe to use here, because the team view is on screen in this state.
            this.petETeamView.willDisappearAndJudge();
            if (this.uiCtrl.mUIMoveStatus != SQYUIController.UIMOVE.pvp_P2)
            {
                this.uiCtrl.SetTopInfoActive(true);
                this.uiCtrl.Title_Position(0);
            }
        }
        if (this._petInfoView != null)
        {
            ShowOne.soInstance.DeleteShowOne();
            this.uiCtrl.SetBackgroundActive(true, 0.3f);
        }
        if (this.petDataInfoView != null)
        {
            ShowOne.soInstance.DeleteShowOne();
            this.uiCtrl.SetBackgroundActive(true, 0.3f);
        }
        if (this._superEVO != null)
        {
            if(QGPetInformation.me != null)
            {
                QGPetInformation.me.destory();
                ShowOne.soInstance.DeleteShowOne();
            }
            this.uiCtrl.SetBackgroundActive(true, 0.3f);
        }
    }

    /// <summary>
    /// Runs after the part is hidden. Every existing view is parked and the menu is put back in
    /// place, and then all of them are destroyed. The next visit therefore starts from IN_MENU,
    /// with uiWillShowPart rebuilding the menu and the lazy properties rebuilding the other views.
    /// </summary>
    public override void uiDidHiddenPart()
    {
        if(this._mergeView != null)
        {
            this._mergeView.transform.localPosition = this.v3_OutLocalPos;
        }
        if (this._petETeamView != null)
        {
            this._petETeamView.transform.localPosition = this.v3_OutLocalPos;
            if(this.uiCtrl.mUIMoveStatus != SQYUIController.UIMOVE.pvp_P2)
            {
                this.uiCtrl.SetTopInfoActive(true);
                this.uiCtrl.Title_Position(0);
            }
        }
        if(this._petBoxView != null)
        {
            this._petBoxView.transform.localPosition = this.v3_OutLocalPos;
        }
        if(this._evlView != null)
        {
            this._evlView.transform.localPosition = this.v3_OutLocalPos;
        }
        if(this._petInfoView != null)
        {
            this._petInfoView.transform.localPosition = this.v3_OutLocalPos;
            if(this.uiCtrl.mUIMoveStatus != SQYUIController.UIMOVE.pvp_P2)
            {
                this.uiCtrl.SetTopInfoActive(true);
            }
        }
        if(this.menuView != null)
        {
            this.menuView.transform.localPosition = this.v3_InLocalPos;
        }
        if(this._superEVO != null)
        {
            // Guarded by the backing field, so the property call here never builds a new super
            // evolution screen.
            this.SuperEVO.transform.localPosition = this.v3_OutLocalPos;
        }
        if(this.petDataInfoView != null)
        {
            this.petDataInfoView.transform.localPosition = this.v3_OutLocalPos;
        }
        // The backing fields are passed, not the properties, so that no view is built only to be
        // destroyed; null entries are skipped.
        this.SafeDestroyComponentGO(new object[]
		{
			this._petETeamView,
			this._petBoxView,
			this._uiSkillView,
			this._evlView,
			this._mergeView,
			this._petInfoView,
			this.menuView,
			this._superEVO,
            this.petDataInfoView
		});
        this.uiCtrl.showRankButton(false);
        this.mGameState = VIEWSTATES.IN_MENU;
    }

    /// <summary>
    /// Advances the tutorial when the part has finished showing. HS_WillEvolution clears the
    /// current help tool and has the helper say string 10009, with womanDidHidden called when it
    /// hides. HS_EvolutionEnd moves on to HS_TeamRank. HS_WillToPart2 moves on to HS_WillToTeam.
    /// HS_WillMerge only highlights its target.
    /// </summary>
    public override void uiDidShowPart()
    {
        switch (TALVENOHelpManager.self.helpIndex)
        {
            case TALVENO_HELP_STATE.HS_WillEvolution:
                BanHelpTool.Instance.Destroy();
                TALVENOHelpWoman.self.message = StringsController.GetString(10009);
                // The handler is added each time this case runs; nothing here removes it.
                TALVENOHelpWoman.self.myHelpDidHidden += new TALVENOHelpWoman.helpDidHidden(this.womanDidHidden);
                TALVENOHelpWoman.self.showTextWithAnimation(true, 1f);
                break;
            case TALVENO_HELP_STATE.HS_EvolutionEnd:
                TALVENOHelpManager.self.helpIndex = TALVENO_HELP_STATE.HS_TeamRank;
                TALVENOHelpManager.self.showTargetWithKey(GUIDE_TARGET.GT_WillToTeam, false, 1f);
                break;
            default:
                switch (TALVENOHelpManager.self.helpIndex)
                {
                    case TALVENO_HELP_STATE.HS_WillToPart2:
                        TALVENOHelpManager.self.helpIndex = TALVENO_HELP_STATE.HS_WillToTeam;
                        TALVENOHelpManager.self.showTargetWithKey(GUIDE_TARGET.GT_WillToTeam, false, 1f);
                        break;
                    case TALVENO_HELP_STATE.HS_WillMerge:
                        TALVENOHelpManager.self.showTargetWithKey(GUIDE_TARGET.GT_WillMerge, false, 1f);
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Returns to the menu from whatever screen is shown by sliding the menu in and the current
    /// view out. It then resets the state to IN_MENU and reruns uiDidShowPart so that the menu's
    /// tutorial targets are applied again. It always returns 1, whereas OnBack always returns 0.
    /// </summary>
    public override int uiResetPart()
    {
        if (this.mGameState == VIEWSTATES.IN_TEAM)
        {
            this.EaseEffect(this.menuView.gameObject, this.petETeamView.gameObject);
            this.petETeamView.willDisappearAndJudge();
            this.petETeamView.didHiddenView();
            this.uiCtrl.SetBottomActive(true);
            this.uiCtrl.SetTopInfoActive(true);
            this.uiCtrl.Title_Position(0);
            this.uiCtrl.Title_Cur2Super();
        }
        else if (this.mGameState == VIEWSTATES.IN_PETBOX)
        {
            // Leaving the pet box or merge step 2 this way sends an Adjust event and a Pangea
            // event through GooglePlusAccountManager.
            AdjustEvent adjustEvent = new AdjustEvent("ADJUST_EVENT_TOKEN_EVOLVE");
            Adjust.trackEvent(adjustEvent);
            GooglePlusAccountManager.doSendPangeaEvent(GooglePlusAccountManager.PANGEA_EVENTS.DT_TAP_EVOLVE, null, null);
            this.EaseEffect(this.menuView.gameObject, this.petBoxView.gameObject);
            this.uiCtrl.showRankButton(false);
            this.uiCtrl.Title_Cur2Super();
        }
        else if (this.mGameState == VIEWSTATES.IN_MERGE_2)
        {
            GooglePlusAccountManager.doSendPangeaEvent(GooglePlusAccountManager.PANGEA_EVENTS.DT_TAP_COMBINE, null, null);
            AdjustEvent adjustEvent = new AdjustEvent("ADJUST_EVENT_TOKEN_COMBINE");
            Adjust.trackEvent(adjustEvent);
            this.EaseEffect(this.menuView.gameObject, this.mergeView.gameObject);
            this.mergeView.didHiddenView();
            this.uiCtrl.showRankButton(false);
            this.uiCtrl.Title_Cur2Super();
        }
        else if (this.mGameState == VIEWSTATES.IN_EVO2)
        {
            this.EaseEffect(this.menuView.gameObject, this.evlView.gameObject);
            this.evlView.didHiddenView();
            this.uiCtrl.showRankButton(false);
        }
        else if (this.mGameState == VIEWSTATES.IN_SKILL2)
        {
            this.EaseEffect(this.menuView.gameObject, this.uiSkillView.gameObject);
            this.uiCtrl.showRankButton(false);
        }
        else if (this.mGameState == VIEWSTATES.IN_LOOK)
        {
            this.uiCtrl.SetTopInfoActive(true);
            this.uiCtrl.SetBackgroundActive(true, 0.3f);
            this.uiCtrl.SetBottomActive(true);
            // HiddenPetInfoView slides the info view out, and the menu follows after a 0.2 second
            // delay, matching EaseEffect's timing.
            this.HiddenPetInfoView();
            this.uiCtrl.ObjectEaseDelay(this.menuView.gameObject, base.transform.position + this.v3_InLocalPos, 0.2f);
        }
        else if (this.mGameState == VIEWSTATES.IN_SUPER_EVO)
        {
            this.EaseEffect(this.menuView.gameObject, this.SuperEVO.gameObject);
        }
        else if (this.mGameState == VIEWSTATES.IN_LOOK1)
        {
            this.uiCtrl.SetBackgroundActive(true, 0.3f);
            this.uiCtrl.SetBottomActive(true);
            this.EaseEffect(this.menuView.gameObject, this.petDataInfoView.gameObject);
        }
        this.FreshPetBoxNumberUI();
        this.uiCtrl.freshCurrentTitleWithHidde();
        this.uiCtrl.showRankButton(false);
        this.mGameState = VIEWSTATES.IN_MENU;
        this.uiDidShowPart();
        return 1;
    }

    /// <summary>
    /// Goes back one level according to mGameState and, for the pet box, according to _mTempState
    /// as well. Each branch slides the previous view back in and sets both states, so that the next
    /// Back continues the chain; for example, skill 2 goes to the pet box in skill 1 mode and then
    /// to the menu.
    /// </summary>
    public override int OnBack()
    {
        if (this.mGameState == VIEWSTATES.IN_TEAM)
        {
            // When the team view was entered through the P1_P2 or pvp_P2 move status, Back leaves
            // this part for part 0 instead of showing the menu. Only P1_P2 resets the move status
            // to NONE.
            if (this.uiCtrl.mUIMoveStatus == SQYUIController.UIMOVE.P1_P2)
            {
                this.uiCtrl.mUIMoveStatus = SQYUIController.UIMOVE.NONE;
                this.uiCtrl.SetBottomActive(true);
                this.petETeamView.willDisappearAndJudge();
                this.uiCtrl.ViewToPartWithIndex(0);
            }
            else if (this.uiCtrl.mUIMoveStatus == SQYUIController.UIMOVE.pvp_P2)
            {
                this.uiCtrl.SetBottomActive(true);
                this.petETeamView.willDisappearAndJudge();
                this.uiCtrl.ViewToPartWithIndex(0);
            }
            else
            {
                this.EaseEffect(this.menuView.gameObject, this.petETeamView.gameObject);
                this.FreshPetBoxNumberUI();
                this.uiCtrl.bCanClickButtons = true;
                this.petETeamView.willDisappearAndJudge();
                this.petETeamView.didHiddenView();
                this.uiCtrl.SetTopInfoActive(true);
                this.uiCtrl.Title_Position(0);
                this.uiCtrl.showRankButton(false);
                this.uiCtrl.SetBottomActive(true);
                this.uiCtrl.Title_Cur2Super();
                this.mGameState = VIEWSTATES.IN_MENU;
            }
        }
        else if (this.mGameState == VIEWSTATES.IN_PETBOX)
        {
            // A pet box opened from the team returns to the team view. The team is reloaded with
            // showCurPetTeam, and the route is cleared to IN_MENU.
            if (this._mTempState == VIEWSTATES.IN_TEAM)
            {
                this.EaseEffect(this.petETeamView.gameObject, this.petBoxView.gameObject);
                this.petETeamView.showCurPetTeam();
                this.uiCtrl.bCanClickButtons = true;
                this.uiCtrl.SetBottomActive(false);
                if (this.uiCtrl.mUIMoveStatus == SQYUIController.UIMOVE.pvp_P2)
                {
                    this.uiCtrl.showRankButton(false);
                }
                else
                {
                    this.uiCtrl.showRankButton(true);
                }
                this.uiCtrl.SetTopInfoActive(false);
                this.uiCtrl.Title_Position(1);
                this.uiCtrl.Title_Cur2Sub();
                this._mTempState = VIEWSTATES.IN_MENU;
                this.mGameState = VIEWSTATES.IN_TEAM;
                this.uiCtrl.freshCurrentSubTitleRank();
            }
            else if (this._mTempState == VIEWSTATES.IN_MENU || this._mTempState == VIEWSTATES.IN_MERGE_1 || this._mTempState == VIEWSTATES.IN_EVO1)
            {
                this.EaseEffect(this.menuView.gameObject, this.petBoxView.gameObject);
                this.FreshPetBoxNumberUI();
                this.uiCtrl.showRankButton(false);
                this.uiCtrl.Title_Cur2Super();
                this.mGameState = VIEWSTATES.IN_MENU;
                this._mTempState = VIEWSTATES.IN_MENU;
            }
            else if (this._mTempState == VIEWSTATES.IN_MERGE_2)
            {
                this.EaseEffect(this.mergeView.gameObject, this.petBoxView.gameObject);
                this.mergeView.ShowOnePet();
                this.mergeView.updateWithPetList(null);
                this.uiCtrl.showRankButton(false);
                this.uiCtrl.Title_Cur2Sub();
                this.mGameState = VIEWSTATES.IN_MERGE_2;
            }
            else if (this._mTempState == VIEWSTATES.IN_SELL)
            {
                this.EaseEffect(this.menuView.gameObject, this.petBoxView.gameObject);
                this.FreshPetBoxNumberUI();
                this.uiCtrl.showRankButton(false);
                this.uiCtrl.Title_Cur2Super();
                this._mTempState = VIEWSTATES.IN_MENU;
                this.mGameState = VIEWSTATES.IN_MENU;
            }
            else if (this._mTempState == VIEWSTATES.IN_SKILL1)
            {
                this.EaseEffect(this.menuView.gameObject, this.petBoxView.gameObject);
                this.FreshPetBoxNumberUI();
                this.uiCtrl.showRankButton(false);
                this.uiCtrl.Title_Cur2Super();
                this._mTempState = VIEWSTATES.IN_MENU;
                this.mGameState = VIEWSTATES.IN_MENU;
            }
            else if (this._mTempState == VIEWSTATES.IN_SKILL2 || this._mTempState == VIEWSTATES.IN_SKILL3)
            {
                this.EaseEffect(this.uiSkillView.gameObject, this.petBoxView.gameObject);
                this.FreshPetBoxNumberUI();
                this.uiCtrl.showRankButton(false);
                this.uiCtrl.Title_Cur2Sub();
                this.mGameState = VIEWSTATES.IN_SKILL2;
                this._mTempState = VIEWSTATES.IN_SKILL1;
            }
            else if (this._mTempState == VIEWSTATES.IN_SUPER_EVO)
            {
                this.EaseEffect(this.SuperEVO.gameObject, this.petBoxView.gameObject);
                this.FreshPetBoxNumberUI();
                this.uiCtrl.showRankButton(false);
                this.uiCtrl.Title_Cur2Sub();
                this.mGameState = VIEWSTATES.IN_SUPER_EVO;
            }
        }
        else if (this.mGameState == VIEWSTATES.IN_MERGE_2)
        {
            this.petBoxView.SetBoxType(TALVENOPetBoxController.BOX_TYPE.MERGE_TYPE);
            this.EaseEffect(this.petBoxView.gameObject, this.mergeView.gameObject);
            this.FreshPetBoxNumberUI();
            this.mergeView.resetMergeView();
            this.mergeView.didHiddenView();
            this.uiCtrl.Title_Cur2Sub();
            this.uiCtrl.showRankButton(true);
            this.mGameState = VIEWSTATES.IN_PETBOX;
            this._mTempState = VIEWSTATES.IN_MERGE_1;
        }
        else if (this.mGameState == VIEWSTATES.IN_EVO2)
        {
            this.EaseEffect(this.petBoxView.gameObject, this.evlView.gameObject);
            this.evlView.didHiddenView();
            this.mGameState = VIEWSTATES.IN_PETBOX;
            this.uiCtrl.Title_Cur2Sub();
            this.uiCtrl.showRankButton(true);
        }
        else if (this.mGameState == VIEWSTATES.IN_SKILL2)
        {
            this.petBoxView.SetBoxType(TALVENOPetBoxController.BOX_TYPE.SKILL1_TYPE);
            this.EaseEffect(this.petBoxView.gameObject, this.uiSkillView.gameObject);
            this.FreshPetBoxNumberUI();
            this.mGameState = VIEWSTATES.IN_PETBOX;
            this._mTempState = VIEWSTATES.IN_SKILL1;
            this.uiCtrl.Title_Cur2Sub();
            this.uiCtrl.showRankButton(true);
        }
        else if (this.mGameState == VIEWSTATES.IN_LOOK)
        {
            TALVENO.Log("===onBack===" + this._mTempState);
            this.HiddenPetInfoView();
            // Detail opened over evolution step 2 returns to the evolution view and sets the state
            // to IN_EVO1; in any other case the pet box slides back in with state IN_PETBOX. Both
            // slides wait 0.2 seconds.
            if (this._mTempState == VIEWSTATES.IN_EVO2)
            {
                this.uiCtrl.ObjectEaseDelay(this.evlView.gameObject, base.transform.position + this.v3_InLocalPos, 0.2f);
                this.evlView.ShowOneViewCurPet();
                this.mGameState = VIEWSTATES.IN_EVO1;
            }
            else
            {
                this.uiCtrl.ObjectEaseDelay(this.petBoxView.gameObject, base.transform.position + this.v3_InLocalPos, 0.2f);
                this.mGameState = VIEWSTATES.IN_PETBOX;
            }
            if (this._mTempState == VIEWSTATES.IN_TEAM)
            {
                // Coming from the team route, button clicks on the shared UI controller are
                // switched off.
                this.uiCtrl.bCanClickButtons = false;
            }
            this.uiCtrl.SetTopInfoActive(true);
            this.uiCtrl.SetBackgroundActive(true, 0.3f);
            this.uiCtrl.SetBottomActive(true);
            this.uiCtrl.showRankButton(true);
            this.uiCtrl.Title_Cur2Sub();
        }
        else if (this.mGameState == VIEWSTATES.IN_SUPER_EVO)
        {
            // The menu slides back and the state resets only when SuperEVO.onBack returns true;
            // when it returns false, only the title is refreshed.
            bool ret = this.SuperEVO.onBack();
            if (ret)
            {
                this.EaseEffect(this.menuView.gameObject, this.SuperEVO.gameObject);
                if(QGPetInformation.me != null)
                {
                    QGPetInformation.me.destory();
                    ShowOne.soInstance.DeleteShowOne();
                }
                this.FreshPetBoxNumberUI();
                this.uiCtrl.bCanClickButtons = true;
                this.uiCtrl.Title_Cur2Super();
                this.mGameState = VIEWSTATES.IN_MENU;
            }
        }
        else if (this.mGameState == VIEWSTATES.IN_LOOK1)
        {
            ShowOne.soInstance.DeleteShowOne();
            // Only the IN_EVO2 route slides the evolution view back and restores its states, but
            // ShowOneView on the evolution view runs in every case.
            if(this._mTempState == VIEWSTATES.IN_EVO2)
            {
                this.EaseEffect(this.evlView.gameObject, this.petDataInfoView.gameObject);
                this.mGameState = VIEWSTATES.IN_EVO2;
                this._mTempState = VIEWSTATES.IN_EVO1;
            }
            this.evlView.ShowOneView();
            this.uiCtrl.SetBackgroundActive(true, 0.3f);
            this.uiCtrl.Title_Cur2Sub();
            this.uiCtrl.SetBottomActive(true);
        }
        this.uiCtrl.freshCurrentTitleWithHidde();
        return 0;
    }

    /// <summary>
    /// Takes plain objects so that views of different component types can be passed in one call.
    /// The as-cast skips null and non-component entries, and Unity's overloaded != also skips
    /// components that are already destroyed. Clearing c only affects the local variable, so the
    /// caller's fields are left as they are.
    /// </summary>
    private void SafeDestroyComponentGO(params object[] css)
    {
        object[] array = css;
        for (int i = 0; i < array.Length; i++)
        {
            object obj = array[i];
            Component c = obj as Component;
            if (c != null)
            {
                UnityEngine.Object.Destroy(c.gameObject);
                UnityEngine.Object.Destroy(c);
                c = null;
            }
        }
    }

    /// <summary>
    /// Slides outObj to the parking spot at once and inObj to the visible spot after 0.2 seconds,
    /// both in world space from this object's position. For a part at the origin, out is (20, 0,
    /// -0.3) and in is (0, 0, -0.3). The view being shown is the first argument.
    /// </summary>
    private void EaseEffect(GameObject inObj, GameObject outObj)
    {
        this.uiCtrl.ObjectEase(outObj, base.transform.position + this.v3_OutLocalPos);
        this.uiCtrl.ObjectEaseDelay(inObj, base.transform.position + this.v3_InLocalPos, 0.2f);
    }
}
