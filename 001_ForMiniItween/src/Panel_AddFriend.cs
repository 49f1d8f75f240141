/*
 * Shows the player's pending friend applications in a scrolling list, where each one can be
 * accepted or refused, and sends a friend application to a typed player ID. Init loads the row
 * prefab, sets the labels, registers http_OnReceive for APPLYFDLIST HTTP events and requests the
 * list. The scroll view gets its rows through the TALVENOScrollDelegate methods, and each row's
 * choice comes back to confirm, which sends HANDLE_APPLY. Every HTTP response is wrapped in a Task
 * and queued under a lock; Update runs at most one queued task per frame, and that task refreshes
 * the list and shows alerts. close unregisters the handler and then destroys the panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Panel_AddFriend : MonoBehaviour ,TALVENOScrollDelegate {
	
	//每行Cell
	private GameObject Pb_AddFriendItem;
	//左上
	[SerializeField] private GameObject go_TopLeft;
	//右下
	[SerializeField] private GameObject go_BottomRight;
	//滑动显示的Cell
	[SerializeField]
	private TALVENOScrollView scrView;
	[SerializeField]
	private MDSQYText txtID;
	[SerializeField]
	private MDSQYText txtFrindID;
	[SerializeField]
	private MDSQYText yourName;
	[SerializeField]
	private MDSQYText AddFriend;
	[SerializeField]
	private MDSQYText EnterName;

	/// <summary>
	/// Last list received from the server. It is null until the first response arrives, and every
	/// row lookup indexes its data array.
	/// </summary>
	private RetrieveApplyListResponse mApplyList;
	
	//是否被调用过http delegate 
	private bool hasRegDelegateBefore = false;

	/// <summary>
	/// Kept in a field so close can unregister the same delegate instance that Init registered.
	/// </summary>
	private NotifyHttpResponseDelegate httpResponseDelegate;

	private const int BTN_SEARCH = 0;
	private const int BTN_INPUT = 1;
	
	/// <summary>
	/// http_OnReceive fills this queue and Update drains it; _queueLock guards both sides.
	/// </summary>
	private Queue<Task> TaskQueue = new Queue<Task>();
	private object _queueLock = new object();

	private string inputContent;

	#region Init
	public void Init()
	{
		Pb_AddFriendItem = PrefabLoader.getPrefab("Pack/quavedex/FriendView/AddFriendItem", LoadType.GAMEOBJECT) as GameObject;
		txtID.text = onApplicationLaunched.playerController.ur_id.ToString();
		yourName.text = StringsController.GetString(2139);
		AddFriend.text = StringsController.GetString(38);
		EnterName.text = StringsController.GetString(2140);
		// Makes this panel answer the scroll view's requests for the row count and for each row.
		scrView.csDelegate = this;
		
		if (!hasRegDelegateBefore) 
		{
			httpResponseDelegate = http_OnReceive;
			onApplicationLaunched.eventCenter.registerEvent(DelegateType.HTTP_DELEGATE,EventReceiver.APPLYFDLIST,httpResponseDelegate);
			hasRegDelegateBefore = true;
		}
		
		// Sends the first list request. The loading view it shows is hidden when the queued
		// response task runs.
		getLastedApplyList();
	}
	
	public void close()
	{
		onApplicationLaunched.eventCenter.unRegisterEvent(DelegateType.HTTP_DELEGATE, EventReceiver.APPLYFDLIST, httpResponseDelegate);
		Destroy(this.gameObject);
	}
	#endregion


	#region Scroll View
	public TALVENOScrollViewCell TALVENOScrollCellWithIndex(TALVENOScrollView scrView, int index) 
	{
		// Cells use identifier 1 for reuse. A cached cell is refilled with the row at index, and a
		// new cell is filled inside Create. Both read mApplyList.data[index], so index must be
		// below NumberOfScrollCells.
		TALVENOScrollViewCell cell = scrView.getCacheCellsWithIdentifier(1);
		if (cell == null) 
		{
			cell  = Create(index);
			cell.identifier = 1;
		}
		else
		{
			AddFriendItemCtrl tmp = cell as AddFriendItemCtrl;
			if(tmp != null)
			{
				tmp.FreshUI(mApplyList.data[index]);
			}
		}
		
		return cell;
	}
	
	
	public int NumberOfScrollCells()
	{
		// Returns 0 until a list with a data array has arrived, so the scroll view asks for no
		// rows instead of indexing null.
		if(mApplyList != null && mApplyList.data != null)
		{
			return mApplyList.data.Length;
		}
		
		return 0;
	}

	public void selectScrollViewCellAndIndex(TALVENOScrollViewCell aCell, int index)
	{
		
	}
	
	public void holdScrollViewCellAndIndex(TALVENOScrollViewCell aCell, int index)
	{

	}
	
	public void updataShowScrollViewCell(TALVENOScrollViewCell aCell, int index)
	{
		
	}
	
	#endregion
	
	//应用列表 cell UI创建
	AddFriendItemCtrl Create(int index)
	{
		GameObject cellGo = Instantiate(Pb_AddFriendItem) as GameObject;
		AddFriendItemCtrl cellCtrl = cellGo.GetComponent<AddFriendItemCtrl>();
		cellCtrl.createItemUI(mApplyList.data[index]);
		// Each row reports the player's accept or refuse choice through confirm.
		cellCtrl.myConfirm += confirm;
		
		return cellCtrl;
	}

	//获得应用列表数目
	private void getLastedApplyList()
	{
		//获取应用列表
		onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(RequestFactory.instanceHttpRequest(RequestType.RETRIEVE_APPLY_LIST, 
			new CommonParam(onApplicationLaunched.playerController.ur_id)));
		// The loading view stays up until the queued response task calls Conntecting.HiddenView.
		Conntecting.ShowView(2036);
				
	}
	
	#region 接受/拒绝 请求
	/// <summary>
	/// OK true accepts and false refuses; both send HANDLE_APPLY for the application's id.
	/// </summary>
	private void confirm(ApplyList OneApply, bool OK)
	{
		if(OK)
		{
			agreeApply(OneApply);
		}
		else
		{
			refuseApply(OneApply);
		}
	}
	
	void agreeApply(ApplyList OneApply)
	{
		GeneralDebugger.ConsoleWrite("agree Apply");
		if (OneApply != null) 
		{
			// The third HandleApplyParam argument is 1 here and 0 in refuseApply. A null
			// application sends nothing.
			onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(RequestFactory.instanceHttpRequest(RequestType.HANDLE_APPLY, 
				                                                                                                         new HandleApplyParam(onApplicationLaunched.playerController.ur_id, OneApply.id, 1)));
			Conntecting.ShowView(2036);
		}
	}
	
    //拒绝应用
	void refuseApply(ApplyList OneApply)
	{
		GeneralDebugger.ConsoleWrite("refuse apply");
		if (OneApply != null) 
		{
			onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(RequestFactory.instanceHttpRequest(RequestType.HANDLE_APPLY, 
				                                                                                                         new HandleApplyParam(onApplicationLaunched.playerController.ur_id, OneApply.id, 0)));
			Conntecting.ShowView(2036);
		}
	}
	#endregion
	
	#region 发送好友申请
	private void sendApply(int applyId)
	{
		onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(RequestFactory.instanceHttpRequest(RequestType.APPLY_A_FRIEND, 
				                                                                                               new ApplyAFriendParam(onApplicationLaunched.playerController.ur_id, applyId)));
		Conntecting.ShowView(2036);
	}
	#endregion
	
	
	#region Update View Function
	//更新应用显示
	private void updateApplyList(RetrieveApplyListResponse applyList)
	{
		// The list is stored before the reset and reload so the delegate methods answer from the
		// new data.
		mApplyList = applyList;
		
		//重置滑动显示
		scrView.AllReset();
		
		scrView.reloadData();
		scrView.UpdateHeight(true);			
	}
	
	
	//弹出alert
	private void showAlert(CommonResponse comm)
	{
		// The first message joins string 57 with the string whose key is the server's errorCode.
		string[] msg = {StringsController.GetString(57)+StringsController.GetString(comm.errorCode),StringsController.GetString(22)};
		TALVENOAlertView alert = TALVENOAlertView.CreateAlertView(1,msg);
	    alert.myAlertViewBehaviour += AlertViewBehaviour;	
		alert.showView();
	}

	//弹出alert
	private void showAlert()
	{
		string[] msg = {StringsController.GetString(58), StringsController.GetString(22)};
		TALVENOAlertView alert = TALVENOAlertView.CreateAlertView(1, msg);
		alert.myAlertViewBehaviour += AlertViewBehaviour;	
		alert.showView();
	}

	/// <summary>
	/// OK or Cancel only starts hiding the alert. The alert is destroyed once it reports
	/// VIEW_DID_HIDDEN, so it is not removed while it is still hiding.
	/// </summary>
	private void AlertViewBehaviour(MDAlertBehaviour ab, MDBaseAlertView alertView)
	{
		if(ab == MDAlertBehaviour.CLICK_OK || ab == MDAlertBehaviour.CLICK_CANCEL)
		{
			
			alertView.hiddenView();
		}
		else if(ab == MDAlertBehaviour.VIEW_DID_HIDDEN)
		{
			Destroy(alertView.gameObject);
		}
	}
	#endregion
	
	#region Http

	//对http消息的响应
	private void http_OnReceive(Response response)
	{
		// The UI work is not done here; it is deferred into a Task that Update runs later.
		Task newTask = delegate {
			
			Conntecting.HiddenView();
			//更新应用列表数目
			if (response != null &&  response.status != Response.ERROR)
			{
				RetrieveApplyListResponse listResponse = response as RetrieveApplyListResponse;
				if(listResponse != null)
				{
					updateApplyList(listResponse);
					FriendCtrl.self.setFriendApplyListInfo(NumberOfScrollCells());
				}
			}
			
			// Separately, any CommonResponse raises an alert: an error response shows its error
			// code text, and a non-error response shows string 58.
			if(response != null)
			{
				CommonResponse conmm = response as CommonResponse;
				if(conmm!= null && conmm.status == Response.ERROR)
				{
				   showAlert(conmm);
				}
				else if(conmm!= null && conmm.status != Response.ERROR)
				{
					showAlert();
				}
			}
		};
		
		
		SheduleTask(newTask);
	}
	#endregion
	
	#region CheckInput
	//检查输入是否正确
	void check()
	{
		// Three cases end in an alert: empty input shows string 55, non-numeric input shows 56,
		// and the player's own ID shows 150. Example: "abc" fails int.Parse in check(string) and
		// shows 56. A number equal to ur_id shows 150, and any other number is sent with
		// sendApply.
		if(!string.IsNullOrEmpty(inputContent))
		{
			bool isOk = check(inputContent);
			
			if(isOk)
			{
				if(checkInputId(inputContent))
				{
					//发送Http请求
					//需要Id
					sendApply(int.Parse(inputContent));
				}
				else
				{
					string[] msgs = new string[]{StringsController.GetString(150),StringsController.GetString(22)};
					showAlert(msgs);
					return;
				}
			}
			else
			{
				string[] msgs = new string[]{StringsController.GetString(56),StringsController.GetString(22)};
				showAlert(msgs);
				return;
			}
		}
		else
		{
			string[] msgs = new string[]{StringsController.GetString(55),StringsController.GetString(22)};
			showAlert(msgs);
			return;
		}
	}

	bool check(string input)
	{
		bool isOk = false;
		if(input != null)
		{
			// Input is valid only if int.Parse succeeds and MathHelper.IsNum also accepts it. A
			// value out of int range, such as "99999999999", throws and counts as invalid.
			try{
				int intInput =int.Parse(input);
				isOk = MathHelper.IsNum(input);
			}catch(System.Exception e)
			{
				isOk = false;
			}
		}

		return isOk;
	}

	bool checkInputId(string input)
	{
		bool isOk = false;
		int result = 0;
		try{
			result = int.Parse(input);
			
			// An application to the player's own ID is rejected, and a parse failure also returns
			// false.
			if(result == onApplicationLaunched.playerController.ur_id)
			{
				//不能发送给自己好友申请
				isOk = false;
			}
			else
			{
				isOk = true;
			}
		}catch(System.Exception e){
			isOk = false;
		}
		

		return isOk;
	}

	private void showAlert(string[] msg)
	{
		TALVENOAlertView alert = TALVENOAlertView.CreateAlertView(1, msg);
		alert.myAlertViewBehaviour += AlertViewListener;	
		alert.showView();
	}
	
	//所有的button事件处理
	void OnButtonClick (int index)
	{
		// BTN_SEARCH copies the friend ID field into inputContent before checking it; BTN_INPUT
		// does nothing.
		switch(index)
		{
		case BTN_SEARCH:
			
			inputContent = txtFrindID.text;
			check();
			break;


		case BTN_INPUT:
			break;

		}
	}	
	
	void AlertViewListener(MDAlertBehaviour ab, MDBaseAlertView alertView)
	{
		if(ab == MDAlertBehaviour.CLICK_OK || ab == MDAlertBehaviour.CLICK_CANCEL)
		{
			alertView.hiddenView();
		}
		else if(ab == MDAlertBehaviour.VIEW_DID_HIDDEN)
		{
			Destroy(alertView.gameObject);
		}
	}
	#endregion

	
	/// <summary>
	/// The lock lets http_OnReceive enqueue safely even if it runs on a different thread from
	/// Update.
	/// </summary>
	private void SheduleTask(Task newTask) {
		lock (_queueLock) {
			TaskQueue.Enqueue(newTask);
		}
	}
	
	void Update () {
		
		// Only one task is dequeued per frame, so a burst of responses is handled over several
		// frames. The task runs while the lock is still held.
		lock (_queueLock) {
			if (TaskQueue.Count > 0) {
				Task dequeTask = TaskQueue.Dequeue();
				dequeTask();
			}
		}
	}
}
