/*
 * Drives the lottery screen. OnButtonClick picks a draw mode, and each draw method compares the
 * player's stones or friend points with a cost. It then either sends a GAMBLING HTTP request or
 * shows a shortfall alert. Replies reach http_OnReceive through the handler registered with the
 * event center in init, and the UI work they cause is queued by SheduleTask and run one task per
 * frame by Update. mState, set on each accepted click, decides whether the returned pets fill the
 * three-slot SlotMachine or the twelve-slot SlotMachine2, and which finish callback is attached.
 * SlotMachineDone then restores camera and touch, posts the best pet, and shows dragon souls and
 * spoils.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Lottery : MonoBehaviour 
{
	/// <summary>
	/// Label that showFriendLottery fills with the player's egg count.
	/// </summary>
	public MDSQYText FriendCount;
	[HideInInspector]
	public ShowSpoils spoils;
	/// <summary>
	/// Set to the mode constant by each draw method, and to START_NONE when the server returns no
	/// data.
	/// </summary>
	int status;
	/// <summary>
	/// Guards the player lookup, event-center registration and spoils lookup so they happen once
	/// even if init runs again.
	/// </summary>
	bool inializedDone = false;

	private EventCenter eventCenter;
	private PlayerController player;
	
	GameObject TempCollider;
	NotifyHttpResponseDelegate httpResponseDelegate;
		
	/// <summary>
	/// The mode values double as the button indices OnButtonClick switches on; 3 is left for
	/// START_NONE, which is only ever written to status.
	/// </summary>
	public const int START_STONE_LOTTERY = 0;
	public const int START_FRIEND_LOTTERY = 1;
	public const int START_CONTINUOUSEGG_LOTTERY = 2;
	public const int START_CONTINUOUSBOOK_LOTTERY = 4;
	public const int START_CONTINUOUSFRIEND_LOTTER = 5;
    public const int START_Feast_LOTTERY = 6;
    public const int START_DAILY_LOTTERY = 7;
		
	public const int START_NONE = 3;
	
	/// <summary>
	/// Mode of the last accepted click; handleStoneLottery and handleNoStone read it to choose
	/// machine size, egg mapping and callbacks.
	/// </summary>
	private int mState;
	
	/// <summary>
	///  防止快速点击扣除元宝
	///  在开始当前页面时设置一个状态，记录当前状态
	/// </summary>
	bool Quick_Click = false;
	/// <summary>
	/// Called by Invoke 1.5 seconds after an accepted click to let clicks through again.
	/// </summary>
	void PreventQuickClick()
	{
		Quick_Click=false;
	}
	
	/// <summary>
	/// Guards TaskQueue, which SheduleTask fills from response handlers and Update drains.
	/// </summary>
	private System.Object _queueLock = new System.Object();
	private Queue<Task> TaskQueue = new Queue<Task> ();
	
	/// <summary>
	/// Request taken from the last ExceptionResponse; resent when the player presses OK on the
	/// retry alert.
	/// </summary>
	private Request retryRequest;
	/// <summary>
	/// Dragon souls gained in the current draw, read from DragonSoulManager for stone and egg12
	/// draws. A nonzero value makes SlotMachineDone show the dragon-soul dialog, after which it is
	/// cleared.
	/// </summary>
	private int mGetDraggonSoulNum;
	
	/// <summary>
	/// Cached in Start; disabled while a slot machine plays and re-enabled by ShowCamera.
	/// </summary>
	Camera myMainCamera;
	
	// Use this for initialization
	void Start () {
		init();
		myMainCamera = Camera.mainCamera;
	}
	
	public void DeleteMe()
	{
		GameObject.Destroy(gameObject);
	}	
	
	public void SetColliderGameObj(GameObject obj)
	{
		TempCollider = obj;
	}
	

	/**
	 * 初始化
	 */
	public void init(){
    // Configures and starts the Adjust SDK in production mode with verbose logging; this part runs
    // on every init call, outside the inializedDone guard.
    com.adjust.sdk.AdjustConfig config = new com.adjust.sdk.AdjustConfig(
        "YOUR_ADJUST_APP_TOKEN", com.adjust.sdk.AdjustEnvironment.Production);

    config.setStartAutomatically(true);
    config.setLogLevel(com.adjust.sdk.AdjustLogLevel.Verbose);
    com.adjust.sdk.Adjust.start(config);
		Debug.LogError(" init");
		if(!inializedDone)
		{
			Debug.LogError(" init2");
			player = onApplicationLaunched.playerController;
			Debug.LogError(" init3    "+player.ur_stone);
			eventCenter = onApplicationLaunched.eventCenter;
			
			// Keeps the delegate instance that is registered for HTTP responses addressed to
			// EventReceiver.LOTTERY.
			httpResponseDelegate = new NotifyHttpResponseDelegate(this.http_OnReceive);
			eventCenter.registerEvent(DelegateType.HTTP_DELEGATE,EventReceiver.LOTTERY,httpResponseDelegate);

			spoils = gameObject.GetComponent<ShowSpoils>();
		}
		
		inializedDone = true;
	}
	
	/**
	 * 操作
	 */
	public void OnButtonClick(int index){
			// Debounce: the first click sets Quick_Click and schedules PreventQuickClick for 1.5 s
			// later, and any click before then returns at once, so a quick double tap sends only
			// one request.
			if(Quick_Click)
			{
				return ;
			}
			else
			{
				Quick_Click = true;
				Invoke("PreventQuickClick",1.5f);
				
			}
			
			// Each branch records mState before drawing because the response handler reads it
			// later; every mode but the daily one stores "drawDailyLottery" as "Off".
			switch(index){
			case 0:
				mState = START_STONE_LOTTERY;
				drawLottery();
			    setDailyLotteryOff();
				Debug.LogError("finish drawing");
				break;
			case 1:
				mState = START_FRIEND_LOTTERY;
				drawFpLottery();
			    setDailyLotteryOff();
				Debug.LogError("finish drawing FB");
				break;
			case 2:
				// The twelve-slot modes start only when no SlotMachine2 instance exists; otherwise
				// the click does nothing beyond setting the debounce.
				if (SlotMachine2._Instance == null)
				{
					mState = START_CONTINUOUSEGG_LOTTERY;
					
					drawSuperEggLotter();
				    setDailyLotteryOff();
				}
				break;
				
			case 4:
				
				if(SlotMachine2._Instance == null)
				{
					mState = START_CONTINUOUSBOOK_LOTTERY;
					
					drawSuperBookLotter();
				    setDailyLotteryOff();
				}
	
				break;
				
			case 5:

				if(SlotMachine2._Instance == null)
				{
					mState = START_CONTINUOUSFRIEND_LOTTER;
					drawSuperFriendLotter();
				    setDailyLotteryOff();

				}
				break;
			
            case 6:
                mState = START_Feast_LOTTERY;
                drawFeastLottery();
				setDailyLotteryOff();
                break;
            // Daily free draw: tracks an Adjust event, sends the free request without a currency
            // check, sets the daily flag on and removes the daily slot objects.
            case 7:
                mState = START_DAILY_LOTTERY;
				com.adjust.sdk.AdjustEvent adjustEvent = new com.adjust.sdk.AdjustEvent("YOUR_ADJUST_EVENT_TOKEN");
				com.adjust.sdk.Adjust.trackEvent(adjustEvent);
                Debug.LogError("click on dailyslot");
                drawDailyLottery();
                setDailyLotteryOn();             
                removeDailySlot();
                break;
			}
	}
	
    /// <summary>
    /// Destroys the daily slot prefab instances found by their scene names and persists "DailySlot"
    /// as "Off" in PlayerPrefs.
    /// </summary>
    void removeDailySlot ()
    {
        GameObject parent = GameObject.Find("pblotterparent_test(Clone)");
        GameObject pblottertest= GameObject.Find("pblotterytest(Clone)");
		GameObject.Destroy(parent);
		GameObject.Destroy(pblottertest);
        PlayerPrefs.SetString("DailySlot", "Off");
        PlayerPrefs.Save();
        
		
    }
	/**
	 * 开始石头转轮
	 */
	void drawLottery(){
		
		// Every paid draw follows this pattern: compare currency with the cost, then either show
		// the connecting view and send GAMBLING with a type key, or show a shortfall alert.
		status = START_STONE_LOTTERY;
		int money = player.ur_stone;
		// An equal balance is enough: with 300 stones and a cost of 300, the request is sent.
		if(money >= GameUtils.getEggLottery()){//正常处理
			TALVENO.logEvent("OnPurchase " + StringsController.GetString(2038));

			Conntecting.ShowView(2036);
			onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(
													RequestFactory.instanceHttpRequest(
													RequestType.GAMBLING,
													new GamblingParam(
													onApplicationLaunched.playerController.ur_id,
													"stone"
													))
													);
		}else{//不足 提示
			// Shortfall alert with an extra button; onBtnOk opens the stone shop on OK when the
			// view's alertTag is 2.
			string caption = StringsController.GetString(1080);
			
			string[] alertStrings = {caption,StringsController.GetString(22),StringsController.GetString(1059)};
			TALVENOAlertView view = TALVENOAlertView.CreateAlertView(2,alertStrings);
			view.myAlertViewBehaviour += onBtnOk;
			view.showView();
		}
	}
    //晚宴
    void drawFeastLottery()
    {
        status = START_Feast_LOTTERY;
        int money = player.ur_stone;
        // The feast cost is the third entry of player.fname. When fname is null or has fewer than
        // three entries, the cost stays 0 and the request is sent. int.Parse throws if that entry
        // is not an integer.
        int cost = 0;
        if (player.fname != null && player.fname.Length > 2)
        {
            cost = int.Parse(player.fname[2]);
        }
        if (money >= cost)
        {//正常处理

            Conntecting.ShowView(2036);
            onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(
                                                    RequestFactory.instanceHttpRequest(
                                                    RequestType.GAMBLING,
                                                    new GamblingParam(
                                                    onApplicationLaunched.playerController.ur_id,
                                                    "feast"
                                                    ))
                                                    );
        }
        else
        {//不足 提示

            TALVENOAlertView view = TALVENOAlertView.CreateAlertView(2, TALVENO.YEStrings(new object[]{1080,22,1059}));
            view.myAlertViewBehaviour += onBtnOk;
            view.showView();
        }
    }
    void drawFpLottery()
    {

        status = START_FRIEND_LOTTERY;
        // Friend draws spend friendship points (ur_fvalue) instead of stones.
        int money = player.ur_fvalue;
	    if(money >= GameUtils.getFpLottery()){//正常处理
		
			Conntecting.ShowView(2036);
			onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(
													 RequestFactory.instanceHttpRequest(
													 RequestType.GAMBLING,
													 new GamblingParam(
													 onApplicationLaunched.playerController.ur_id,
													 "friendShip"
													))
													);
	    }else{//不足 提示
			
			// Two-string alert created with 1; in onBtnOk its OK only hides it.
			string caption = StringsController.GetString(27);
			
			string[] alertStrings = {caption,StringsController.GetString(22)};
			TALVENOAlertView view = TALVENOAlertView.CreateAlertView(1,alertStrings);
			view.myAlertViewBehaviour += onBtnOk;
			view.showView();
		}
	}
   /// <summary>
   /// Stores the daily-draw flag in PlayerPrefs and saves at once; only the daily button turns it
   /// on, and every other accepted draw turns it off.
   /// </summary>
   void setDailyLotteryOn ()
    {
        Debug.LogError("drawDailyLottery  ON");
        PlayerPrefs.SetString("drawDailyLottery", "Onn");
        PlayerPrefs.Save();
    }
    void setDailyLotteryOff()
    {
        Debug.LogError("drawDailyLottery  Off");
        PlayerPrefs.SetString("drawDailyLottery", "Off");
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Unlike the paid draws, sends the free request with no balance check and without showing the
    /// connecting view.
    /// </summary>
    void drawDailyLottery()
    {
        status = START_DAILY_LOTTERY;
        	
        Debug.LogError(" before connecting");
        onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(
                                                 RequestFactory.instanceHttpRequest(
                                                 RequestType.GAMBLING,
                                                 new GamblingParam(
                                                 onApplicationLaunched.playerController.ur_id,
                                                 "free"
                                                 ))
                                                 );
    }
	/**
	 * 开始高级扭蛋
	 */
	void drawSuperEggLotter(){
		
		
		// Stone-paid twelve-egg draw; its results fill the twelve SlotMachine2 slots.
		status = START_CONTINUOUSEGG_LOTTERY;
		int money = player.ur_stone;
		if(money >= GameUtils.getSuperEggLottery()){//正常处理
			TALVENO.logEvent("OnPurchase" + StringsController.GetString(2040));

		
			Conntecting.ShowView(2036);
			onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(
													 RequestFactory.instanceHttpRequest(
													 RequestType.GAMBLING,
													 new GamblingParam(
													 onApplicationLaunched.playerController.ur_id,
													 "egg12"
													 ))
													 );
		}else{//不足 提示
			
			string caption = StringsController.GetString(1080);
			
			string[] alertStrings = {caption,StringsController.GetString(22),StringsController.GetString(1059)};
			TALVENOAlertView view = TALVENOAlertView.CreateAlertView(2,alertStrings);
			view.myAlertViewBehaviour += onBtnOk;
			view.showView();
		}
	}
	
	
	/**
	 * 开始超级高级扭蛋
	 */
	void drawSuperBookLotter(){
		
		
		status = START_CONTINUOUSBOOK_LOTTERY;
		int money = player.ur_stone;
		if(money >= GameUtils.getSuperBookLottery()){//正常处理
			TALVENO.logEvent("OnPurchase " + StringsController.GetString(2039));
			
		
			Conntecting.ShowView(2036);
			onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(
													 RequestFactory.instanceHttpRequest(
													 RequestType.GAMBLING,
	 												 new GamblingParam(
													 onApplicationLaunched.playerController.ur_id,
													 "book"
													 ))
													 );
		}else{//不足 提示
			
			string caption = StringsController.GetString(1080);
			
			string[] alertStrings = {caption,StringsController.GetString(22),StringsController.GetString(1059)};
			TALVENOAlertView view = TALVENOAlertView.CreateAlertView(2,alertStrings);
			view.myAlertViewBehaviour += onBtnOk;
			view.showView();
		}
	}
	
	/**
	 * 开始超级好友转轮
	 */
	void drawSuperFriendLotter(){
		
		
		status = START_CONTINUOUSFRIEND_LOTTER;
		int money = player.ur_fvalue;
		// This twelve-egg friend draw uses its own request type, GAMBLING12_FRIEND, unlike the
		// other draws.
		if(money >= GameUtils.getSuperFriendLottery()){//正常处理
		
			Conntecting.ShowView(2036);
			onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(
													 RequestFactory.instanceHttpRequest(
													 RequestType.GAMBLING12_FRIEND,
													 new GamblingParam(
													 onApplicationLaunched.playerController.ur_id,
													 "12FdEgg"
													 ))
													 );
		}else{//不足 提示
		
			string caption = StringsController.GetString(27);
			
			string[] alertStrings = {caption,StringsController.GetString(22)};
			TALVENOAlertView view = TALVENOAlertView.CreateAlertView(1,alertStrings);
			view.myAlertViewBehaviour += onBtnOk;
			view.showView();
		}
	}
	
	
	/// <summary>
	/// Big single-button alert, closed through onBtnComfirm.
	/// </summary>
	void showAlert(string content){
		string[] strings = {content,StringsController.GetString(22)};
		TALVENOAlertView alertView = TALVENOAlertView.CreateBigAlertView(1,strings);
		alertView.myAlertViewBehaviour += onBtnComfirm;
		alertView.showView();
	}
	
	/// <summary>
	/// OK or cancel only starts hiding; the GameObject is destroyed once the view reports
	/// VIEW_DID_HIDDEN, so the view finishes hiding first.
	/// </summary>
	void onBtnComfirm(MDAlertBehaviour ab,MDBaseAlertView alertView){
		if(ab == MDAlertBehaviour.CLICK_OK || ab == MDAlertBehaviour.CLICK_CANCEL){
			
			alertView.hiddenView();
		}
		else if (ab == MDAlertBehaviour.VIEW_DID_HIDDEN)
		{
			Destroy(alertView.gameObject);
		}
	}
	
	/// <summary>
	/// Same hide-then-destroy sequence as onBtnComfirm; in addition, OK on a view tagged 2 switches
	/// to the stone shop.
	/// </summary>
	void onBtnOk(MDAlertBehaviour ab,MDBaseAlertView alertView){
		
		if(ab == MDAlertBehaviour.CLICK_OK){
			
			alertView.hiddenView();
			if(alertView.alertTag == 2){
				SQYUIController.uiCtrlInstance.ViewToStoneShop();
			}
		}
		else if(ab == MDAlertBehaviour.CLICK_CANCEL)
		{
			alertView.hiddenView();
		}
		else if (ab == MDAlertBehaviour.VIEW_DID_HIDDEN)
		{
			Destroy(alertView.gameObject);
		}
	}
	


	/**
	 * 请求得到数据后
	 */
	public void http_OnReceive(Response response){
		Debug.LogError("OnReceive");


		
		Task run = delegate(){
			Conntecting.HiddenView();
			
			SQYUIPlayer.playerInstanse.freshPlayerInfo();
		};
			
		SheduleTask(run);					//load player data.
		
		GamblingResponse gambling = response as GamblingResponse;
		if(gambling == null){	//exception case.
			Task run2 = delegate(){
				http_OnReceiveMainTask(response);
			};
			SheduleTask(run2);
			return;
		}
		if(gambling.status == Response.ERROR){
			handleErrorFromServer(response);
		}else{
			if(gambling.data == null){	//no stone
				handleNoStone();
			}else{
				handleStoneLottery(run,gambling);
			}
		}
		

		
	}
	
	/// <summary>
	/// Expects an ExceptionResponse. It keeps the response's retryRequest and shows an alert whose
	/// OK, through AlertViewWithBehaviour, resends that request.
	/// </summary>
	private void http_OnReceiveMainTask(Response response){

		
		ExceptionResponse exceptionR = response as ExceptionResponse;
		
		retryRequest = exceptionR.retryRequest;
		
		TALVENOAlertView view = TALVENOAlertView.CreateAlertView(1, TALVENO.YEStrings(new object[]{exceptionR.exception,1050,1059}));
		view.myAlertViewBehaviour += AlertViewWithBehaviour;
		view.showView();

	}
	


	
	/// <summary>
	/// Shared by the retry alert and the dragon-soul dialog. Flag 1 resends retryRequest on OK and,
	/// once shown, may show the help guide for GT_Talent_RetryRequest. The dragon-soul dialog is
	/// tagged 20, so OK only hides it. Destroy waits for VIEW_DID_HIDDEN.
	/// </summary>
	void AlertViewWithBehaviour(MDAlertBehaviour ab,MDBaseAlertView alertView)
	{
		int flag = alertView.alertTag;
		
		switch(ab){
		
			
		case MDAlertBehaviour.CLICK_OK:
			alertView.hiddenView();
			if(flag == 1){
				Conntecting.ShowView(2036);
				onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(retryRequest);
			}
		
			break;
			
		case MDAlertBehaviour.CLICK_CANCEL:
			alertView.hiddenView();
			break;
		
		case MDAlertBehaviour.VIEW_DID_HIDDEN:
			GameObject.Destroy(alertView.gameObject);
			break;
			
		case MDAlertBehaviour.VIEW_DID_SHOW:
			if(flag == 1){
				if (TALVENOHelpManager.self.needShowHelp() || TALVENOHelpManager.self.needShowHelp2())
				{
					TALVENOHelpManager.self.showTargetWithKey(GUIDE_TARGET.GT_Talent_RetryRequest,false,1);
				}
			}
			break;
		}
	}
	

		
	/**
	 * 从服务器上返回的错误码处理方法
	 */
	public void handleErrorFromServer(Response response){
		Task run = delegate(){
			ShowNetworkError.showAlert(response.errorCode);
		};
		
		SheduleTask(run);
	}
	
	/**
	 * 处理服务器请求元宝扭蛋的情况下，用户没有元宝的情况
	 */
	public void handleNoStone(){
		Task run = delegate(){
			status = START_NONE;
			
			if(mState != START_STONE_LOTTERY)
				SlotMachine.Instance.SetFinal(SlotMachine.EggType.None,SlotMachine.EggType.None,SlotMachine.EggType.None,SlotMachine.MachineType.FriendPointEgg);
			else
				SlotMachine.Instance.SetFinal(SlotMachine.EggType.None,SlotMachine.EggType.None,SlotMachine.EggType.None);
			
			SlotMachine.Instance.myDelegateFunc += noEggSlotMachineDone;
			SQYUIController.CanTouch= false;
		};
				
		SheduleTask(run);
		
	}
	/// <summary>
	/// Runs when the empty spin ends: restores touch and shows the big alert, which closes through
	/// onBtnOk.
	/// </summary>
	void noEggSlotMachineDone ()
	{
		SQYUIController.CanTouch = true;
		
		string[] strings = {StringsController.GetString(34),StringsController.GetString(22)};
		TALVENOAlertView alert = TALVENOAlertView.CreateBigAlertView(1,strings);
		alert.myAlertViewBehaviour += onBtnOk;
		alert.showView();
		
		updateFriendEggCount ();
	}
	
	/// <summary>
	/// Best pet of the current draw. Among results with a known pet object and rarity 5 or more,
	/// the highest rarity wins and getGs breaks ties. SlotMachineDone posts and clears it.
	/// </summary>
	private Pet bestPet;
	/// <summary>
	/// Turns the server results into egg types, then queues the task that hides this screen and
	/// starts the matching machine. The task parameter is replaced by a new delegate before it is
	/// scheduled.
	/// </summary>
	public void handleStoneLottery(Task task,GamblingResponse gambling){
		Debug.LogError("handlestonelottery1");
		// Defaults: the first SlotMachine egg is Copper and the other two None, while all twelve
		// SlotMachine2 eggs start as Silver. Slots with no result keep these.
		SlotMachine.EggType egg1 = SlotMachine.EggType.Copper;
		SlotMachine.EggType egg2 = SlotMachine.EggType.None;
		SlotMachine.EggType egg3 = SlotMachine.EggType.None;
		
		SlotMachine2.EggType egg21  = SlotMachine2.EggType.Silver;
		SlotMachine2.EggType egg22  = SlotMachine2.EggType.Silver;
		SlotMachine2.EggType egg23  = SlotMachine2.EggType.Silver;
		SlotMachine2.EggType egg24  = SlotMachine2.EggType.Silver;
		SlotMachine2.EggType egg25  = SlotMachine2.EggType.Silver;
		SlotMachine2.EggType egg26  = SlotMachine2.EggType.Silver;
		SlotMachine2.EggType egg27  = SlotMachine2.EggType.Silver;
		SlotMachine2.EggType egg28  = SlotMachine2.EggType.Silver;
		SlotMachine2.EggType egg29  = SlotMachine2.EggType.Silver;
		SlotMachine2.EggType egg210 = SlotMachine2.EggType.Silver;
		SlotMachine2.EggType egg211 = SlotMachine2.EggType.Silver;
		SlotMachine2.EggType egg212 = SlotMachine2.EggType.Silver;

		
		// Three slots for the stone, friend, feast and daily draws; twelve for the egg12, book and
		// twelve-friend draws.
		int machineSiez = 2+1;

		if(mState == START_CONTINUOUSEGG_LOTTERY || mState == START_CONTINUOUSBOOK_LOTTERY || mState == START_CONTINUOUSFRIEND_LOTTER)
		{
			machineSiez = 12;
			Debug.LogError("handlestonelottery2");
		}
			
		
		SlotMachine.EggType[] slots = new SlotMachine.EggType[machineSiez];
		SlotMachine2.EggType[] slots2 = new SlotMachine2.EggType[machineSiez];
		
		
		int index = 0;
		// Per-result values for the twelve-slot modes; only the book draw passes this array to
		// SlotMachine2.
		int[] ID = new int[12];	//for change the slotHero

		// index advances for every entry, null ones included, so result i always feeds egg i and a
		// null entry leaves that egg at its default.
		foreach(Gambling gamble in gambling.data)
		{
			if(gamble != null)
			{
				int petNum= 0;
				// petNum stays 0 when pet_num is 0 or less. From 3000 to 4999 the entry is a hatch
				// and pet_num itself is used. Below 3000 it is a pet and its PetData rarity is
				// used, and from 5000 up it is an NPC, also by rarity. Example: pet_num 1200 with
				// rarity 5 gives petNum 5 and can become bestPet.
				if(gamble.pet_num > 0)
				{
					{
						if(gamble.pet_num >= 3000 && gamble.pet_num < 5000)	//it's hatch
						{
							petNum = gamble.pet_num;
						}
						else if(gamble.pet_num < 3000)
						{
							Pet g = onApplicationLaunched.petController.getPetObjectFromID(gamble.ur_petid);
							
							PetData petData = onApplicationLaunched.petController.getPetDataFromNum(gamble.pet_num);
							//稀有度
							petNum = petData.rarity;
							if(g != null && petNum >= 5)
							{
								if (bestPet != null)
								{
									if(g.rarity > bestPet.rarity)
									{
										bestPet = g;
									}
									else if(g.rarity == bestPet.rarity && g.getGs() > bestPet.getGs())
									{
										bestPet = g;
									}
									
								}
								else
								{
									bestPet = g;
								}
							}
						}
						else if(gamble.pet_num >= 5000)	//npc
						{
							PetData petData = onApplicationLaunched.petController.getPetDataFromNum(gamble.pet_num);
							//稀有度
							petNum = petData.rarity;
						}
						
					}
				}
				
				// Three-slot modes (stone, friend, feast, daily) map through toEggType and stop at
				// the fourth result. The twelve-friend draw uses toEggType3 and the other
				// twelve-slot modes use toEggType2, stopping after twelve.
				if(mState < START_CONTINUOUSEGG_LOTTERY || mState == START_Feast_LOTTERY || mState == START_DAILY_LOTTERY)
				{
					
					if(index == 0)
					{
						egg1 = GameUtils.toEggType(petNum);
					}else if(index == 1)
					{
						egg2 = GameUtils.toEggType(petNum);
					}else if(index == 2){
						egg3 = GameUtils.toEggType(petNum);
					}else{
						break;
					}
					
				}else if(mState == START_CONTINUOUSFRIEND_LOTTER){
					ID[index] = petNum;
					if(index == 0)
					{
						egg21 = GameUtils.toEggType3(petNum);
					}
					else if(index == 1)
					{
						egg22 = GameUtils.toEggType3(petNum);
					}
					else if(index == 2)
					{
						egg23 = GameUtils.toEggType3(petNum);
					}
					else if(index == 3)
					{
						egg24 = GameUtils.toEggType3(petNum);
					}
					else if(index == 4)
					{
						egg25 = GameUtils.toEggType3(petNum);
					}
					else if(index == 5)
					{
						egg26 = GameUtils.toEggType3(petNum);
					}
					else if(index == 6)
					{
						egg27 = GameUtils.toEggType3(petNum);
					}
					else if(index == 7)
					{
						egg28 = GameUtils.toEggType3(petNum);
					}
					else if(index == 8)
					{
						egg29 = GameUtils.toEggType3(petNum);
					}
					else if(index == 9)
					{
						egg210 = GameUtils.toEggType3(petNum);
					}
					else if(index == 10)
					{
						egg211 = GameUtils.toEggType3(petNum);
					}
					else if(index == 11)
					{
						egg212 = GameUtils.toEggType3(petNum);
					}
					else
					{
						break;
					}
				}else{
					ID[index] = petNum;
					if(index == 0)
					{
						egg21 = GameUtils.toEggType2(petNum);
					}
					else if(index == 1)
					{
						egg22 = GameUtils.toEggType2(petNum);
					}
					else if(index == 2)
					{
						egg23 = GameUtils.toEggType2(petNum);
					}
					else if(index == 3)
					{
						egg24 = GameUtils.toEggType2(petNum);
					}
					else if(index == 4)
					{
						egg25 = GameUtils.toEggType2(petNum);
					}
					else if(index == 5)
					{
						egg26 = GameUtils.toEggType2(petNum);
					}
					else if(index == 6)
					{
						egg27 = GameUtils.toEggType2(petNum);
					}
					else if(index == 7)
					{
						egg28 = GameUtils.toEggType2(petNum);
					}
					else if(index == 8)
					{
						egg29 = GameUtils.toEggType2(petNum);
					}
					else if(index == 9)
					{
						egg210 = GameUtils.toEggType2(petNum);
					}
					else if(index == 10)
					{
						egg211 = GameUtils.toEggType2(petNum);
					}
					else if(index == 11)
					{
						egg212 = GameUtils.toEggType2(petNum);
					}
					else
					{
						break;
					}
				}			
			}
			index ++;
		}
		
		// A random start rotates the results around the ring. With 3 slots and randomNum 1, egg1
		// lands in slot 1, egg2 in slot 2 and egg3 in slot 0. With 12 slots and randomNum 5, egg28
		// wraps to slot (5+7)%12 = 0.
		int randomNum = 0;
		// Seeded from TickCount, so draws seeded within the same tick pick the same start.
		System.Random random = new System.Random (System.Environment.TickCount);
		randomNum = random.Next(machineSiez);
		
		if(mState < START_CONTINUOUSEGG_LOTTERY || mState == START_Feast_LOTTERY || mState == START_DAILY_LOTTERY)
		{
			slots[randomNum] = egg1;
			slots[(randomNum+1)%machineSiez] = egg2;
			slots[(randomNum+2)%machineSiez] = egg3;
		}else{
			slots2[randomNum] = egg21;
			slots2[(randomNum+1)%machineSiez] = egg22;
			slots2[(randomNum+2)%machineSiez] = egg23;
			slots2[(randomNum+3)%machineSiez] = egg24;
			slots2[(randomNum+4)%machineSiez] = egg25;
			slots2[(randomNum+5)%machineSiez] = egg26;
			slots2[(randomNum+6)%machineSiez] = egg27;
			slots2[(randomNum+7)%machineSiez] = egg28;
			slots2[(randomNum+8)%machineSiez] = egg29;
			slots2[(randomNum+9)%machineSiez] = egg210;
			slots2[(randomNum+10)%machineSiez] = egg211;
			slots2[(randomNum+11)%machineSiez] = egg212;
		}

		// Queued after the header task from http_OnReceive and before the machine task; since
		// Update runs one task per frame, the machine starts no earlier than the third frame.
		Task task1 = delegate()
		{	
			Debug.LogError("test task");
		};
		SheduleTask(task1);
		
		
		
		
		Debug.LogError("handlestonelottery in taskq342251355");
		
		
		// Runs from Update: turns off the main camera, clears the dragon-soul count and hides this
		// screen, then configures the machine for mState.
		task = delegate(){
			Debug.LogError("handlestonelottery in task");
			myMainCamera.enabled = false;
			Debug.LogError("handlestonelottery in task1111");
			
			mGetDraggonSoulNum = 0;
			hideLottery();
                    if(mState != START_STONE_LOTTERY)
                    {
                        if (mState == START_FRIEND_LOTTERY)
                        {
						
						spoils.initialize(gambling);
                            SlotMachine.Instance.SetFinal(slots[0],slots[1],slots[2],SlotMachine.MachineType.FriendPointEgg);
                            SlotMachine.Instance.myDelegateFunc += SlotMachineDone;
                        }
                        else if (mState == START_CONTINUOUSEGG_LOTTERY)
                        {
							spoils.initialize(gambling);
                                // Only the egg12 and stone draws read a dragon-soul offset, so
                                // only they can lead to the dragon-soul dialog.
                                mGetDraggonSoulNum= DragonSoulManager.getInstance().OffsetDragonSoul;
                                SlotMachine2.bCreateFriend = false;
                                SlotMachine2.Instance.SetFinal(slots2[0],slots2[1],slots2[2],slots2[3],slots2[4],slots2[5],slots2[6],
                                    slots2[7],slots2[8],slots2[9],slots2[10],slots2[11]);
                                SlotMachine2.Instance.Reset(0);
                                SlotMachine2.Instance.myDelegateFunc += SlotMachineDone;
                        }
                        else if (mState == START_CONTINUOUSBOOK_LOTTERY)
                        {
                            // The book draw skips spoils and passes the raw ID array. Its only
                            // finish callback is ShowCamera, so SlotMachineDone's steps do not run
                            // for it.
                            SlotMachine2.bCreateFriend = false;
                            SlotMachine2.Instance.SetFinal(slots2[0], slots2[1], slots2[2], slots2[3], slots2[4], slots2[5], slots2[6],
                                slots2[7], slots2[8], slots2[9], slots2[10], slots2[11],ID);
                                SlotMachine2.Instance.Reset(1);
                                SlotMachine2.Instance.myDelegateFunc += ShowCamera;
                        }
                        else if (mState == START_CONTINUOUSFRIEND_LOTTER)
                        {
						spoils.initialize(gambling);
                            // bCreateFriend is static and set before each SetFinal; it is true
                            // only for the twelve-friend draw.
                            SlotMachine2.bCreateFriend = true;
                            SlotMachine2.Instance.SetFinal(slots2[0],slots2[1],slots2[2],slots2[3],slots2[4],slots2[5],slots2[6],
                                slots2[7],slots2[8],slots2[9],slots2[10],slots2[11]);
                            SlotMachine2.Instance.myDelegateFunc += SlotMachineDone;
                        }
                        else if (mState == START_Feast_LOTTERY)
                        {
                        
						spoils.initialize(gambling);
						    SlotMachine.Instance.SetFinal(slots[0], slots[1], slots[2], SlotMachine.MachineType.FestivalEgg);
                            SlotMachine.Instance.SetLightTexture();
                            SlotMachine.Instance.myDelegateFunc += SlotMachineDone;
                        }
                        else if (mState == START_DAILY_LOTTERY)
                        {
                        
						spoils.initialize(gambling);
	
						  SlotMachine.Instance.SetFinal(slots[0],slots[1],slots[2],SlotMachine.MachineType.DailySlot);
                            SlotMachine.Instance.myDelegateFunc += SlotMachineDone;
                        }
                    }
                    else
                    {
                        mGetDraggonSoulNum= DragonSoulManager.getInstance().OffsetDragonSoul;
				
					
						spoils.initialize(gambling);
                        SlotMachine.Instance.SetFinal(slots[0],slots[1],slots[2]);
                        SlotMachine.Instance.SetLightTexture();
					 SlotMachine.Instance.myDelegateFunc += SlotMachineDone;
					}

                    // Removes the LotterBtnIndex instance if one exists, then blocks touch until a
                    // finish callback restores it.
                    if (LotterBtnIndex.me != null)
                    {
                        LotterBtnIndex.me.DeleteMe();
                    }			
				SQYUIController.CanTouch= false;
		};
		
		SheduleTask(task);
		
		Debug.LogError("handlestonelottery100");
		
	}
	private void PostImageOnWall(int petID)
	{
		TALVENOPart4Controller.Instance.Post5StarPetDataOnWall(petID);
	}
	void updateFriendEggCount ()
	{
	}
	/// <summary>
	/// Undoes the camera and touch lock set when the machine started.
	/// </summary>
	void ShowCamera()
	{
		myMainCamera.enabled = true;
		SQYUIController.CanTouch = true;
	}
	/// <summary>
	/// Finish callback for every draw but book. A best pet is posted through TALVENOPart4Controller
	/// only for accounts with LoginType 1, then cleared. Camera and touch are restored, and the
	/// dragon-soul dialog appears when souls were gained. The spoils show last.
	/// </summary>
	void SlotMachineDone(){
		if (bestPet != null)
		{
			TALVENO.Log(string.Concat(new object[]{"best pet num ==", bestPet.number}));
			
			AccountData account = AccountManager.getInstance().loadAccountInfo();
			if(account != null && account.LoginType == 1)
			{
				PostImageOnWall(bestPet.id);
			}
			bestPet = null;
		}
		
		ShowCamera();
		
        GeneralDebugger.ConsoleDebug("#### slot machine is done ####");
		SQYUIController.CanTouch = true;

		updateFriendEggCount ();
		
		if (mGetDraggonSoulNum > 0)
		{
			string mes = TALVENO.Replace(1352, new object[]{mGetDraggonSoulNum.ToString()});
		

			GetDSView dialog =GetDSView.CreateDSView();
			// Tag 20 keeps AlertViewWithBehaviour from treating OK as a retry.
			dialog.alertTag = 20;
			dialog.myAlertViewBehaviour += AlertViewWithBehaviour;
			dialog.FreshUIWithData(mes);
			dialog.showView();
			mGetDraggonSoulNum = 0;
		}

			spoils.showSpoil();
	}
	
	/// <summary>
	/// Shows the egg count capped at GameUtils.getMaxNum with a "+" suffix. With a max of 99, a
	/// count of 120 shows "99+", while 99 itself shows "99".
	/// </summary>
	public void showFriendLottery(){
		string string1  = null;

		int count = player.getEggCount();
		if(count <= GameUtils.getMaxNum())
		{
			string1 = Convert.ToString (count);
		}
        else
        {
            string1 = Convert.ToString(GameUtils.getMaxNum()) + "+";
        }
		FriendCount.text = string1;
		
	}

	
	
	public void showLottery(){
		gameObject.SetActiveRecursively(true);
	}
	
	/// <summary>
	/// Deactivates this GameObject and all its children; the machine task calls it before starting
	/// a spin.
	/// </summary>
	public void hideLottery(){
		gameObject.SetActiveRecursively(false);
	}
	
	/**
	 * 安排任务，在Update中执行
	 */
	private void SheduleTask(Task newTask){
		Debug.LogError("test Shedule task1111");
		lock(_queueLock)
		{
			Debug.LogError("test Shedule task2222");
			TaskQueue.Enqueue (newTask);
			Debug.LogError("test Shedule task3333");
		}
	}
	
	/// <summary>
	/// Runs at most one task per frame and invokes it while still holding the lock. C# locks are
	/// reentrant, so a task may queue more work, which runs on later frames. Unity does not call
	/// Update while this component or its GameObject is inactive, so queued tasks wait until it is
	/// active again.
	/// </summary>
	void Update()
	{
		lock(_queueLock)
		{
			if(TaskQueue.Count > 0)
			{
				TaskQueue.Dequeue () ();
			}
		}
	}
}
