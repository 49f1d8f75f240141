/*
 * Shows a daily reward popup built around the seven milestone days in dayData. CreateView places
 * the object at x = 1000 and init sends the reward query. The reply runs from a task queue that
 * Update drains one per frame, and it decides whether the popup appears, builds reward cells and
 * marks the milestone slots. OnBtnOk either requests the claim or closes the popup, and both close
 * paths raise myDelegateBehaviour with 10 and then 11 before destroying the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using com.adjust.sdk;

public class QQDailyRewardView : MonoBehaviour
{
	private NotifyHttpResponseDelegate httpResponseDelegate;
	
	private EventCenter eventCenter;
	
	private PlayerController player;
	
	//每日奖励界面中提示信息lable
	public MDSQYText lab_Msg;
	//每日奖励界面中天数标题
	public MDSQYText lab_Title;
	//确定字体
	public MDSQYText lab_btn;
	
	
	//当前是第几天
	private int continueDay;
	
	/// <summary>
	/// Filled from the query reply: 0 makes handleSuccess show the popup with the claim text and
	/// makes OnBtnOk send the claim request; any other value closes the popup.
	/// </summary>
	private int curDay;
	
	/// <summary>
	/// CreateView parks the popup at x = 1000, out of sight; showViewIE moves it here at the end of
	/// the frame, so a popup closed straight from the reply is never seen.
	/// </summary>
	private Vector3 v3_AlertViewTempPosition;
	
	//每周奖励界面图片特效
	public List<GameObject> list_imgdayup = new List<GameObject>();
	private Queue<Task> TaskQueue = new Queue<Task>();
	private System.Object _queueLock = new System.Object();
	
	private void ScheduleTask(Task newTask)
	{
		lock(_queueLock)
		{
			TaskQueue.Enqueue(newTask);
		}
	}
	
	void Update()
	{
		lock (_queueLock)
		{
			if (TaskQueue.Count > 0)
			{
				Task currentTask = TaskQueue.Dequeue();
				currentTask();
			}
		}
	}
	/// <summary>
	/// Starts the Adjust SDK in the production environment with verbose logging as soon as the
	/// component starts, independent of the reward query.
	/// </summary>
	void Start()
	{
		AdjustConfig adjustConfig = new AdjustConfig("{YourAppToken}", AdjustEnvironment.Production);
		adjustConfig.setStartAutomatically(true);
		adjustConfig.setLogLevel(AdjustLogLevel.Verbose);
		Adjust.start(adjustConfig);
	}
	
	/// <summary>
	/// Raised with 10 when hiding begins and with 11 just before destruction, from both hiddenView
	/// and hiddenViewDirect.
	/// </summary>
	public delegate void OnDelegateBehaviour(int flag);
	public event OnDelegateBehaviour myDelegateBehaviour;
	
	//第几天
	private int[] dayData = new int[]{1,3,7,14,21,30,45};
	/// <summary>
	/// Gets the title.
	/// </summary>
	/// <returns>The title.</returns>
	public string getTitle()
	{
		string title = string.Empty;
		title = StringsController.GetString(31000);
		return title;
	}
	
	public List<MDSQYText> list_day = new List<MDSQYText>();
	
	/// <summary>
	/// Labels each slot with its dayData milestone plus string 2157 and adds "s" after every slot
	/// but the first, e.g. slot 2 shows 7 followed by that string and "s"; more than seven entries
	/// in list_day throw IndexOutOfRangeException.
	/// </summary>
	private void init()
	{
		for (int i = 0; i < list_day.Count; i++)
		{
			int day = i + 1;
			day = dayData[i];
			list_day[i].text = day.ToString() + StringsController.GetString(2157);
			if (i > 0)
			{
				list_day[i].text = day.ToString() + StringsController.GetString(2157) + "s";
			}
		}
		
		eventCenter = onApplicationLaunched.eventCenter;
		player = onApplicationLaunched.playerController;
		continueDay = player.continuousDay;
		continueDay = player.totalDay;
		
		httpResponseDelegate = new NotifyHttpResponseDelegate(http_OnReceive);
		eventCenter.registerEvent(DelegateType.HTTP_DELEGATE, EventReceiver.QQDAILYREWARD, httpResponseDelegate);
		
		Conntecting.ShowView();
		onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(
		                      RequestFactory.instanceHttpRequest(RequestType.QQDAILY_REWARD, 
		                      new QQDailyRewardParam(onApplicationLaunched.playerController.ur_id)));
	}
	
	private void refreshUI()
	{
		
	}
	
	public static QQDailyRewardView CreateView()
	{
		string BasePath = "Pack/XQ/";
		GameObject viewObj = EmptyLoad.CreateObj(PrefabLoader.getPrefab(BasePath + "QQDailyReward", LoadType.GAMEOBJECT));
		viewObj.transform.position = new Vector3(1000f, 0f, -25f);
		QQDailyRewardView myView = viewObj.GetComponent<QQDailyRewardView>();
		myView.init();
		return myView;
	}
	
	private void OnBtnOk()
	{
		// With curDay 0 the tap sends the claim request and leaves closing to the claim reply;
		// otherwise it closes with the scale animation.
		if(curDay == 0)
		{
			Conntecting.ShowView();
			onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(
			                      RequestFactory.instanceHttpRequest(RequestType.QQDAILY_REWARD_GET, 
			                                                         new QQDailyRewardParam(onApplicationLaunched.playerController.ur_id)));
		}
		else
		{
			hiddenView();
		}
		
	}
	
	private void OnBtnOther()
	{
	}
	
	private void http_OnReceive(Response response)
	{
		Task currentTask = delegate()
		{
			Conntecting.HiddenView();

			// Each response type is tested on its own; a reply matching none of the three only
			// hides the connecting indicator.
			ExceptionResponse expResp = response as ExceptionResponse;
			if (expResp != null)
			{
				handleException(expResp);
			}
			
			QQDailyRewardResponse rawardResp = response as QQDailyRewardResponse;
			if(rawardResp != null)
			{
				handleSuccess(response);
			}
			
			QQDailyRewardGetResponse rawardGetResp = response as QQDailyRewardGetResponse;
			if(rawardGetResp != null)
			{
				handleSuccess2(response);
			}

		};
		ScheduleTask(currentTask);
	}
	
	private void handleException(ExceptionResponse resp)
	{
		// The alert needs a non-null response, but the popup is closed either way.
		if (resp != null)
		{
			ShowNetworkError.showAlert(resp.exception);
			
		}
		hiddenViewDirect();
	}
	
	public void handleSuccess2(Response response)
	{
		// A successful claim refreshes the player panel and closes with the animation; an error
		// status shows its code and closes at once; a null response leaves the popup open.
		if (response != null && response.status != Response.ERROR)
		{
			QQDailyRewardGetResponse localResp = response as QQDailyRewardGetResponse;
			SQYUIPlayer.playerInstanse.freshPlayerInfo();
			
			hiddenView();
		}
		else if (response != null && response.status ==  Response.ERROR)
		{
			ShowNetworkError.showAlert(response.errorCode);
			hiddenViewDirect();
		}
	}
	
	public void handleSuccess(Response response)
	{
		if (response != null && response.status != Response.ERROR)
		{
			QQDailyRewardResponse localResp = response as QQDailyRewardResponse;
			QQRewardList rewardResp;
			rewardResp = localResp.data.data;
			curDay = localResp.data.curDay;
			// The popup appears only when curDay is 0 and continueDay exactly equals a milestone,
			// e.g. 5 closes it at once and 7 shows it; the early return also skips the tracking
			// events at the end.
			if(curDay == 0)
			{
				if (HasReward(continueDay) == false)
				{
					hiddenViewDirect();
					return ;
				}
				lab_Msg.text = StringsController.GetString(13002);
				lab_btn.text = StringsController.GetString(13004);
				showView();
			}
			else
			{
				hiddenViewDirect();
			}
			
			if(curDay == 0)
			{
				if (continueDay == 0)
					continueDay = 1;
				// Builds nine reward cells: slots 1 to 6 take the first entry of o1 to o6, and
				// slot 0 takes three entries of o7 at x 3.2, 0 and -3.2. Cells hang under each
				// slot image's parent rather than the image, so hiding an image in the loop below
				// leaves its reward visible. list_imgdayup needs seven entries and o7 three.
				QQDailyRewardCell RewardCell = null;
				RewardCell = QQDailyRewardCell.CreateView();
				RewardCell.transform.parent = list_imgdayup[1].transform.parent;
                RewardCell.transform.localPosition = new Vector3(0f, 0f, -0.1f);
				RewardCell.refreshUI(rewardResp.o1[0]);

				RewardCell = QQDailyRewardCell.CreateView();
				RewardCell.transform.parent = list_imgdayup[2].transform.parent;
                RewardCell.transform.localPosition = new Vector3(0f, 0f, -0.1f);
				RewardCell.refreshUI(rewardResp.o2[0]);

				RewardCell = QQDailyRewardCell.CreateView();
				RewardCell.transform.parent = list_imgdayup[3].transform.parent;
                RewardCell.transform.localPosition = new Vector3(0f, 0f, -0.1f);
				RewardCell.refreshUI(rewardResp.o3[0]);

				RewardCell = QQDailyRewardCell.CreateView();
				RewardCell.transform.parent = list_imgdayup[4].transform.parent;
                RewardCell.transform.localPosition = new Vector3(0f, 0f, -0.1f);
				RewardCell.refreshUI(rewardResp.o4[0]);

				RewardCell = QQDailyRewardCell.CreateView();
				RewardCell.transform.parent = list_imgdayup[5].transform.parent;
                RewardCell.transform.localPosition = new Vector3(0f, 0f, -0.1f);
				RewardCell.refreshUI(rewardResp.o5[0]);

				RewardCell = QQDailyRewardCell.CreateView();
				RewardCell.transform.parent = list_imgdayup[6].transform.parent;
                RewardCell.transform.localPosition = new Vector3(0f, 0f, -0.1f);
				RewardCell.refreshUI(rewardResp.o6[0]);

				RewardCell = QQDailyRewardCell.CreateView();
				RewardCell.transform.parent = list_imgdayup[0].transform.parent;
                RewardCell.transform.localPosition = new Vector3(3.2f, 0f, -0.1f);
				RewardCell.refreshUI(rewardResp.o7[0]);

				RewardCell = QQDailyRewardCell.CreateView();
				RewardCell.transform.parent = list_imgdayup[0].transform.parent;
                RewardCell.transform.localPosition = new Vector3(0f, 0f, -0.1f);
				RewardCell.refreshUI(rewardResp.o7[1]);

				RewardCell = QQDailyRewardCell.CreateView();
				RewardCell.transform.parent = list_imgdayup[0].transform.parent;
                RewardCell.transform.localPosition = new Vector3(-3.2f, 0f, -0.1f);
				RewardCell.refreshUI(rewardResp.o7[2]);

				//设置奖励提示
				lab_Title.text = TALVENO.Replace(13001, continueDay);

				for (int i = 0; i < 7; i++)
				{
				
					// nowDay is the slot of continueDay, found as the milestones below it plus
					// one, e.g. 7 gives 2 + 1 = 3. Slot 0 is hidden, slots 1 up to nowDay - 1 show
					// everyday-04, slot nowDay shows everyday-07 and later slots are hidden. At 45
					// nowDay reaches 7 and becomes 0, which shows every slot, slot 0 as
					// everyday-08.
					int nowDay = continueDay;
					nowDay = GetDayIndex(continueDay) + 1;
					
					if(nowDay >= 7)
						nowDay = 0;
					
					if (nowDay == 0)
					{
						if (i == 0)
						{
							list_imgdayup[i].SetActiveRecursively(true);
							list_imgdayup[i].GetComponent<TALVENOSprite>().PlayAnim("everyday-08");
							list_imgdayup[i].transform.localPosition = new Vector3(0f, 0f, -0.5f);
						}
						else
						{
							list_imgdayup[i].SetActiveRecursively(true);
							list_imgdayup[i].GetComponent<TALVENOSprite>().PlayAnim("everyday-04");
							list_imgdayup[i].transform.localPosition = new Vector3(0.1f, -0.06f, -0.5f);
						}
						continue;
					}
					if(i < nowDay && i > 0)
					{
						list_imgdayup[i].SetActiveRecursively(true);
						list_imgdayup[i].GetComponent<TALVENOSprite>().PlayAnim("everyday-04");
						list_imgdayup[i].transform.localPosition = new Vector3(0.1f, -0.06f, -0.5f);
					}
					else if(i == nowDay)
					{
						list_imgdayup[i].SetActiveRecursively(true);
						list_imgdayup[i].GetComponent<TALVENOSprite>().PlayAnim("everyday-07");
						list_imgdayup[i].transform.localPosition = new Vector3(0f, 0f, -0.5f);
					}
					else
					{
						list_imgdayup[i].SetActiveRecursively(false);
					}
				}
				refreshUI();
			}
		}
		else if (response != null && response.status ==  Response.ERROR)
		{
			ShowNetworkError.showAlert(response.errorCode);
			hiddenViewDirect();
		}
		
		#region GooglePlus_PangeaEvents
		// Reached on every path except the early return for a non-milestone day, so error replies
		// and nonzero curDay also send this event and the Adjust event below.
		GooglePlusAccountManager.doSendPangeaEvent(GooglePlusAccountManager.PANGEA_EVENTS.DT_TAP_GITFTS_RECEIVE);
		#endregion
		
		#region Adjust
		AdjustEvent adjustEvent = new AdjustEvent("{RewardReceivedEventToken}");
		Adjust.trackEvent(adjustEvent);
		#endregion
	}
	
	/// <summary>
	/// 获取天数的index
	/// </summary>
	/// <returns>The day index.</returns>
	/// <param name="_day">Day.</param>
	private int GetDayIndex(int _day)
	{
		int index = 0;
		foreach (int day in dayData)
		{
			if (_day > day)
			{
				index++;
			}
		}
		return index;
	}
	
	/// <summary>
	/// True only for an exact milestone; 0, negatives and in-between days give false.
	/// </summary>
	private bool HasReward(int _day)
	{
		foreach (int day in dayData)
		{
			if (_day == day)
			{
				return true;
			}
		}
		return false;
	}
	
	public void showView()
	{
		// Touch stays blocked until showViewIE has moved and rescaled the popup at the end of the
		// frame; the tracking events are sent right away.
		SQYUIController.CanTouch = false;
		v3_AlertViewTempPosition = new Vector3(0f, 0f, -25f);
		StartCoroutine(showViewIE());
		
		#region GooglePlus_PangeaEvents
		GooglePlusAccountManager.doSendPangeaEvent(GooglePlusAccountManager.PANGEA_EVENTS.DT_TAP_GIFTS);
		#endregion
		
		#region Adjust
		AdjustEvent adjustEvent = new AdjustEvent("{GiftsShownEventToken}");
		Adjust.trackEvent(adjustEvent);
		#endregion
	}
	
	IEnumerator showViewIE()
	{
		yield return new WaitForEndOfFrame();
		transform.position = v3_AlertViewTempPosition;
		transform.localScale = Vector3.one;
		showViewEnd();
	}
	
	protected void showViewEnd()
	{
		SQYUIController.CanTouch = true;
	}
	
	
	public void hiddenView()
	{
		if(myDelegateBehaviour != null)
		{
			myDelegateBehaviour(10);	
		}
		// 10 is raised before the 0.2-second shrink to zero scale; 11 and destruction follow in
		// hiddenViewEnd through the tween's myDelegateFunc.
		MiniItween myitween = MiniItween.ScaleTo(gameObject, 
            Vector3.zero,
		                                         0.2f, 
		                                         MiniItween.EasingType.Normal);
		myitween.myDelegateFunc += hiddenViewEnd;
	}
	
	public void hiddenViewDirect()
	{
		// Raises 10 and 11 back to back and destroys the popup without animation; used on the
		// error and no-reward paths.
		if(myDelegateBehaviour != null)
		{
			myDelegateBehaviour(10);	
		}
		hiddenViewEnd();
	}
	
	protected void hiddenViewEnd()
	{
		if(myDelegateBehaviour != null)
		{
			myDelegateBehaviour(11);
		}
		// Once the object is destroyed Update no longer runs, so tasks still in the queue are
		// dropped.
		Destroy(gameObject);
	}
}
