/*
 * Runs the PVP screen as a state machine keyed on currMode, building each child view (primary,
 * search, rank, shop, information, contest, ready, result) on first use under moveRoot and easing
 * views in and out as the state changes. Most actions send a PVPDataManager request with a private
 * callback, and each callback first checks that currMode still matches the state the request came
 * from, so a late reply is ignored. onBack, onClickTitle, getTitleName and getTitleBtnName map
 * currMode to back steps and title text. A battle starts by storing team data in
 * PVPDataManager.PVPBattleData and loading the "Game" scene.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using JsonFx.Json;

public class PVPSystem : MonoBehaviour
{
	/// <summary>
	/// Singleton reference set in Awake; the static helpers DealSearch and the callbacks it passes
	/// rely on it.
	/// </summary>
	private static PVPSystem mInstance;
	public static PVPSystem Instance{ get{ return mInstance; } }

	/// <summary>
	/// Sets the singleton before anything else can read Instance, then runs a first data update so
	/// PVPDataManager state exists before Start and the first Update.
	/// </summary>
	void Awake() 
	{
		mInstance = this;
		PVPDataManager.Instance.UpdateData();
	}

	void Start()
	{
        // Configures and starts the analytics SDK in production mode with verbose logging; the
        // event calls elsewhere in this class depend on it having started.
        com.adjust.sdk.AdjustConfig adjustConfig = new com.adjust.sdk.AdjustConfig("{YOUR_ADJUST_APP_TOKEN}", com.adjust.sdk.AdjustEnvironment.Production);
        adjustConfig.setStartAutomatically(true);
        adjustConfig.setLogLevel(com.adjust.sdk.AdjustLogLevel.Verbose);
        com.adjust.sdk.Adjust.start(adjustConfig);
	}

	/// <summary>
	/// PVPDataManager is polled every frame, so its update work runs for as long as this component
	/// is enabled.
	/// </summary>
	void Update()
	{
		PVPDataManager.Instance.UpdateData();
	}

    public Transform moveRoot;

	private PVPPrimary mPrimary;
	private Searching mSearch;
	private PVPRank mRank;
	private PVPShop mShop;
	private PVPInformation mInfo;
	private PVPContest mContest;
	private PVPReady mReady;
	private PVPCalcView mCalc;
	private PVPDescribe mDescribe;
	private PVPRankDetail mRankDetail;
    private bool hasCountry = false;

	/// <summary>
	/// Only the visible case does anything; passing false leaves the current views and state
	/// untouched.
	/// </summary>
	public void SetVisible(bool visible)
	{
		if(visible)
		{
			ShowView();
			// The task prompt is skipped while the help flag is set, the same flag that lets a
			// search bypass the overload check.
			if(!PVPDataManager.Instance.IsPvPHelp)
			{
				ShowTaskPrompt();
			}
			GooglePlusAccountManager.doSendPangeaEvent(GooglePlusAccountManager.PANGEA_EVENTS.DT_TAP_NORMAL_PVP, null, null);
            com.adjust.sdk.AdjustEvent adjustEvent = new com.adjust.sdk.AdjustEvent("PVP_OPEN_EVENT_TOKEN");
            com.adjust.sdk.Adjust.trackEvent(adjustEvent);
		}
	}
	
	/// <summary>
	/// Copies the normal team into PVP team slot 0, then trims it to the member limit by removing
	/// at the limit index until it fits; if the limit were 5 and the copy had 7 members, index 5
	/// would be removed twice.
	/// </summary>
	void FillPVPTeam()
	{
        PetDataController dataController = onApplicationLaunched.petController;
        dataController.CopyTeam(TEAM_TYPE.TYPE_NORMAL, null, TEAM_TYPE.TYPE_PVP, out dataController.pvpTeam[0]);
		while(dataController.pvpTeam[0].team.Count > Consts.TEAM_MEMBER_COUNT)
		{
			dataController.pvpTeam[0].team.RemoveAt(Consts.TEAM_MEMBER_COUNT);
		}
	}
	
	/// <summary>
	/// Current screen state; almost every navigation method and network callback branches on it, so
	/// each transition must set it before easing views.
	/// </summary>
	private EPVPViewState mCurrMode;
	public EPVPViewState currMode{ get{ return mCurrMode; } set{ mCurrMode = value; } }

    /// <summary>
    /// Maps currMode to a localized title, defaulting to MainTitle for states without a case.
    /// </summary>
    public string getTitleName()
    {
        EPVPStringID sid = EPVPStringID.MainTitle;
        switch (currMode)
        {
            case EPVPViewState.Primary:
                sid = EPVPStringID.MainTitle;
                break;
            case EPVPViewState.Group:
                sid = EPVPStringID.GroupTitle;
                break;
            // Besides choosing the title, this case has the side effect of showing the rank button
            // each time the title is read in Rank state.
            case EPVPViewState.Rank:
                SQYUIController.uiCtrlInstance.showRankButton(true);
                sid = EPVPStringID.RankTitle;
                break;
            case EPVPViewState.RankDetail:
                sid = EPVPStringID.RankDetailTitle;
                break;
            case EPVPViewState.Shop:
                sid = EPVPStringID.ShopTitle;
                break;
            case EPVPViewState.Information:
                sid = EPVPStringID.InfoTitle;
                break;
            case EPVPViewState.Contest:
                sid = EPVPStringID.ContestTitle;
                break;
            case EPVPViewState.Describe:
                sid = EPVPStringID.LevelTitle;
                break;
            // For a shop pet preview the title is the pet name instead of a string ID, and the
            // next button is shown only while pets remain: with 3 pets and shopShowIndex 1, 3 > 2
            // shows it; at index 2 it is hidden.
            case EPVPViewState.ShopItem:
                bool show = showList.Count > shopShowIndex + 1;
                if (mPetInformation != null)
                    mPetInformation.ShowBtnNext = show;
                return currentPetName;
            default:
                break;
        }
        return StringsController.GetString((int)sid);
    }

    /// <summary>
    /// Text for the title button: next-pet in a shop preview, rank detail in Rank, and the main
    /// rank label in every other state.
    /// </summary>
    public string getTitleBtnName()
    {
        EPVPStringID sid = EPVPStringID.MainRankTitle;
        switch (currMode)
        {
            case EPVPViewState.ShopItem:
                sid = EPVPStringID.ShopShowNext;
                break;
            case EPVPViewState.Rank:
                sid = EPVPStringID.RankDetailBtn;
                break;
            default:
                break;
        }
        return StringsController.GetString((int)sid);
    }

    /// <summary>
    /// Performs one back step for the current state and returns true only for Primary and states
    /// with no case here; every handled step returns false.
    /// </summary>
    public bool onBack()
    {
        switch (currMode)
        {
            case EPVPViewState.Primary:
                return true;
            case EPVPViewState.Describe:
                currMode = EPVPViewState.Primary;
                GalbelixUtility.EaseEffect(mPrimary.gameObject, mDescribe.gameObject);
                break;
            case EPVPViewState.Rank:
                currMode = EPVPViewState.Primary;
                mPrimary.UpdateInfo(PVPDataManager.Instance.baseInfo);
                GalbelixUtility.EaseEffect(mPrimary.gameObject, mRank.gameObject);
                break;
            case EPVPViewState.RankDetail:
                currMode = EPVPViewState.Rank;
                mRank.list.UpdataCells();
                GalbelixUtility.EaseEffect(mRank.gameObject, mRankDetail.gameObject);
                break;
            // The team-view states (RankInfo, InfoTeam, ContestInfo, CalcInfo) close the friend
            // team view and return early without UpdateTitle; if no team view exists, they fall
            // through to UpdateTitle and return false with currMode unchanged.
            case EPVPViewState.RankInfo:
                if (FriendTeamView._fdteam != null)
                {
                    GalbelixUtility.EaseEffect(gameObject, FriendTeamView._fdteam.gameObject);
                    FriendTeamView._fdteam.destory();
                    currMode = EPVPViewState.Rank;
                    mRank.list.UpdataCells();
                    SQYUIController.uiCtrlInstance.SetTopInfoActive(false);
                    return false;
                }
                break;
            case EPVPViewState.Shop:
                GooglePlusAccountManager.doSendPangeaEvent(GooglePlusAccountManager.PANGEA_EVENTS.DT_TAP_PVP_SHOP, null, null);
                com.adjust.sdk.AdjustEvent adjustEvent = new com.adjust.sdk.AdjustEvent("PVP_SHOP_BACK_EVENT_TOKEN");
                com.adjust.sdk.Adjust.trackEvent(adjustEvent);
                currMode = EPVPViewState.Primary;
                GalbelixUtility.EaseEffect(mPrimary.gameObject, mShop.gameObject);
                break;
            // Leaving a pet preview: all children are parked first, then the preview object and
            // the shown model are destroyed and the shop is eased back in with no view to ease
            // out.
            case EPVPViewState.ShopItem:
                currMode = EPVPViewState.Shop;
                MoveOutAll();
                if (mPetInformation != null)
                {
                    if (mPetInformation.getCurrentPet() != null)
                    {
                        GooglePlusAccountManager.doSendPangeaEvent(GooglePlusAccountManager.PANGEA_EVENTS.DT_TAP_PVP_SHOP, "" + mPetInformation.getCurrentPet().id, null);
                    }
                    GameObject.Destroy(mPetInformation.gameObject);
                    mPetInformation = null;
                    ShowOne.soInstance.DeleteShowOne();
                }
                SQYUIController.uiCtrlInstance.SetBackgroundActive(true, 0.3f);
                SQYUIController.uiCtrlInstance.SetBottomActive(true);
                SQYUIController.uiCtrlInstance.showRankButton(false);
                GalbelixUtility.EaseEffect(mShop.gameObject, null);
                break;
            case EPVPViewState.Information:
                currMode = EPVPViewState.Primary;
                GalbelixUtility.EaseEffect(mPrimary.gameObject, mInfo.gameObject);
                break;
            case EPVPViewState.InfoTeam:
                if (FriendTeamView._fdteam != null)
                {
                    GalbelixUtility.EaseEffect(gameObject, FriendTeamView._fdteam.gameObject);
                    FriendTeamView._fdteam.destory();
                    currMode = EPVPViewState.Information;
                    mInfo.list.UpdataCells();
                    SQYUIController.uiCtrlInstance.SetTopInfoActive(false);
                    return false;
                }
                break;
            case EPVPViewState.Contest:
                currMode = EPVPViewState.Primary;
                GalbelixUtility.EaseEffect(mPrimary.gameObject, mContest.gameObject);
                break;
            case EPVPViewState.ContestInfo:
                if (FriendTeamView._fdteam != null)
                {
                    GalbelixUtility.EaseEffect(gameObject, FriendTeamView._fdteam.gameObject);
                    FriendTeamView._fdteam.destory();
                    currMode = EPVPViewState.Contest;
                    mContest.list.UpdataCells();
                    SQYUIController.uiCtrlInstance.SetTopInfoActive(false);
                    return false;
                }
                break;
            // Returning to Calc keeps the title, background and bottom bar hidden because the
            // result view covers the screen.
            case EPVPViewState.CalcInfo:
                if (FriendTeamView._fdteam != null)
                {
                    GalbelixUtility.EaseEffect(gameObject, FriendTeamView._fdteam.gameObject);
                    FriendTeamView._fdteam.destory();
                    currMode = EPVPViewState.Calc;
                    SQYUIController.uiCtrlInstance.SetTopInfoActive(false);
                    SQYUIController.uiCtrlInstance.SetBottomActive(false);
                    SQYUIController.uiCtrlInstance.Title_Cur2None();
                    return false;
                }
                break;
            default:
                return true;
        }
        UpdateTitle();
        return false;
    }

    /// <summary>
    /// Refreshes the shared title bar after a state change; called after most transitions so the
    /// title reflects the new currMode.
    /// </summary>
    public void UpdateTitle()
    {
        SQYUIController.uiCtrlInstance.Title_Cur2Sub();
        SQYUIController.uiCtrlInstance.freshCurrentTitleWithHidde();
        SQYUIController.uiCtrlInstance.freshCurrentSubTitleRank();
    }

    /// <summary>
    /// Title button handler: in a shop preview it advances to the next pet and returns false
    /// without a title refresh, in Rank it opens the detail view, and otherwise it only refreshes
    /// the title.
    /// </summary>
    public bool onClickTitle()
    {
        switch (currMode)
        {
            case EPVPViewState.ShopItem:
                ShowNext();
                return false;
            case EPVPViewState.Rank:
                ShowRankDetail();
                break;
            default:
                break;
        }
        UpdateTitle();
        return true;
    }

	/// <summary>
	/// Refreshes the primary view with PVP team slot 0, returning true only when the primary screen
	/// is current.
	/// </summary>
	public bool UpdateTeamInfo()
	{
		if(currMode == EPVPViewState.Primary)
		{
            mPrimary.InitGroup(onApplicationLaunched.petController.pvpTeam[0]);
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Creates the primary view once and wires its click handler; its data is reloaded from
	/// baseInfo on every call before it is shown.
	/// </summary>
	private void ShowView()
	{
		if(mPrimary == null)
		{
			mPrimary = PVPPrimary.CreatePrimary();
			mPrimary.OnClick = OnPrimaryClicked;
			mPrimary.transform.parent = moveRoot;
			mPrimary.transform.localPosition = Vector3.zero;
		}
		mPrimary.InitData(PVPDataManager.Instance.baseInfo);
		ShowPrimary();
	}
	
	/// <summary>
	/// The clicked index is cast straight to EPVPViewState, so button indexes must equal the enum
	/// values; any other value only logs an error.
	/// </summary>
	public void OnPrimaryClicked(int index)
	{
		EPVPViewState state = (EPVPViewState)index;
		switch(state)
		{
			case EPVPViewState.Group:
			OnBtnSelectPet();
			break;
			case EPVPViewState.Searching:
			OnClickSearch(true);
			break;
			case EPVPViewState.Rank:
			OnClickRank();
			break;
			case EPVPViewState.Shop:
			OnClickShop();
			break;
			case EPVPViewState.Information:
			OnClickInformation();
			break;
			case EPVPViewState.Contest:
			OnClickContest();
			break;
			case EPVPViewState.Describe:
			OnClickDescribe();
			break;
			default:
			Debug.LogError("PVP Primary Click Index Error!");
			break;
		}
	}
	
	private void OnBtnSelectPet()
	{
        SQYUIController.uiCtrlInstance.PVPViewToTeam();
	}
	
	/// <summary>
	/// search is true for a first search, paid with baseInfo.costStone, and false for a re-search
	/// from the ready view, which needs at least 5 ur_stone. The overload check is skipped while
	/// the help flag is set.
	/// </summary>
	private void OnClickSearch(bool search)
	{
		if(!PVPDataManager.Instance.IsPvPHelp && OverLoadIsMax())
		{
			return;
		}
        if (search)
        {
			if(PVPDataManager.Instance.baseInfo.costStone > onApplicationLaunched.playerController.ur_stone)
			{
                UIPrompt.ShowErrorPrompt(16781, null);
				return;
			}
        }
		else
		{
			if(5 > onApplicationLaunched.playerController.ur_stone)
			{
                UIPrompt.ShowErrorPrompt(16781, null);
				return;
			}
		}

		// reSearch records which kind of search this was; SetCostStone and DealSearch read it
		// later.
		reSearch = !search;
		ShowSearching(true);
		// searchInfo is cleared before the request so GotoReady can tell whether a fresh result
		// arrived.
		PVPDataManager.Instance.searchInfo = null;
		PVPDataManager.RequestPVPSearchInfo(SearchCallBack, search);
        GooglePlusAccountManager.doSendPangeaEvent(GooglePlusAccountManager.PANGEA_EVENTS.DT_TAP_PVP_OPPONENT_SEARCH, null, null);
        com.adjust.sdk.AdjustEvent adjustEvent = new com.adjust.sdk.AdjustEvent("PVP_SEARCH_EVENT_TOKEN");
        com.adjust.sdk.Adjust.trackEvent(adjustEvent);
	}

    /// <summary>
    /// Handles the overload alerts: OK or cancel hides the alert, OK on tag 20 also opens the stone
    /// shop, and the alert object is destroyed once its hide finishes.
    /// </summary>
    private void AlertViewBehaviour(MDAlertBehaviour ab, MDBaseAlertView alert)
    {
        int tag = alert.alertTag;
        switch (ab)
        {
            case MDAlertBehaviour.CLICK_OK:
                alert.hiddenView();
                if (tag == 20)
                {
                    SQYUIController.uiCtrlInstance.ViewToStoneShop();
                }
                break;
            case MDAlertBehaviour.CLICK_CANCEL:
                alert.hiddenView();
                break;
            case MDAlertBehaviour.VIEW_DID_HIDDEN:
                Destroy(alert.gameObject);
                break;
        }
    }
	
	private void OnClickRank()
	{
		PVPDataManager.RequestPVPRankInfo(RankCallBack);
	}
	
	/// <summary>
	/// When the gold finger flag hides the shop, only an error prompt is shown and no request is
	/// made.
	/// </summary>
	private void OnClickShop()
	{
		if(GoldFingerManager.getInstance().hidePVPShop)
		{
            UIPrompt.ShowErrorPrompt(16792, null);
		}
		else
		{
			PVPDataManager.RequestPVPShopInfo(ShopCallBack);
		}
	}
	
	private void OnClickInformation()
	{
		if(OverLoadIsMax())
		{
			return;
		}
		PVPDataManager.RequestPVPInformation(InformationCallBack);
	}
	
	private void OnClickContest()
	{
		if(OverLoadIsMax())
		{
			return;
		}
		PVPDataManager.RequestPVPContestInfo(ContestCallBack);
	}
	
	/// <summary>
	/// Returns true and shows an alert when the PVP team's overload exceeds the player's allowance,
	/// e.g. teamOverload 30 plus ur_load 10 against a team overload of 45. Tag 21 is used when a
	/// month card exists and tag 20 otherwise; only tag 20 leads to the stone shop on OK.
	/// </summary>
	private bool OverLoadIsMax()
	{
		PlayerController player = onApplicationLaunched.playerController;
		PetTeam team = onApplicationLaunched.petController.pvpTeam[0];
		if(player.teamOverload + player.ur_load < team.currentTeamOverload) 
		{
            if (onApplicationLaunched.playerController.monthCard != null)
            {
                TALVENOAlertView alert = TALVENOAlertView.CreateAlertView(21, TALVENO.YEStrings(1391, 1050, 1059));
                alert.myAlertViewBehaviour += AlertViewBehaviour;
                alert.showView();
            }
            else
            {
                TALVENOAlertView alert = TALVENOAlertView.CreateAlertView(20, TALVENO.YEStrings(1385, 1072, 1059));
                alert.myAlertViewBehaviour += AlertViewBehaviour;
                alert.showView();
            }
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Opens the description view from Primary only; the view is created and made visible once,
	/// then reused.
	/// </summary>
	private void OnClickDescribe()
	{
		if(currMode == EPVPViewState.Primary)
		{
			currMode = EPVPViewState.Describe;
			if(mDescribe == null)
			{
				mDescribe = GalbelixLoadPrefab.GetPrefabClass<PVPDescribe>();
				mDescribe.transform.parent = moveRoot;
				mDescribe.transform.localPosition = Vector3.zero;
				mDescribe.SetVisible(true);
			}
			SQYUIController.uiCtrlInstance.SetBackgroundActive(true, 0.3f);
			SQYUIController.uiCtrlInstance.SetBottomActive(true);
            SQYUIController.uiCtrlInstance.showRankButton(false);
            UpdateTitle();
			GalbelixUtility.EaseEffect(mDescribe.gameObject, mPrimary.gameObject);
		}
	}
	
	/// <summary>
	/// Resets to the primary screen: every child under moveRoot is parked first, then only the
	/// primary view is eased in.
	/// </summary>
	public void ShowPrimary()
	{
		currMode = EPVPViewState.Primary;
		mPrimary.UpdateInfo(PVPDataManager.Instance.baseInfo);
		SQYUIController.uiCtrlInstance.SetBackgroundActive(true, 0.3f);
		SQYUIController.uiCtrlInstance.SetBottomActive(true);
        SQYUIController.uiCtrlInstance.showRankButton(hasCountry);
        UpdateTitle();
        MoveOutAll();
        GalbelixUtility.EaseEffect(mPrimary.gameObject, null);
	}
	
	/// <summary>
	/// Called from RankCallBack after the rank data arrives; the caller eases the rank view in and
	/// primary out.
	/// </summary>
	private void ShowRank()
	{
		currMode = EPVPViewState.Rank;
		if(mRank == null)
		{
			mRank = GalbelixLoadPrefab.GetPrefabClass<PVPRank>();
			mRank.OnClickItem = ShowRankInfo;
			mRank.transform.parent = moveRoot;
			mRank.transform.localPosition = Vector3.zero;
		}
		mRank.SetVisible(true);
		SQYUIController.uiCtrlInstance.SetBackgroundActive(true, 0.3f);
		SQYUIController.uiCtrlInstance.SetBottomActive(true);
        SQYUIController.uiCtrlInstance.showRankButton(false);
        UpdateTitle();
	}
	
	/// <summary>
	/// Opens an opponent's team from the rank list. Item index maps to rank list entry index + 1,
	/// so tapping item 0 reads entry 1. Any open team view is destroyed first.
	/// </summary>
	public void ShowRankInfo(int index)
	{
		if(currMode == EPVPViewState.Rank)
		{
			currMode = EPVPViewState.RankInfo;
			if(FriendTeamView._fdteam != null)
			{
				FriendTeamView._fdteam.destory();
			}
            FriendList _fl = PVPDataManager.Instance.rankInfo.list[index + 1].petTeam;
            if (_fl != null)
            {
                FriendTeamView.getInstance(_fl);
                GalbelixUtility.EaseEffect(null, gameObject);
            }
		}
	}
	
	/// <summary>
	/// Always switches to RankDetail; the view is built once and refreshed with ShowView on each
	/// call.
	/// </summary>
	public void ShowRankDetail()
	{
		currMode = EPVPViewState.RankDetail;
		if(mRankDetail == null)
		{
			mRankDetail = GalbelixLoadPrefab.GetPrefabClass<PVPRankDetail>();
			mRankDetail.transform.parent = moveRoot;
			mRankDetail.transform.localPosition = Vector3.zero;
		}
		mRankDetail.ShowView();
		GalbelixUtility.EaseEffect(mRankDetail.gameObject, mRank.gameObject);
	}
	
	private void ShowInformation()
	{
		currMode = EPVPViewState.Information;
		if(mInfo == null)
		{
			mInfo = GalbelixLoadPrefab.GetPrefabClass<PVPInformation>();
			mInfo.OnClickRevenge = ClickRevenge;
			mInfo.OnClickItem = ClickInfo;
			mInfo.transform.parent = moveRoot;
			mInfo.transform.localPosition = Vector3.zero;
		}
		mInfo.SetVisible(true);
		SQYUIController.uiCtrlInstance.SetBackgroundActive(true, 0.3f);
		SQYUIController.uiCtrlInstance.SetBottomActive(true);
        SQYUIController.uiCtrlInstance.showRankButton(false);
        UpdateTitle();
	}
	
	/// <summary>
	/// Revenge is offered only on lost defences or lost revenges. revengeIndex is stored for
	/// InfoRevengeCallBack; without gifts the ready data is fetched from the server, otherwise the
	/// ready view opens at once.
	/// </summary>
	private void ClickRevenge(int index)
	{
		if(PVPSaveInformation.Instance.information != null && PVPSaveInformation.Instance.information.Count > index)
		{
			PVPInformationItemData data = PVPSaveInformation.Instance.information[index];
			if(data.state == EPVPInfoItemState.DefendLose || data.state == EPVPInfoItemState.RevengeLose)
			{
				revengeIndex = index;
                if (data.gifts == null || data.gifts.Count == 0)
					PVPDataManager.RequestPVPInfoRevenge(InfoRevengeCallBack, data.player.playerID);
                else
				    ShowReadyForRevenge(data);
			}
		}
	}
	
	/// <summary>
	/// Index of the information entry whose detail popup is open, read by InfoDeal when a popup
	/// button is pressed.
	/// </summary>
	private int infoIndex = -1;
	/// <summary>
	/// The popup's second button (add friend) is enabled only for Defend entries.
	/// </summary>
	private void ClickInfo(int index)
	{
		if(PVPSaveInformation.Instance.information != null && PVPSaveInformation.Instance.information.Count > index)
		{
			PVPInformationItemData data = PVPSaveInformation.Instance.information[index];
			TeamDetailInfo detail = TeamDetailInfo.ShowDetailInfo(data.petTeam);
			detail.OnClick = InfoDeal;
			infoIndex = index;
			detail.SetSecondItem(StringsController.GetString(16670), data.type == EPVPInfoType.Defend);
		}
	}
	
	/// <summary>
	/// Re-checks infoIndex against the current list because the list can change while the popup is
	/// open.
	/// </summary>
	private void InfoDeal(EDealType type)
	{
		if(PVPSaveInformation.Instance.information != null && PVPSaveInformation.Instance.information.Count > infoIndex)
		{
			PVPInformationItemData data = PVPSaveInformation.Instance.information[infoIndex];
			if(data != null)
			{
				switch(type)
				{
				case EDealType.Info:
					ShowInfoDetail(data.petTeam);
					break;
				case EDealType.Other:
					PVPDataManager.RequestPVPAddFriend(data.player.playerID);
					break;
				}
			}
		}
	}

    /// <summary>
    /// Shows a team from the information list only while in Information; a null team leaves
    /// currMode as InfoTeam with no view shown.
    /// </summary>
    void ShowInfoDetail(FriendList _info)
	{
		if(currMode == EPVPViewState.Information)
		{
			currMode = EPVPViewState.InfoTeam;
			if(FriendTeamView._fdteam != null)
			{
				FriendTeamView._fdteam.destory();
            }
            if (_info != null)
            {
                FriendTeamView.getInstance(_info);
			    GalbelixUtility.EaseEffect(null, gameObject);
            }
		}
	}
	
	private void ShowContest()
	{
		currMode = EPVPViewState.Contest;
		if(mContest == null)
		{
			mContest = GalbelixLoadPrefab.GetPrefabClass<PVPContest>();
			mContest.OnClickItem = ClickContest;
			mContest.transform.parent = moveRoot;
			mContest.transform.localPosition = Vector3.zero;
		}
		mContest.SetVisible(true);
		SQYUIController.uiCtrlInstance.SetBackgroundActive(true, 0.3f);
		SQYUIController.uiCtrlInstance.SetBottomActive(true);
        SQYUIController.uiCtrlInstance.showRankButton(false);
        UpdateTitle();
	}
	
	/// <summary>
	/// HasInfo reports whether ready data for the chosen contest slot is cached; if not and its
	/// Value is positive, it is requested with that value, otherwise the cached data is shown
	/// directly.
	/// </summary>
	private void ClickContest(int index)
	{
		PVPContestInfo.pos = index;
		KeyValuePair<bool, int> info = PVPDataManager.Instance.contestInfo.HasInfo();
		if(!info.Key)
		{
			if(info.Value > 0)
			{
				PVPDataManager.RequestPVPContestReady(ContestReadyCallBack, info.Value);
			}
		}
		else
		{
			ContestReadyCallBack();
		}
	}
	
	/// <summary>
	/// Handles the contest popup: Info shows the friend's team, Other starts the ready view if the
	/// player has enough ur_coin for the fight cost.
	/// </summary>
	private void ContestDeal(EDealType type)
	{
		int index = PVPContestInfo.pos;
		PVPContestInfo info = PVPDataManager.Instance.contestInfo;
		PVPContestReadyData data = null;
		int playerID = info.friend[PVPContestInfo.pos].player.playerID;
		if(index < 0 || info == null || info.friend == null || index >= info.friend.Count || !info.data.TryGetValue(playerID, out data))
		{
			return;
		}
		
		switch(type)
		{
		case EDealType.Info:
			ShowContestInfo(playerID);
			break;
		case EDealType.Other:
			if(CheckPower(data.info.power))
			{
				ShowReadyForFriend(data);
			}
			break;
		}
	}
	
	/// <summary>
	/// Returns false and opens the shop with the cost filled into the tip's '#' when power exceeds
	/// ur_coin; e.g. power 50 with 30 coins blocks the fight.
	/// </summary>
	private bool CheckPower(int power)
	{
		if(power > onApplicationLaunched.playerController.ur_coin)
		{
			string tip = StringsController.GetString(16679);
			if(!string.IsNullOrEmpty(tip))
			{
				TALVENOPart1Controller.part1Instance.GotoShop(tip.Replace("#", power.ToString()));
			}
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Builds a team view from the cached contest ready data for this player ID.
	/// </summary>
	private void ShowContestInfo(int id)
	{
		if(currMode == EPVPViewState.Contest)
		{
			currMode = EPVPViewState.ContestInfo;
			if(FriendTeamView._fdteam != null)
			{
				FriendTeamView._fdteam.destory();
			}
			FriendList de = new FriendList();
			de.pets = PVPDataManager.Instance.contestInfo.data[id].petList.ToArray();
            if (de != null)
            {
                FriendTeamView.getInstance(de);
                GalbelixUtility.EaseEffect(null, gameObject);
            }
		}
	}
	
	/// <summary>
	/// The three ready variants differ only in the state set, the data converted by TransToReady
	/// and the view eased out; each clears toBattle so a new battle tap is accepted.
	/// </summary>
	private void ShowReady()
	{
		currMode = EPVPViewState.Ready;
		if(mReady == null)
		{	
			mReady = PVPReady.CreateReady();
			mReady.OnClick = OnReadyClicked;
			mReady.transform.parent = moveRoot;
			mReady.transform.localPosition = Vector3.zero;
		}
		toBattle = false;
		mReady.InitData(PVPDataManager.Instance.TransToReady(PVPDataManager.Instance.searchInfo));
		SQYUIController.uiCtrlInstance.Title_Cur2None();
		SQYUIController.uiCtrlInstance.SetBackgroundActive(false, 0.3f);
		SQYUIController.uiCtrlInstance.SetBottomActive(false);
		GalbelixUtility.EaseEffect(mReady.gameObject, mSearch.gameObject);
	}
	
	private void ShowReadyForFriend(PVPContestReadyData _data)
	{
		currMode = EPVPViewState.ContestReady;
		if(mReady == null)
		{	
			mReady = PVPReady.CreateReady();
			mReady.OnClick = OnReadyClicked;
			mReady.transform.parent = moveRoot;
			mReady.transform.localPosition = Vector3.zero;
		}
		toBattle = false;
		mReady.InitData(PVPDataManager.Instance.TransToReady(_data));
		SQYUIController.uiCtrlInstance.Title_Cur2None();
		SQYUIController.uiCtrlInstance.SetBackgroundActive(false, 0.3f);
		SQYUIController.uiCtrlInstance.SetBottomActive(false);
		GalbelixUtility.EaseEffect(mReady.gameObject, mContest.gameObject);
	}
	
	private void ShowReadyForRevenge(PVPInformationItemData _data)
	{
		currMode = EPVPViewState.RevengeReady;
		if(mReady == null)
		{	
			mReady = PVPReady.CreateReady();
			mReady.OnClick = OnReadyClicked;
			mReady.transform.parent = moveRoot;
			mReady.transform.localPosition = Vector3.zero;
		}
		toBattle = false;
		mReady.InitData(PVPDataManager.Instance.TransToReady(_data));
		SQYUIController.uiCtrlInstance.Title_Cur2None();
		SQYUIController.uiCtrlInstance.SetBackgroundActive(false, 0.3f);
		SQYUIController.uiCtrlInstance.SetBottomActive(false);
		GalbelixUtility.EaseEffect(mReady.gameObject, mInfo.gameObject);
	}
	
	/// <summary>
	/// Ready view buttons: indexes 0 to 5 scan a hidden opponent slot, 10 re-searches, 11 goes back
	/// and 12 starts the battle.
	/// </summary>
	private void OnReadyClicked(int index)
	{
		int opIndex = index;
		switch(opIndex)
		{
		case 0:
		case 1:
		case 2:
		case 3:
		case 4:
		case 5:
			ScanMore(index);
			break;
		case 10:
			OnClickSearch(false);
			break;
		case 11:
			ReadyBack();
			break;
		case 12:
			GotoBattle();
			break;
		default:
			Debug.LogError("PVP Ready Click Index Error!");
			break;
		}
	}
	
	/// <summary>
	/// Records whether the first search was free; re-search costs are ignored so the back prompt
	/// keeps the text for the original search.
	/// </summary>
	public void SetCostStone(int cost)
	{
		if(!reSearch)
		{
			free = cost <= 0;
		}
	}
	
	/// <summary>
	/// Contest and revenge ready views return to their lists directly; a search ready view asks for
	/// confirmation first and returns early, and any other state rebuilds the primary view.
	/// </summary>
	private void ReadyBack()
	{
		switch(currMode)
		{
		case EPVPViewState.ContestReady:
			currMode = EPVPViewState.Contest;
			if(mContest != null)
			{
				GalbelixUtility.EaseEffect(mContest.gameObject, mReady.gameObject);
			}
			break;
		case EPVPViewState.RevengeReady:
			currMode = EPVPViewState.Information;
			if(mInfo != null)
			{
				GalbelixUtility.EaseEffect(mInfo.gameObject, mReady.gameObject);
			}
			break;
		case EPVPViewState.Ready:
            // free picks which confirmation text is shown; SureBack runs the actual return.
            UIPrompt.ShowDealPrompt(StringsController.GetString(16771), StringsController.GetString(free ? 16772 : 16773), SureBack);
			return;
		default:
			ShowView();
			break;
		}
		SQYUIController.uiCtrlInstance.SetBackgroundActive(true, 0.3f);
		SQYUIController.uiCtrlInstance.SetBottomActive(true);
        SQYUIController.uiCtrlInstance.showRankButton(hasCountry);
        UpdateTitle();
	}
	
	/// <summary>
	/// On confirmation, tells the server the ready state is abandoned and eases back to the primary
	/// view.
	/// </summary>
	private void SureBack(bool sure)
	{
		if(sure)
		{
			currMode = EPVPViewState.Primary;
			PVPDataManager.RequestPVPReadyBack();
			if(mPrimary != null)
			{
				GalbelixUtility.EaseEffect(mPrimary.gameObject, mReady.gameObject);
			}
			SQYUIController.uiCtrlInstance.SetBackgroundActive(true, 0.3f);
			SQYUIController.uiCtrlInstance.SetBottomActive(true);
            SQYUIController.uiCtrlInstance.showRankButton(hasCountry);
            UpdateTitle();
		}
	}
	
	private void ScanMore(int index)
	{
		PVPDataManager.RequestPVPScanMore(ScanMoreCallBack, index);
	}
	
    /// <summary>
    /// State for the shop preview, search kind, pending revenge and battle start, shared between
    /// the click handlers and their network callbacks.
    /// </summary>
    private bool HasCountryFighting = false;
    private TALVENOPetInformation mPetInformation = null;
    private string currentPetName;
    private bool goReady = false;
    private bool reSearch = false;
    public int revengeIndex = -1;
    public bool free = false;
    private bool toBattle = false;
	private void GotoBattle()
	{
		// toBattle guards against a double tap starting two battle requests. It is cleared again
		// when a ready view is shown, or when the power check fails.
		if(!toBattle)
		{
			toBattle = true;
			PVPContestReadyData data = null;
			// A contest fight is recognised by a Friend ready type whose otherID is in the cached
			// contest data; it needs a server battle request first, and everything else goes
			// straight to ReadyToBattle.
			if(PVPDataManager.Instance.readyInfo.type == EPVPBattleType.Friend &&
			   PVPDataManager.Instance.contestInfo.data.TryGetValue(PVPDataManager.Instance.readyInfo.otherID, out data))
			{
				if(CheckPower(data.info.power))
				{
					PVPDataManager.RequestPVPContestBattle(ContestBattleCallBack, data.info.player.playerID);
				}
				else
				{
					toBattle = false;
				}
			}
			else
			{
				ReadyToBattle();
			}
		}
	}
	
	/// <summary>
	/// Packs the ready teams, gifts and bead count into the static battle data, backs up data for
	/// the battle type, then leaves for the battle scene.
	/// </summary>
	private void ReadyToBattle()
	{
        LeaderboardItem tempData = new LeaderboardItem();
        tempData.p = PVPDataManager.Instance.readyInfo.petList.ToArray();
        tempData.s = PVPDataManager.Instance.readyInfo.gifts.ToArray();
        tempData.trick_point = PVPDataManager.Instance.readyInfo.bead;
		PVPBackupData.Backup(PVPDataManager.Instance.readyInfo.type);
		PVPDataManager.PVPBattleData = tempData;

		LoadScense();
	}

    /// <summary>
    /// Frees menu textures and memory before and after loading the "Game" scene; battleType 2 is
    /// written to player prefs and the new-level reward callback is removed before the load.
    /// </summary>
    private void LoadScense()
    {
        if (PrefbsController.pbCtroller != null)
        {
            foreach (Texture2D tex2d in PrefbsController.pbCtroller.lst_ToGameRelease)
            {
				if(tex2d != null)
				{
                	Resources.UnloadAsset(tex2d);
				}
            }
            PrefbsController.pbCtroller.lst_ToGameRelease.Clear();
        }
        SXImage.UnloadUnusedTexture2D();
        Performance.getInstance().showCurrentStamp("Start to load level");

        BanBattle.g_B_UseBall = false;
        onApplicationLaunched.playerController.prefs.battleType = 2;
        TALVENOPart1Controller.part1Instance.unRegisterNewLevelRewardCallBack();
        EmptyLoad.Load("Game");
        RemoveAssetIfSplit.rmSplit.releaseMemory("Menu2_");
        Resources.UnloadUnusedAssets();

        Performance.getInstance().showCurrentStamp("End to load level");
        System.GC.Collect();
    }
	
	/// <summary>
	/// Called from ShopCallBack after shop data arrives; buy and item taps are wired once when the
	/// view is first built.
	/// </summary>
	private void ShowShop()
	{
		currMode = EPVPViewState.Shop;
		if(mShop == null)
		{
			mShop = GalbelixLoadPrefab.GetPrefabClass<PVPShop>();
			mShop.transform.parent = moveRoot;
			mShop.OnClickBuy = BuyShopItem;
			mShop.OnClickItem = ShowShopItem;
			mShop.transform.localPosition = Vector3.zero;
		}
		mShop.SetVisible(true);
		SQYUIController.uiCtrlInstance.SetBackgroundActive(true, 0.3f);
		SQYUIController.uiCtrlInstance.SetBottomActive(true);
        SQYUIController.uiCtrlInstance.showRankButton(false);
        UpdateTitle();
	}
	
	/// <summary>
	/// Opens a preview only from the Shop state and only for an index within the current shop item
	/// list.
	/// </summary>
	private void ShowShopItem(int index)
	{
		PVPShopData data = PVPDataManager.Instance.shopInfo;
		if(currMode == EPVPViewState.Shop && data != null && data.items != null && data.items.Count > index)
		{
            GeneralDebugger.ConsoleDebug("ShowShopItem => " + index);
			PVPShopItemData info = PVPSaveInformation.Instance.GetShopItem(data.items[index]);
			if(info != null && info.param != null)
			{
                ShowShopItemInfo(info.type, info.param);
			}
		}
	}
	
	/// <summary>
	/// The chosen item is kept in the item field for SureBuyItem. Items with several params open a
	/// chooser; a single HeLa item is first checked against the player's honor level.
	/// </summary>
	private void BuyShopItem(int index)
	{
		PVPShopData data = PVPDataManager.Instance.shopInfo;
		if(data != null && data.items != null && data.items.Count > index)
		{
            GeneralDebugger.ConsoleDebug("BuyShopItem => " + index);
			PVPShopItemData info = PVPSaveInformation.Instance.GetShopItem(data.items[index]);
			if(info != null && info.param != null)
			{
				item = info;
				if(info.param.Count > 1)
				{
					PVPShopBuyArray array = GalbelixLoadPrefab.GetPrefabClass<PVPShopBuyArray>();
					if(array != null)
					{
						array.OnClicked = SureBuyItem;
						array.ShowList(info);
						array.transform.localPosition = Vector3.back * 8;
					}
				}
				else
				{
                    GeneralDebugger.ConsoleDebug("---" + info.minLevel + "  " + PVPDataManager.Instance.baseInfo.score + "   " + info.type);
					if(info.type == EPVPShopType.HeLa &&
					   !CkeckHeLa(info.minLevel))
					{
						string tip = StringsController.GetString(16775);
						PVPLevelInfo level = null;
						// The error is shown only when both the tip text and the level entry
						// exist; in every case a failed level check returns before the buy dialog
						// opens.
						if(!string.IsNullOrEmpty(tip) && PVPDataManager.levelInfo.TryGetValue(info.minLevel, out level))
						{
							tip = tip.Replace("#", level.name);
							UIPrompt.ShowErrorPrompt(tip, null);
						}
						return;
					}
					PVPShopBuyOne one = GalbelixLoadPrefab.GetPrefabClass<PVPShopBuyOne>();
					if(one != null)
					{
						one.OnClicked = SureBuyItem;
						one.InitItem(info);
						one.transform.localPosition = Vector3.back * 8;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Returns false when baseInfo is missing, otherwise compares the honor level derived from
	/// score with the item's minimum.
	/// </summary>
	private bool CkeckHeLa(int _level)
	{
        if(PVPDataManager.Instance.baseInfo != null && PVPDataManager.GetHonorLevel(PVPDataManager.Instance.baseInfo.score) >= _level)
		{
			return true;
		}
		return false;
	}
	
    /// <summary>
    /// Pet IDs of the item being previewed and the position shown; ShowNext moves through them and
    /// getTitleName uses them to show the next button.
    /// </summary>
    private List<int> showList = new List<int>();
    private int shopShowIndex = -1;
    /// <summary>
    /// A single param between 3000 and 5000, exclusive, is shown as a skill description, e.g. 3200;
    /// any other list starts a pet preview from its first entry.
    /// </summary>
    private void ShowShopItemInfo(EPVPShopType type, List<int> param)
	{
		switch(type)
		{
		case EPVPShopType.Pet:
		case EPVPShopType.FivePets:
		case EPVPShopType.HeLa:
			if(param.Count == 1 && param[0] > 3000 && param[0] < 5000)
			{
                TALVENOSkillDescriptionView skillDesView = TALVENOSkillDescriptionView.CreateSkillDesView();
				skillDesView.alertTag = 100;
                skillDesView.UpdataUIWithSkillID(param[0],SKILL_DES_TYPE.NONE);
                skillDesView.myAlertViewBehaviour += AlertViewBehaviourEnd;
                skillDesView.showView();
			}
			else
			{
				showList = param;
				shopShowIndex = -1;
				ShowNext();
			}
			break;
		}
	}
	
	/// <summary>
	/// Advances to the next pet; when none remain it calls onBack, which returns from ShopItem to
	/// the shop. Only the first pet shown from Shop changes the state and swaps views, later ones
	/// update the preview in place.
	/// </summary>
	private void ShowNext()
	{
		if(showList != null)
		{
			if(showList.Count > shopShowIndex + 1)
			{
				++shopShowIndex;
				int petID = showList[shopShowIndex];
				if(ShowTargetPet(petID) && currMode == EPVPViewState.Shop)
				{
					currMode = EPVPViewState.ShopItem;
					GalbelixUtility.EaseEffect(mPetInformation.gameObject, mShop.gameObject);
					SQYUIController.uiCtrlInstance.SetBackgroundActive(false, 0.3f);
					SQYUIController.uiCtrlInstance.SetBottomActive(false);
					SQYUIController.uiCtrlInstance.Title_Cur2None();
                    SQYUIController.uiCtrlInstance.freshCurrentTitleWithHidde();
                    SQYUIController.uiCtrlInstance.freshCurrentSubTitleRank();
				}
			}
			else
			{
				onBack();
			}
		}
	}
	
	/// <summary>
	/// Returns false when the ID converts to no pet, leaving the current preview as it is; the info
	/// view is created once and reused.
	/// </summary>
	private bool ShowTargetPet(int num)
	{
        Pet p = onApplicationLaunched.petController.converToPetUnSafe(num);
		if(p != null)
		{
            if (mPetInformation == null)
            {
                mPetInformation = TALVENOPetInformation.CreatePetInfo();
                mPetInformation.transform.parent = moveRoot;
            }
			mPetInformation.updateInfoWithPet(p);
			mPetInformation.ShowPetInfo((int)p.getGs());
            ShowOne.soInstance.GenerateEnemy(num);
			return true;
		}
		return false;
	}
	
    /// <summary>
    /// Skill description alert: OK is ignored, cancel hides tag 100 views, and the view is
    /// destroyed once hidden.
    /// </summary>
    private void AlertViewBehaviourEnd(MDAlertBehaviour ab, MDBaseAlertView alertView)
    {
        int tag = alertView.alertTag;
        switch (ab)
        {
            case MDAlertBehaviour.CLICK_OK:
                break;
            case MDAlertBehaviour.CLICK_CANCEL:
                if (tag == 100) alertView.hiddenView();
                break;
            case MDAlertBehaviour.VIEW_DID_HIDDEN:
                GameObject.Destroy(alertView.gameObject);
                break;
        }
    }

    private PVPShopItemData item = null;
    /// <summary>
    /// Button index 1 confirms; coin items are checked against ur_coin, all others against honor.
    /// The request params are [item id, count].
    /// </summary>
    private void SureBuyItem(int index, int count)
	{
		bool buy = index == 1;
		GeneralDebugger.ConsoleDebug("Buy    => " + buy);
		if(buy && item != null)
		{
			if(item.useCoin)
			{
				if(item.price > onApplicationLaunched.playerController.ur_coin)
				{
					string tipS = StringsController.GetString(16736);
					if(!string.IsNullOrEmpty(tipS))
					{
						TALVENOPart1Controller.part1Instance.GotoShop(tipS.Replace("#", item.price.ToString()));
					}
					return ;
				}
			}
			else
			{
				if(item.price > PVPDataManager.Instance.baseInfo.honor)
				{
					UIPrompt.ShowErrorPrompt(16735, null);
                    return;
				}
			}
			GeneralDebugger.ConsoleDebug("==> " + JsonWriter.Serialize(item));
			List<int> param = new List<int>();
			param.Add(item.id);
			param.Add(count);
			PVPDataManager.RequestPVPShopBuy(ShopBuyCallBack, param);
		}
	}
	
	/// <summary>
	/// Shows the success prompt only when buy data came back; closing it refreshes the shop and
	/// primary views.
	/// </summary>
	private void BuySucceed()
	{
		if(PVPDataManager.Instance.buyInfo != null)
		{
			UIPrompt.ShowErrorPrompt(16738, UpdateShopInfo);
		}
	}
	
	void UpdateShopInfo()
	{
		mShop.list.UpdataCells();
		mShop.UpdateInfo();
		mPrimary.UpdateInfo(PVPDataManager.Instance.baseInfo);
	}
	
	/// <summary>
	/// The search view is built once; showing it records the start time that SearchCallBack uses
	/// for the minimum display time.
	/// </summary>
	public void ShowSearching(bool show)
	{
		if(mSearch == null)
		{
			mSearch = Searching.CreateSearch();
			mSearch.OnClickBack = SearchingBack;
			mSearch.transform.parent = moveRoot;
			mSearch.transform.localPosition = Vector3.zero;
		}
        mSearch.Show = show;
        if (show)
        {
            currMode = EPVPViewState.Searching;
            MoveOutAll();
            SQYUIController.uiCtrlInstance.Title_Cur2None();
            SQYUIController.uiCtrlInstance.SetBottomActive(false);
            GalbelixUtility.EaseEffect(mSearch.gameObject, null);
            searchTime = Time.realtimeSinceStartup;
        }
	}
	
	/// <summary>
	/// Cancels the search on the server and returns to the primary screen.
	/// </summary>
	private void SearchingBack()
	{
		PVPDataManager.RequestPVPReadyBack();
		ShowSearching(false);
		ShowPrimary();
	}
	
	/// <summary>
	/// Does nothing without result data. The result view is rebuilt on each call because its type
	/// depends on the win flag.
	/// </summary>
	public void ShowCalc()
	{
		if(PVPDataManager.Instance.calcInfo != null)
		{
			currMode = EPVPViewState.Calc;
			if(mCalc != null)
			{
				GameObject.Destroy(mCalc.gameObject);
			}
			mCalc = PVPCalcView.CreateCalcView(PVPDataManager.Instance.calcInfo.win);
			mCalc.OnClick = ClickCalc;
			mCalc.transform.parent = moveRoot;
			mCalc.transform.localPosition = Vector3.zero;
			mCalc.InitView(PVPDataManager.Instance.calcInfo);
			SQYUIController.uiCtrlInstance.SetBackgroundActive(false, 0.3f);
			SQYUIController.uiCtrlInstance.SetBottomActive(false);
			SQYUIController.uiCtrlInstance.Title_Cur2None();
            MoveOutAll();
			GalbelixUtility.EaseEffect(mCalc.gameObject, null);
		}
	}
	
	/// <summary>
	/// Result view buttons: 1 picks a message, 2 shows the opponent team, 3 closes the result.
	/// </summary>
	private void ClickCalc(int index)
	{
		int opIndex = index;
		switch(opIndex)
		{
		case 1:
			ChangeMsg();
			break;
		case 2:
			ShowTeamInfo();
			break;
		case 3:
			EndCalc();
			break;
		}
	}
	
	private void ChangeMsg()
	{
		PVPCalcMsg msg = GalbelixLoadPrefab.GetPrefabClass<PVPCalcMsg>();
		msg.transform.parent = mCalc.transform;
		msg.transform.localPosition = Vector3.back * 6;
		msg.OnClickItem = SelectMsg;
		msg.ShowView(mCalc.calcType, mCalc.MsgID);
	}
	
	private void SelectMsg(int msgID)
	{
		mCalc.SetBoxInfo(msgID);
	}
	
	private void ShowTeamInfo()
	{
		if(currMode == EPVPViewState.Calc)
		{
			currMode = EPVPViewState.CalcInfo;
			if(PVPDataManager.Instance.calcInfo != null && PVPDataManager.Instance.calcInfo.info != null)
			{
				if(FriendTeamView._fdteam != null)
				{
					FriendTeamView._fdteam.destory();
				}
				FriendTeamView.getInstance(PVPDataManager.Instance.calcInfo.info);
				GalbelixUtility.EaseEffect(null, gameObject);
			}
		}
	}
	
	/// <summary>
	/// Revenge results send no message; other results send [info ID, chosen message ID, opponent
	/// ur_id]. The primary view and task prompt are shown before the result view is destroyed.
	/// </summary>
	private void EndCalc()
	{
		if(mCalc.calcType != EPVPCalcMsgType.RevengeWin && mCalc.calcType != EPVPCalcMsgType.RevengeLose)
		{
			List<int> param = new List<int>();
			param.Add(PVPDataManager.Instance.calcInfo.infoID);
			param.Add(mCalc.MsgID);
			param.Add(PVPDataManager.Instance.calcInfo.info.ur_id);
			PVPDataManager.RequestPVPSendMsg(param);
		}
		ShowView();
		ShowTaskPrompt();
		GameObject.Destroy(mCalc.gameObject);
		mCalc = null;
	}
	
	/// <summary>
	/// Parks every child at local x = 100 so none covers the view eased in next. When destroying,
	/// child 0 is taken each pass because unparenting shifts the next child to index 0.
	/// </summary>
	private void MoveOutAll(bool destory = false)
	{
		int count = moveRoot.childCount;
		for(int i = 0; i < count; ++i)
		{
			if(destory)
			{
				GameObject o = moveRoot.GetChild(0).gameObject;
				o.transform.parent = null;
				GameObject.Destroy(o);
			}
			else
			{
				moveRoot.GetChild(i).localPosition = Vector3.right * 100.0f;
			}
		}
	}
	
	/// <summary>
	/// The task's show flag is cleared before the prompt opens, so the same task is prompted only
	/// once.
	/// </summary>
	private void ShowTaskPrompt()
	{
		PVPBaseInfo info = PVPDataManager.Instance.baseInfo;
		if(info != null && info.task != null && info.task.show)
		{
			info.task.show = false;
			PVPTaskPrompt task = GalbelixLoadPrefab.GetPrefabClass<PVPTaskPrompt>();
			if(task != null)
			{
				task.transform.localPosition = Vector3.back * 8;
				task.ShowTaskPrompt(info.task);
			}
		}
	}

	/// <summary>
	/// Seconds since startup when the search view was shown.
	/// </summary>
	private float searchTime = 0;
	/// <summary>
	/// Keeps the search view up for at least 3 seconds: a reply after 1.2 s waits a further 1.8 s,
	/// and one after 4 s continues at once. The primary view is refreshed whatever the state.
	/// </summary>
	private void SearchCallBack()
	{
		if(currMode == EPVPViewState.Searching)
		{
			float showMinTime = 3.0f;
			float dtTime = Time.realtimeSinceStartup - searchTime;
			float delay = dtTime > showMinTime ? 0.0f : showMinTime - dtTime;
			StartCoroutine(GotoReady(delay));
		}
		mPrimary.UpdateInfo(PVPDataManager.Instance.baseInfo);
	}
	
	/// <summary>
	/// Re-checks the state after the wait because the user may have cancelled. A missing result
	/// shows an error and leaves the search view open.
	/// </summary>
	IEnumerator GotoReady(float delay)
	{
		yield return new WaitForSeconds(delay);
		if(currMode == EPVPViewState.Searching)
		{
			if(PVPDataManager.Instance.searchInfo != null)
			{
				ShowSearching(false);
				ShowReady();
				GalbelixUtility.EaseEffect(mReady.gameObject, mSearch.gameObject);
			}
			else
			{
                UIPrompt.ShowErrorPrompt(16782, null);
			}
		}
	}
	
	/// <summary>
	/// Reveals the scanned slot only if the ready view is still current.
	/// </summary>
	private void ScanMoreCallBack()
	{
		if(currMode == EPVPViewState.Ready && PVPDataManager.Instance.scanPet != null)
		{
			mReady.OpenMask(PVPDataManager.Instance.scanPet.pos);
		}
	}

	private void RankCallBack()
	{
		if(currMode == EPVPViewState.Primary)
		{
			ShowRank();
			GalbelixUtility.EaseEffect(mRank.gameObject, mPrimary.gameObject);
		}
	}
	
	private void ShopCallBack()
	{
		if(currMode == EPVPViewState.Primary)
		{
			ShowShop();
			GalbelixUtility.EaseEffect(mShop.gameObject, mPrimary.gameObject);
		}
	}
	
	private void ShopBuyCallBack()
	{
		if(currMode == EPVPViewState.Shop)
		{
			BuySucceed();
		}
	}
	
	/// <summary>
	/// New-info count is cleared only once the data has arrived and the view opens.
	/// </summary>
	private void InformationCallBack()
	{
		if(currMode == EPVPViewState.Primary)
		{
			mPrimary.HideNewInfoCount();
			ShowInformation();
			GalbelixUtility.EaseEffect(mInfo.gameObject, mPrimary.gameObject);
		}
	}
	
	/// <summary>
	/// Uses the revengeIndex saved by ClickRevenge to find the entry whose ready data was
	/// requested.
	/// </summary>
	private void InfoRevengeCallBack()
	{
		if(currMode == EPVPViewState.Information && PVPSaveInformation.Instance.information != null &&
		   PVPSaveInformation.Instance.information.Count > revengeIndex)
		{
            PVPInformationItemData data = PVPSaveInformation.Instance.information[revengeIndex];
			if(data != null)
			{
				ShowReadyForRevenge(data);
			}
		}
	}
	
	private void ContestCallBack()
	{
		if(currMode == EPVPViewState.Primary)
		{
			ShowContest();
			GalbelixUtility.EaseEffect(mContest.gameObject, mPrimary.gameObject);
		}
	}
	
	/// <summary>
	/// Builds a team popup from the cached contest data, copying the player's header fields from
	/// petTeam and the pets from petList.
	/// </summary>
	private void ContestReadyCallBack()
	{
		if(currMode == EPVPViewState.Contest)
		{
			PVPContestReadyData data = null;
			PVPContestInfo info = PVPDataManager.Instance.contestInfo;
			if(info != null && info.friend.Count > PVPContestInfo.pos &&
			   info.data.TryGetValue(info.friend[PVPContestInfo.pos].player.playerID, out data))
			{
				FriendList _fl = new FriendList();
				_fl.ur_icon = data.info.petTeam.ur_icon;
				_fl.ur_id = data.info.petTeam.ur_id;
				_fl.ur_id3 = data.info.petTeam.ur_id3;
				_fl.ur_level = data.info.petTeam.ur_level;
				_fl.ur_sex = data.info.petTeam.ur_sex;
				_fl.ur_logintime = data.info.petTeam.ur_logintime;
				_fl.ur_name = data.info.petTeam.ur_name;
				_fl.ur_vip = data.info.petTeam.ur_vip;
				_fl.pets = data.petList.ToArray();
				TeamDetailInfo detail = TeamDetailInfo.ShowDetailInfo(_fl);
				detail.OnClick = ContestDeal;
				detail.SetSecondItem(StringsController.GetString(16676), true);
			}
		}
	}
	
	private void ContestBattleCallBack()
	{
		if(currMode == EPVPViewState.ContestReady)
		{
			ReadyToBattle();
		}
	}

    /// <summary>
    /// Builds an honor icon file name, raising values below 1 to 1: 0 gives "H1.png", 7 gives
    /// "H7.png".
    /// </summary>
    public static string GetHonorLevel(int honor)
	{
		if(honor < 1) 
		{
			honor = 1;
		}
		return "H" + honor + ".png";
	}
	
	/// <summary>
	/// Prefixes positive values with '+': 5 gives "+5", 0 gives "0", -3 gives "-3".
	/// </summary>
	public static string FillSign(int _value)
	{
		return (_value > 0 ? "+" : string.Empty) + _value;
	}
	
	/// <summary>
	/// Act 232 offers to retry the search through DealSearch; other errors show the string for the
	/// error code, or nothing if it has no text.
	/// </summary>
	public static void DealError(Response response)
	{
		if(response.act == 232)
		{
			UIPrompt.ShowDealPrompt(StringsController.GetString(16783), StringsController.GetString(16784), DealSearch);
		}
		else{
			string errorStr = StringsController.GetString(response.errorCode);
			if(!string.IsNullOrEmpty(errorStr))
			{
                UIPrompt.ShowErrorPrompt(errorStr, null);
			}
		}
	}
	
	/// <summary>
	/// Cancel abandons the search; retry sends !reSearch, which equals the search flag the original
	/// OnClickSearch call used.
	/// </summary>
	public static void DealSearch(bool sure)
	{
		if(!sure)
		{
            Instance.SearchingBack();
		}
		else
		{
            PVPDataManager.RequestPVPSearchInfo(Instance.SearchCallBack, !Instance.reSearch);
		}
	}
	
	public static void UpdateHeadView()
	{
        SQYUIPlayer.playerInstanse.freshPlayerInfo();
	}

	/// <summary>
	/// Instantiates the PVPSystem prefab and returns its component, or null if instantiation gave
	/// no object.
	/// </summary>
	public static PVPSystem CreatePVPSystem()
	{
		GameObject prefab = GalbelixLoadPrefab.GetPrefab("PVPSystem");
        GameObject o = GameObject.Instantiate(prefab) as GameObject;
		if(o != null)
        {
            return o.GetComponent<PVPSystem>();
		}
		return null;
	}
}
