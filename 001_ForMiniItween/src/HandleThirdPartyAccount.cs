/*
 * Links a third-party account to the current game account and handles Kakao logout and unregister.
 * EndBindThirdPartCtrl saves the account data and sends a BIND_CHECKREGISTER request. The replies
 * reach http_OnReceive, which Start registers under BINDFINISH. Each reply, and each UI change, is
 * wrapped in a Task and run from Update, one per frame, under a lock. Kakao events of type 3 start
 * the quit animation. Events of type 4 queue a DELETE_USER request, and handleDeleteUser quits the
 * app when that request succeeds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HandleThirdPartyAccount : MonoBehaviour, ShowNetWorkErrorDelegate
{
	private const int RECEIVED_DEFAULT = -1; 
	private const int RECEIVED_RELOGIN = 0;
	private const int RECEIVED_LOGOUT= 1;
	private NotifyHttpResponseDelegate httpResponseDelegate;
	public static HandleThirdPartyAccount instance;
	
	private Queue<Task> TaskQueue = new Queue<Task>();
	private object _queueLock = new object();
	private int hasReceivedQuit = RECEIVED_DEFAULT;
	
	/// <summary>
	/// instance is set first, then the BINDFINISH handler is registered. OnDestroy removes that
	/// same delegate under the same key.
	/// </summary>
	void Start () {
		instance = this;
		RegAppStore();
	}
	
	private void downloadStart()
	{
	}

	private void downloadSuccess()
	{
	}

	private void downloadFailure()
	{
	}

	#region logout

	/// <summary>
	/// Shows the unregister prefab, waits 2 seconds so it can be seen, and then exits the app.
	/// </summary>
	IEnumerator QuitApplicationAnimation()
	{
		string pb_unReg = "Pack/unRegister";
		GameObject pb_Unreg = PrefabLoader.getPrefab(pb_unReg, LoadType.GAMEOBJECT) as GameObject;
		Instantiate(pb_Unreg);
		yield return new WaitForSeconds(2.0f);
		QuitAnimationFinished();
	}

	/// <summary>
	/// Un-pauses the application state first, then exits through the native Android interface and
	/// through Application.Quit.
	/// </summary>
	void QuitAnimationFinished() {
		onApplicationLaunched.OnPause (false);
		Android_Native_Interface.Exit (0);
		Application.Quit ();
	}

	#endregion

	#region KaKao

	/// <summary>
	/// KakaoReceiver.KakaoCenter must already be assigned, which happens in KakaoReceiver.Start.
	/// Otherwise these subscriptions throw.
	/// </summary>
	void RegKakao()
	{
		KakaoReceiver.KakaoCenter.kakaoEvent += new KakaoReceiver.KakaoCallBack(Kakao_Receive);
		KakaoReceiver.KakaoCenter.myThirdPartAccountEnd += new KakaoReceiver.ThirdPartAccountEnd(EndBindThirdPartCtrl);
	}

	/// <summary>
	/// The type codes come from KakaoReceiver: 3 is a logout result and 4 is an unregister result.
	/// Types 1 and 2 (friends and invite) are ignored here. A failure with an empty errInfo shows
	/// nothing.
	/// </summary>
	void Kakao_Receive(KakaoObj obj)
	{
		if (obj != null)
		{
			if (obj.type == 3)
			{
				if (obj.isOk) {
					StartCoroutine(QuitApplicationAnimation());
				}
				else {
					if (!string.IsNullOrEmpty(obj.errInfo)) {
						ShowNetworkError.showAlert(obj.errInfo);
					}
				}
			}
			else if (obj.type == 4)
			{
				if (obj.isOk) {
					if (unRegister == null)
					{
						// The task is built once and stored in a static field. Its lambda reads
						// ur_id and the Kakao user_id each time it runs, not when it is built, so
						// the values are current.
						unRegister = new Task(()=>{
							Conntecting.ShowView(ConnectTitleType.NONE);
							onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(RequestFactory.instanceHttpRequest(RequestType.DELETE_USER, 
							                                                                                                  new DeleteKakaoUserParam(onApplicationLaunched.playerController.ur_id, KakaoAccountManager.getInstance().accountInfo.user_id))); });
					}
					
					Task task = unRegister;
					SheduleTask(task);
				}
				else {
					if (!string.IsNullOrEmpty(obj.errInfo)) {
						ShowNetworkError.showAlert(obj.errInfo);
					}
				}
			}
		}
	}




	/// <summary>
	/// Static, so every instance shares the one cached unregister task.
	/// </summary>
	private static Task unRegister;
	void OnDestroy()
	{
		if (httpResponseDelegate != null)
		{
			EventCenter _EventCenter = onApplicationLaunched.eventCenter;
			_EventCenter.unRegisterEvent(DelegateType.HTTP_DELEGATE,EventReceiver.BINDFINISH , httpResponseDelegate);
		}
	}
	#endregion



	void RegAppStore()
	{
		 EventCenter _EventCenter = onApplicationLaunched.eventCenter;
		httpResponseDelegate = new NotifyHttpResponseDelegate(http_OnReceive);
		 _EventCenter.registerEvent(DelegateType.HTTP_DELEGATE, EventReceiver.BINDFINISH, httpResponseDelegate); 	
	}


	/// <summary>
	/// Also cached statically. Queuing it means the connecting view appears on the next Update, not
	/// right away.
	/// </summary>
	private static Task reShowBindUI;
	void showBindUI()
	{
		if (reShowBindUI == null)
		{
			reShowBindUI = new Task(()=>{
				Conntecting.ShowView(ConnectTitleType.NONE);
			});
		}
		
		Task task = reShowBindUI;
		SheduleTask(task);
	}
	
	private static Task reHideBindUI;
	void HideBindUI()
	{
		if (reHideBindUI == null)
		{
			reHideBindUI = new Task(()=>{
				Conntecting.HiddenView();
			});
		}
		
		Task task = reHideBindUI;
		SheduleTask(task);
	}

	/// <summary>
	/// A null account or a failed bind is ignored. The account data is put in TemporyData because
	/// http_OnReceive reads it back when the check reply arrives.
	/// </summary>
	public void EndBindThirdPartCtrl(AccountData ad, bool success)
	{
		if (ad != null)
		{
			if (success)
			{
				showBindUI();
				TemporyData.getInstance().accountData = ad;
				onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(RequestFactory.instanceHttpRequest(RequestType.BIND_CHECKREGISTER, 
				                                                                                                  new CheckRegisterParam(DeviceInfo.MAC, 
				                                                                                                                         ad.AccountUniqueId, ad.PlatformType)));
			}
		}
	}

	/// <summary>
	/// Every reply, of either kind, first hides the connecting view. The two casts are checked one
	/// after the other, so a reply matching neither type does nothing else.
	/// </summary>
	public void http_OnReceive(Response response)
	{
		Task task = new Task(()=>
		                     {
				                  Conntecting.HiddenView();
				                  if (response != null)
				                  {
					                  AccountManager am = AccountManager.getInstance();
					                  BindCheckRegisterResponse bindCR = response as BindCheckRegisterResponse;
					                  RegisterAccountResponse regACT = response as RegisterAccountResponse;
					                  if (bindCR != null)
					                  {
						                  if (bindCR.status == Response.ERROR)
						                  {
							                  ShowNetworkError.showAlert(bindCR.errorCode);
						                  }
						                  else 
						                  {
							                  // Binding completes only when the server reports
							                  // need == 0 and returns the current player's uid.
							                  // Null data or any other need value stops after
							                  // hiding the view.
							                  if (bindCR.data != null && bindCR.data.need == 0)
							                  {
								                  if (bindCR.data.uid == onApplicationLaunched.playerController.ur_id)
								                  {
									                  if (TemporyData.getInstance().accountData != null)
									                  {
										                  // Finishes the bind only if the data saved by
										                  // EndBindThirdPartCtrl is still present.
										                  am.laterBindThirdPartyFinished(TemporyData.getInstance().accountData);
									                  }

									                  // This object is made ShowNetworkError's delegate
									                  // before the success text (string 120) is shown.
									                  ShowNetworkError.csDelegate = this;
									                  ShowNetworkError.showAlert(StringsController.GetString(120));	

									                  // When a Google+ profile is loaded, the login status
									                  // is saved for it, the friend screen's Google+ label
									                  // (2228) and the player panel are refreshed if they
									                  // exist, and the login status is read back.
									                  if (GooglePlusAccountManager.getInstance().profile != null)
									                  {
										                  SharedPrefs prefs = SharedPrefs.getInstance();
										                  LoginStatus status = new LoginStatus(1, GooglePlusAccountManager.getInstance().profile.id, onApplicationLaunched.playerController.ur_id);
										                  prefs.saveValue(status, 100, true);
										                  if (FriendCtrl.self != null)
										                  {
											                  FriendCtrl.self.updateGooglePlusText(2228);
										                  }
										                  if (SQYUIPlayer.playerInstanse != null)
										                  {
											                  SQYUIPlayer.playerInstanse.freshPlayerInfo();
										                  }
										                  prefs.loadLoginStatusData(true);
									                  }
								                  }
								                  else // game account conflict
								                  {
									                  ShowNetworkError.showAlert(StringsController.GetString(2229));
									                  GooglePlusAccountManager.getInstance().profile = null;
									                  if (SQYUIPlayer.playerInstanse != null && SQYUIPlayer.playerInstanse.getAvatarCtrl() != null)
									                  {
										                  SQYUIPlayer.playerInstanse.getAvatarCtrl().freshPlayerName();
									                  }
									                  AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
									                  AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
									                  activity.Call("onLogoutGooglePlusWithoutConfirmation");
									                  if (FriendCtrl.self != null)
									                  {
										                  FriendCtrl.self.updateGooglePlusText(2227);
									                  }
								                  }
							                  }
						                  }
					                  }
					                  
					                  // A successful registration reply finishes the bind in the
					                  // same way as a matching uid, but without the Google+ steps.
					                  if (regACT != null)
					                  {
						                  if (regACT.status == Response.ERROR)
						                  {
							                  ShowNetworkError.showAlert(regACT.errorCode);
						                  }
						                  else 
						                  {
											  if (TemporyData.getInstance().accountData != null)
											  {
												  am.laterBindThirdPartyFinished(TemporyData.getInstance().accountData);
											  }
											  
											  ShowNetworkError.csDelegate = this;
											  ShowNetworkError.showAlert(StringsController.GetString(120));	
						                  }
				                  }
				}
		});
		SheduleTask(task);
	}

	public void handleDeleteUser(Response response)
	{
		// Only a CommonResponse without an error status counts as success and quits the app.
		CommonResponse commR = response as CommonResponse;
		// Any other response type is ignored, and the connecting view stays as it is.
		if (commR != null) {
			Conntecting.HiddenView();
			if (commR.status == Response.ERROR) {
				ShowNetworkError.showAlert(commR.errorCode);
			} else {
				StartCoroutine(QuitApplicationAnimation());
			}
		}
	}
	
	/// <summary>
	/// The input string is not used.
	/// </summary>
	public void OnBtnOkDownEnd(string input)
	{
		// because InGameMenu is from unloaded scene to go to this scene, 
		// so we want to restet the state when loaded.
		TALVENOPart6Controller.getInstance().RestMenuState();
	}

	// Update is called once per frame
	void Update () {
		lock (_queueLock)
		{
			if (TaskQueue.Count > 0)
			{
				Task taskToExecute = TaskQueue.Dequeue();
				taskToExecute();
			}
		}
	}

	void SheduleTask(Task newTask)
	{
		lock (_queueLock)
		{
			TaskQueue.Enqueue(newTask);
		}
	}
	
}
