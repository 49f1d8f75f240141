/*
 * Shows the PVP screen, whose one scroll list switches between leaderboard rows and prize entries
 * according to mViewState. init registers for the leaderboard HTTP reply, sends the request and
 * fills the prize list from the shop controller. http_OnReceive turns the reply into tasks that
 * Update runs one per frame, and those tasks rebuild the rank list and reload the scroll view. As
 * scroll delegate the view builds or reuses cells by identifier, 1 for rank rows and 2 for prizes.
 * Tapping a row's head opens a team view and swaps the title bar's back handler until the user
 * returns.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PVPMainView : MonoBehaviour, TALVENOScrollDelegate
{
	public delegate int UIControllerOnBtnRank();
	public event UIControllerOnBtnRank myOnBtnRank;
	
	public delegate int UIControllerOnBtnBack();
	public event UIControllerOnBtnBack myOnBtnBack;
	
	private enum VIEWState
	{
		RankView,
		PrizeView
	};
	
	private const float f_AnimTime = 0.6f;
	
	private VIEWState mViewState;

	public TALVENOScrollView PVPList;
	private List<LeaderboardItem> sourcePVPList;
	private List<PVPShopInfo> sourcePVPPrizeList;
	[SerializeField] 
	GameObject PVPMainPanel;
	
	private NotifyHttpResponseDelegate httpGetPVPLeaderboardResponseDelegate;
	
	private EventCenter eventCenter;
	
	private PlayerController player;
	
	private PVPTeamView teamView;
	
	[SerializeField]
	private PVPUITitleSubs cs_TitleSubs;
	
	// Update is called once per frame
	void Update ()
	{
		// Shares _queueLock with ScheduleTask so enqueue and dequeue never interleave; only one
		// task runs per frame, and it runs while the lock is held.
		lock (_queueLock)
		{
			if (TaskQueue.Count > 0)
			{
				Task currentTask = TaskQueue.Dequeue();
				currentTask();
			}
		}
	}	

	private void http_OnReceive(Response response)
	{
		// Queued before the success task, so the connecting indicator is hidden one frame before
		// the list is rebuilt.
		Task currentTask = delegate()
		{
			Conntecting.HiddenView();
		};
		ScheduleTask(currentTask);

		if (response.status == Response.ERROR)
		{
		}
		else
		{
			handleSuccess(response);
		}
	}
	
	public void handleSuccess(Response response)
	{
		Task currentTask = delegate()
		{
			GetLeaderboardResponse leaderboardResp = response as GetLeaderboardResponse;
			reloadSourcePVPList(leaderboardResp);
			reloadListView();
			
			UnityEngine.Debug.Log("Test Success!!");
		};
		ScheduleTask(currentTask);
	}
	
	public static PVPMainView CreateView()
	{
		GameObject go = GameObject.Instantiate(PrefabLoader.getPrefab("Pack/XQ/PVPMainView", LoadType.GAMEOBJECT)) as GameObject;
		PVPMainView myView = go.GetComponent<PVPMainView>();
		myView.init();
		return myView;
	}
	
	
	/// <summary>
	/// Runs init again, which sends a new leaderboard request and empties both lists before the
	/// reload, so rows reappear only when the reply's task runs.
	/// </summary>
	public void ReloadView()
	{
		init();
		reloadListView();
	}
	
	/// <summary>
	/// The reply is processed only from Update, after init returns, so the lists created below
	/// exist by the time the queued task fills sourcePVPList; until then the first reloadListView
	/// shows an empty rank list.
	/// </summary>
	private void init()
	{
		eventCenter = onApplicationLaunched.eventCenter;
		player = onApplicationLaunched.playerController;
		
		httpGetPVPLeaderboardResponseDelegate = new NotifyHttpResponseDelegate(http_OnReceive);
		eventCenter.registerEvent(DelegateType.HTTP_DELEGATE, EventReceiver.LEADERBOARD, httpGetPVPLeaderboardResponseDelegate);
		Conntecting.ShowView();
		onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(
                      RequestFactory.instanceHttpRequest(RequestType.GET_LEADERBOARD,
                                                         new ShopMenuParam(onApplicationLaunched.playerController.ur_id)));
		
		sourcePVPList = new List<LeaderboardItem>();
		sourcePVPPrizeList = new List<PVPShopInfo>();

		PVPList.csDelegate = this;
		
		cs_TitleSubs.bRankActive = true;
		cs_TitleSubs.TitleName = StringsController.GetString(32001);
		cs_TitleSubs.RankName =  StringsController.GetString(32000);
		
		mViewState = VIEWState.RankView;
		reloadListView();
		reloadSourcePVPPrizeList();
	}
	
	/// <summary>
	/// Awake runs during Instantiate, before CreateView calls init, so the title bar handlers are
	/// attached once per object.
	/// </summary>
	void Awake()
	{
		cs_TitleSubs.myOnTapDeletate += OnBtnBack;
		cs_TitleSubs.myOnRankDelegate += OnBtnRank;
	}
	
	/// <summary>
	/// Concatenates top10, ak and other in that order and skips null groups; the combined position
	/// is the index that cells and button events use, e.g. with 10 top10 items and 3 ak items,
	/// index 11 is the second ak item.
	/// </summary>
	private void reloadSourcePVPList(GetLeaderboardResponse leaderboardResp)
	{
		sourcePVPList.Clear();
		if(leaderboardResp.data.top10 != null)
		{
			foreach (LeaderboardItem liTop10 in leaderboardResp.data.top10)
			{
				sourcePVPList.Add(liTop10);
			}
		}
		if(leaderboardResp.data.ak != null)
		{
			foreach (LeaderboardItem akTop in leaderboardResp.data.ak)
			{
				sourcePVPList.Add(akTop);
			}
		}
		if(leaderboardResp.data.other != null)
		{
			foreach (LeaderboardItem otherTop in leaderboardResp.data.other)
			{
				sourcePVPList.Add(otherTop);
			}
		}
		if(leaderboardResp.data.my != null)
		{
		}
	}
	
	/// <summary>
	/// Row order follows the enumeration of shopDic.Values, not any sort key.
	/// </summary>
	private void reloadSourcePVPPrizeList()
	{
		sourcePVPPrizeList.Clear();
	
		foreach (PVPShopInfo psi in onApplicationLaunched.pvpshopController.shopDic.Values)
		{
			sourcePVPPrizeList.Add(psi);
		}
	}
	
	public void reloadListView()
	{	
		PVPList.AllReset();
		PVPList.reloadData();
		PVPList.UpdateHeight(true);
	}
	
	#region TALVENOScrollViewDelegate
	/// <summary>
	/// Handlers are attached only when a cell is newly created, so a reused cell does not gain
	/// duplicate subscriptions, while sqytargetList is set on the child QQButtons on every call.
	/// Separate identifiers keep rank and prize cells from being reused for the other kind.
	/// </summary>
	public TALVENOScrollViewCell TALVENOScrollCellWithIndex(TALVENOScrollView scrView, int index)
	{
		if(mViewState == VIEWState.RankView)
		{
			TALVENOScrollViewCell cell = scrView.getCacheCellsWithIdentifier(1);
			LeaderboardItem lb = sourcePVPList[index];
			bool initAction = false;
			if(cell == null)
			{
				cell = PVPChallengeCell.CreateView();
				cell.identifier = 1;
				cell.index = index;
				initAction = true;
			}
			
			PVPChallengeCell cellController = cell as PVPChallengeCell;
			cellController.refreshCell(lb);
			
			QQButton[] childButtons = cellController.GetComponentsInChildren<QQButton>();
			foreach (QQButton childButton in childButtons)
			{
				childButton.sqytargetList = PVPList;
			}
			
			if(initAction)
			{
				cellController.myOnBtnChallenge += onBtnChallenge;
				cellController.myOnBtnHeadFriend += onBtnHeadFriend;
				cellController.myOnBtnHeadMe += onBtnHeadMe;
			}
			return cell;
		}
		else
		{
			TALVENOScrollViewCell cell2 = scrView.getCacheCellsWithIdentifier(2);
			PVPShopInfo psi = sourcePVPPrizeList[index];
			bool initAction = false;
			if(cell2 == null)
			{
				cell2 = PVPPrizeCell.CreateView();
				cell2.identifier = 2;
				cell2.index = index;
				initAction = true;
			}
			PVPPrizeCell cellController = cell2 as PVPPrizeCell;
			cellController.refreshCell(psi);
			
			QQButton[] childButtons = cellController.GetComponentsInChildren<QQButton>();
			foreach (QQButton childButton in childButtons)
			{
				childButton.sqytargetList = PVPList;
			}
			
			if(initAction)
			{
				cellController.myOnBtnGetPrize += onBtnGetPrize;
				cellController.myOnBtnPetHead += onBtnPetHead;
			}
			return cell2;
		}
	}
	
	
	/// <summary>
	/// Counts whichever list mViewState selects, so any state change must be followed by
	/// reloadListView, as OnBtnRank does.
	/// </summary>
	public int NumberOfScrollCells()
	{
		if(mViewState == VIEWState.RankView)
			return sourcePVPList.Count;
		return sourcePVPPrizeList.Count;
	}
	
	
	public void selectScrollViewCellAndIndex(TALVENOScrollViewCell aCell, int index)
	{

	}
	
	public void holdScrollViewCellAndIndex(TALVENOScrollViewCell aCell, int index)
	{
		
	}
	
	/// <summary>
	/// The as-cast gives null when the cell's kind does not match the current state, so this relies
	/// on the list having been reloaded after a state change.
	/// </summary>
	public void updataShowScrollViewCell(TALVENOScrollViewCell aCell, int index)
	{
		if(mViewState == VIEWState.RankView)
		{
			LeaderboardItem lb = sourcePVPList[index];
			
			PVPChallengeCell cellController = aCell as PVPChallengeCell;
			cellController.refreshCell(lb);
		}
		else
		{
			PVPShopInfo psi = sourcePVPPrizeList[index];
			
			PVPPrizeCell cellController = aCell as PVPPrizeCell;
			cellController.refreshCell(psi);
		}
	}
	#endregion
	
	private void onBtnGetPrize(int index)
	{
		UnityEngine.Debug.Log("onBtnGetPrize!" + index);
		
	}
	
	private void onBtnPetHead(int index)
	{
		UnityEngine.Debug.Log("onBtnPetHead!" + index);
		
	}
	
	
	private void onBtnChallenge(int index)
	{
		UnityEngine.Debug.Log("onBtnChallenge!" + index);
		
	}
	
	private void onBtnHeadFriend(int index)
	{
		UnityEngine.Debug.Log("onBtnHeadFriend!" + index);
		
	}
	
	/// <summary>
	/// Rows whose p is null leave the screen unchanged. Otherwise the main panel and background are
	/// hidden and OnBtnShowAgain replaces OnBtnBack on the title tap event, so the next back tap
	/// closes the team view instead of leaving the screen.
	/// </summary>
	private void onBtnHeadMe(int index)
	{
		UnityEngine.Debug.Log("onBtnHeadMe!" + index);
		LeaderboardItem lb = sourcePVPList[index];
		
		if(lb != null && lb.p != null)
		{
			teamView = PVPTeamView.getInstance(lb, cs_TitleSubs.lab_Title);
			PVPMainPanel.gameObject.SetActiveRecursively(false);
			cs_TitleSubs.myOnTapDeletate -= OnBtnBack;
			cs_TitleSubs.myOnTapDeletate += OnBtnShowAgain;
			SQYUIController.uiCtrlInstance.SetBackgroundActive(false);
			cs_TitleSubs.bRankActive = false;
		}else{
			UnityEngine.Debug.Log("Has no pets");
		}
			
	}
	
	/// <summary>
	/// Reverses onBtnHeadMe: destroys the team view, shows the panel and background again and swaps
	/// the tap handler back to OnBtnBack; unsubscribing first keeps exactly one back handler
	/// attached.
	/// </summary>
	private void OnBtnShowAgain()
	{
		if(teamView != null)
		{
			teamView.destory();
			teamView = null;
		}
		PVPMainPanel.gameObject.SetActiveRecursively(true);
		cs_TitleSubs.myOnTapDeletate -= OnBtnShowAgain;
		cs_TitleSubs.myOnTapDeletate += OnBtnBack;
		SQYUIController.uiCtrlInstance.SetBackgroundActive(true);
		cs_TitleSubs.TitleName = StringsController.GetString(32000);
		cs_TitleSubs.RankName = StringsController.GetString(32001);
		cs_TitleSubs.bRankActive = true;
	}
	
	private static Task _taskClickBtnBack;
	/// <summary>
	/// Blocks repeated back taps until TitleAnimaEnd sets it true; because _TitleDoEase reaches
	/// TitleAnimaEnd in the same call, the flag is cleared and restored before OnBtnBack returns.
	/// </summary>
	private bool bCanClickBack = true;
	public void OnBtnBack()
	{
		if(!bCanClickBack)
			return;
		bCanClickBack = false;
		if (myOnBtnBack != null)
			myOnBtnBack();

		_TitleDoEase();
	}
	
	private Queue<Task> TaskQueue = new Queue<Task>();
	private System.Object _queueLock = new System.Object();
	
	private void ScheduleTask(Task newTask)
	{
		lock(_queueLock)
		{
			TaskQueue.Enqueue(newTask);
		}
	}
	
	/// <summary>
	/// Flips mViewState, reloads the list and swaps the two title strings, so TitleName and
	/// RankName exchange values on each tap.
	/// </summary>
	public void OnBtnRank()
	{
		UnityEngine.Debug.Log("OnBtnRank");
		
		if(mViewState == VIEWState.RankView)
		{
			mViewState = VIEWState.PrizeView;
			reloadListView();
			cs_TitleSubs.TitleName = StringsController.GetString(32000);
			cs_TitleSubs.RankName = StringsController.GetString(32001);
		}
		else
		{
			mViewState = VIEWState.RankView;
			reloadListView();
			cs_TitleSubs.TitleName = StringsController.GetString(32001);
			cs_TitleSubs.RankName = StringsController.GetString(32000);
		}
	}
	
	private void _TitleDoEase()
	{
		// Scale y goes to 0 and back to 1 within one call through TitleAnimaMiddelEnd and
		// TitleAnimaEnd, so no change is drawn on screen.
		cs_TitleSubs.transform.localScale = new Vector3(1f, 0f, 1f);
		TitleAnimaMiddelEnd();
	}
	
	private void TitleAnimaMiddelEnd()
	{
		TitleAnimaEnd();
	}
	
	private void TitleAnimaEnd()
	{
		cs_TitleSubs.transform.localScale = new Vector3(1f, 1f, 1f);
		bCanClickBack = true;
	}
}
