/*
 * Runs the login screen. Start builds the login UI, registers http_OnReceive for HTTP responses,
 * preselects the first entry of the last-server list and requests the server list. Responses and
 * native callbacks do their UI work by wrapping it in Tasks. SheduleTask queues these under
 * _queueLock, and Update runs them one per frame. The login button leads through login and
 * readAccountInfo (or a bind window or Google sign-in) to readLocalConfig, whose completion either
 * offers battle recovery or calls playerController.login. A LOGIN response unregisters the handler
 * and starts the resource check, and a successful download loads the next scene.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using JsonFx.Json;

public class Menu : MonoBehaviour, ShowNetWorkErrorDelegate, ReachabilityDelegate 
{
  const int BTN_LOGIN 		= 0;
  const int BTN_SERVERLIST 	= 1;
  const int BTN_KAKAO_LOGIN = 2;
  const int BTN_GUEST_LOGIN = 3;
  const bool ENABLE 		= true;
  const bool DISABLE	 	= false;

  /// <summary>
  /// Root of the instantiated login UI; initUIText replaces it, and downloadSuccess destroys it and
  /// sets it to null.
  /// </summary>
  GameObject Login_UI;
  LoginUI	sc_loginUI;

  public GameObject go_TextUI; 

  public InstanceOnce instanceOnce;

  public GameObject WaitingPrefab;
  public GameObject LoginTipsPrefab;
  public GameObject ServerListPrefab;

  LoginProgress sc_Progress;
  /// <summary>
  /// False from Start until a server-list reply arrives. showServerList requires it, and the
  /// getToken branch of login requires and clears it, so a second tap does not start a second
  /// config read until a server-full alert or a download failure sets it back.
  /// </summary>
  bool 				isTouched = false;
  EventCenter		 			 _eventCenter;
  private GameObject go_waiting;
  private GameObject go_tips;
  /// <summary>
  /// UI work produced by callbacks is queued here and drained by Update; every access goes through
  /// _queueLock.
  /// </summary>
  private Queue<Task> TaskQueue = new Queue<Task>();
  private object _queueLock = new object();

  /// <summary>
  /// Server used for login: the first last-used entry at start, the first listed one if none, or
  /// the one picked in the server list. readLocalConfig reads it without a null check and is only
  /// reached through login, which checks it.
  /// </summary>
  PartitionServer selectedServer = null;

  Message91 thirdPartyMessage;

  /// <summary>
  /// Kept in a field so the same delegate instance registered in Start can be unregistered when the
  /// LOGIN response arrives.
  /// </summary>
  NotifyHttpResponseDelegate httpResponseDelegate;

  /// <summary>
  /// While getToken is false, login skips the account checks and calls readLocalConfig directly;
  /// getUniqueID becomes true in loginThirdPartyFinished.
  /// </summary>
  bool getToken;
  bool getUniqueID;
  BindThirdPartyAccount bindViewScript;

  string[] duringTutorialExtensionUrl = new string[]{
    "initial.unity3d",
    "3DModel1.unity3d",
    "3DModel2.unity3d",
    "3DModel3.unity3d",
    "3DModel4.unity3d",
    "3DModel5.unity3d",
    "3DModel6.unity3d",
    "3DModel7.unity3d"
    };



  /// <summary>
  /// Caps the frame rate and adjusts resolution before Start runs. Example: a 1080 x 1794 screen
  /// falls in the 1776-1920 height range and is switched to full-screen 1080 x 1920, while 1080 x
  /// 2160 is left as is.
  /// </summary>
  void Awake()
  {
    Application.targetFrameRate = 60;
    GooglePlusAccountManager.getInstance().DeviceType = SystemInfo.deviceModel;

    if(Screen.width == 1080)
    {
        if(Screen.height >= 1776 && Screen.height <= 1920)
        {
            Screen.SetResolution(1080 , 1920 , true );
        }
    }
    
    // For one specific device model the resolution is forced to 1200 x 2090; this check comes
    // after the width rule, so on that model this call comes last.
    string s_deviceType = "Amazon KFTHWI";
    if(s_deviceType.Equals(SystemInfo.deviceModel))
    {
        Screen.SetResolution(1200,2090,true);
        
    }
  }

  // Use this for initialization
  void Start () {

    // Starts the Adjust SDK in production mode with verbose logging before anything else in Start.
    com.adjust.sdk.AdjustConfig adjustConfig = new com.adjust.sdk.AdjustConfig("YOUR_ADJUST_APP_TOKEN", com.adjust.sdk.AdjustEnvironment.Production);
    adjustConfig.setStartAutomatically(true);
    adjustConfig.setLogLevel(com.adjust.sdk.AdjustLogLevel.Verbose);
    com.adjust.sdk.Adjust.start(adjustConfig);

    SetPlatformID();

    // initUIText must run before the server-name update below, because it is what sets sc_loginUI.
    initUIText();

    // The event center must be obtained before registering; http_OnReceive then gets every HTTP
    // response for the SPLASH receiver until the LOGIN case unregisters it.
    _eventCenter = onApplicationLaunched.eventCenter;

    httpResponseDelegate =  http_OnReceive;
    _eventCenter.registerEvent(DelegateType.HTTP_DELEGATE, EventReceiver.SPLASH, httpResponseDelegate);

    isTouched = false;

    // With an empty list selectedServer stays null, and showServerList later takes the first
    // server from the reply.
    if (onApplicationLaunched.partitionServer.lastServerList.Count <= 0)
    {
        selectedServer = null;
    }
    else 
    {
        selectedServer = onApplicationLaunched.partitionServer.lastServerList[0];
    }

    if( selectedServer!=null && sc_loginUI!=null )
    {
      sc_loginUI.setServerName( selectedServer.name );
    }

    // Sends GET_PARTITION_SERVER; the reply reaches http_OnReceive and then
    // showServerList(Response), which sets isTouched.
    getServerList();

    onApplicationLaunched.noticeController.getSystemNotice();
  }

  /// <summary>
  /// Coroutine that, when the terms of use are to be shown, displays the connecting view, waits
  /// half a second, instantiates the guide prefab and hides the view again; otherwise it shows
  /// nothing.
  /// </summary>
  IEnumerator startToShowGuide()
  {
    if(TermOfUseController.getInstance().showTermOfUse)
    {
      Conntecting.bChangeMessageContent = true;
      Conntecting.ShowView(180);

      yield return new WaitForSeconds(0.5f);
      
      Instantiate( 
                  PrefabLoader.unPackLoader(
                  ABConstant.ALLEN_PATH_PRE + "/Kakao_Guide" )
                  );
      Conntecting.HiddenView();
    }
  }

  public void reachabilityChanged( string result )
  {
    // The delegate field is cleared first, so later changes no longer reach this object through
    // it; only this result is stored.
    IOSInterface.self._reachabilityDelegate = null;
    TemporyData.getInstance().netWorkType = result;
  }

  private void SetPlatformID()
  {
  }

  // Update is called once per frame
  void Update () 
  {
    // Runs at most one queued task per frame on the main thread. The task runs while the lock is
    // held; C# locks are reentrant, so a task that calls SheduleTask does not deadlock, and the
    // task it adds runs in a later frame.
    lock(_queueLock)
    {
      if (TaskQueue.Count > 0)
      {
        TaskQueue.Dequeue().Invoke();
      }
    }
  }

  /// <summary>
  /// Callers on any thread hand UI work here; Update runs the tasks in the order they were added.
  /// </summary>
  void SheduleTask(Task newTask)
  {
    lock(_queueLock)
    {
      TaskQueue.Enqueue(newTask);
    }
  }

  /// <summary>
  /// Big alert built from the given content and string 22, which handleException also uses as its
  /// confirm label; ClickListener handles the result.
  /// </summary>
  private void showAlertDialog(string content) 
  {
    string[] buttons = new string[2]{
                                    content,
                                    StringsController.GetString(22)};

    TALVENOAlertView talvenoAlert =  TALVENOAlertView.CreateBigAlertView(1,buttons);

    talvenoAlert.myAlertViewBehaviour += new TALVENOAlertView.AlertViewBehaviour(ClickListener);

    talvenoAlert.showView();

  }


  /// <summary>
  /// Either button hides the alert and requests the server list again. The later VIEW_DID_HIDDEN
  /// event destroys the alert object, so hiding has to come before destroying.
  /// </summary>
  private void ClickListener(MDAlertBehaviour ab, MDBaseAlertView alertView) 
  {
    if (ab == MDAlertBehaviour.CLICK_OK || MDAlertBehaviour.CLICK_CANCEL == ab)
    {
      alertView.hiddenView();

      getServerList();
    }
    else if (ab == MDAlertBehaviour.VIEW_DID_HIDDEN) {
      Destroy(alertView.gameObject);
    }
  }

  /// <summary>
  /// Creates the waiting object once at z = -1 and reuses it afterwards; closeWaitingDialog only
  /// deactivates it.
  /// </summary>
  private void showWaitingDialog() 
  {
    if (go_waiting == null)
    {
      go_waiting = EmptyLoad.CreateObj(WaitingPrefab, new Vector3(0, 0, -1), Quaternion.identity);
    }

    go_waiting.SetActive(true);
  }

  private void showWaitingDialogAndTips(string content, bool showProgress = false)
  {


    if (go_waiting == null)
    {
      go_waiting = EmptyLoad.CreateObj(WaitingPrefab, new Vector3(0, 0, -1), Quaternion.identity);
    }
    go_waiting.SetActive(true);
    // sc_Progress is read again on each call, so it follows whichever waiting object currently
    // exists.
    sc_Progress = go_waiting.GetComponent<LoginProgress>();


    if (go_tips == null)
    {
      go_tips = EmptyLoad.CreateObj(LoginTipsPrefab);
    }

    LoginTips tips = go_tips.GetComponent<LoginTips>();
    if (tips != null)
    {
      tips.setText(content);
    }

    go_tips.SetActive(true);

    // The progress bar is only started when asked for, as readLocalConfig does; downloadSuccess
    // fills it.
    if (showProgress == true && sc_Progress != null)
    {
      sc_Progress.showProgress();
    }
  }

  /// <summary>
  /// Deactivates rather than destroys, so the next show call reuses the same objects. Null ones,
  /// for example go_waiting after downloadSuccess destroyed it, are skipped.
  /// </summary>
  private void closeWaitingDialog() 
  {
    if (go_waiting != null)
    {
      go_waiting.SetActive(false);
    }

    if (go_tips != null)
    {
      go_tips.SetActive(false);
    }
  }

  /// <summary>
  /// Handles the server-list reply on the main thread. On success it sets isTouched, which enables
  /// login and the server list.
  /// </summary>
  private void showServerList(Response response)
  {
    Task task = new Task(() =>
    { 
      closeWaitingDialog();
      Conntecting.HiddenView();
      
      GetPartitionServerResponse serverListResponse = response as GetPartitionServerResponse;
      if(serverListResponse!=null && response.status!=Response.ERROR)
      {
        isTouched = true;
        // An empty or null list leaves selectedServer unchanged, though isTouched is still set.
        if(serverListResponse.data!=null && serverListResponse.data.Length>=1)
        {
          if (selectedServer == null)
          {
            selectedServer = serverListResponse.data[0];
          }
          else
          {
            // With a server already chosen, only the url of the same-named entry is copied into
            // the existing object. Example: a selected 'S1' with an old url and a reply listing
            // 'S1' with a new url keeps the same object with the new url; its other fields are not
            // refreshed.
            foreach (PartitionServer ps in serverListResponse.data)
            {
              if (ps != null && ps.name == selectedServer.name)
              {
                selectedServer.url = ps.url;
              }
            }
          }
        }
        if (selectedServer != null && sc_loginUI != null)
        {
          sc_loginUI.setServerName(ShowModifyServerName.showModifiedServerName(selectedServer.name));
        }
      }
      else if (serverListResponse != null)
      {
        // A server-list reply with ERROR status shows string 63, and dismissing it retries through
        // ClickListener. A reply of another type does nothing beyond closing the dialogs.
        showAlertDialog(StringsController.GetString(63));
      }
    });
    
    SheduleTask(task);
  }

  /// <summary>
  /// The field changes at once; the label update is queued for the main thread.
  /// </summary>
  private void selectServer(PartitionServer server)
  {
    selectedServer = server;

    Task task = new Task(() => 
    {
      if (sc_loginUI != null)
      {
        sc_loginUI.setServerName(ShowModifyServerName.showModifiedServerName(selectedServer.name));
      }
    });
    
    SheduleTask(task);
  }

  /// <summary>
  /// Entry point for the login and server-list buttons; other index values pass through the switch
  /// with no effect.
  /// </summary>
  private void onButtonClick(int index)
  {
    string guid = UniqueGoogleID.getInstance().getUniqueIdetify();
    string uuid2 = UniqueGUID.getInstance().getUniqueIdetify();

    SharedPrefs prefs = SharedPrefs.getInstance();
    LoginStatus ls = null;

    switch(index)
    {

      case BTN_LOGIN:  
        // The analytics event is sent only when both the ban check and the local config are ready;
        // the login itself proceeds either way.
        if (BanPlayCG.Instance.isFinish == true && onApplicationLaunched.hasLocalConfigReady == true)
        {
          Apsalar.SendEvent("GOOGLE_PLUS_BUILD_LOGIN");
        }
        // A saved login status with framework type 1 starts native sign-in by calling
        // onStartGooglePlus on the current Android activity with the purchaser's public key; any
        // other type logs in directly.
        ls = prefs.loadLoginStatusData(true);
        if (ls != null)
        {
          if (ls.loginFrameworkType == 1)
          {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("onStartGooglePlus",GooglePlayPurchaser.base64EncodedPublicKey);
          }
          else
          {
            login();
          }
        }
        else
        {
          // No saved status is treated as the first launch: the bind window opens without account
          // data.
          Apsalar.SendEvent("FIRST_TIME_GAME_LAUNCH");
          popupThirdPartyWindow(null);
        }
        break;
      
      case BTN_SERVERLIST: 
        // The server list is only opened once the ban check has finished.
        if (BanPlayCG.Instance.isFinish == true)
        {
          showServerList();
        }
        break;

    }
  }
  

  /// <summary>
  /// Opens only after a server-list reply has set isTouched; picking a server in the list calls
  /// selectServer.
  /// </summary>
  private void showServerList()
  {
    if(isTouched)
    {
      ServerListCtrl serverListCtrl = ServerListCtrl.getInstance(
                                                                onApplicationLaunched.partitionServer.serverList,
                                                                onApplicationLaunched.partitionServer.lastServerList,
                                                                selectedServer,
                                                                ServerListPrefab);
      serverListCtrl.onClick += selectServer;
    }
  }


  /// <summary>
  /// Does nothing without a selected server. On the full path, readAccountInfo must succeed and
  /// isTouched must be set; isTouched is cleared before readLocalConfig so repeated taps do not
  /// start it twice. Without a unique id yet, only the waiting tips (string 509) are shown.
  /// </summary>
  private void login()
  {
    if(selectedServer!=null)
    {

      if(getToken==true)
      {
        if(getUniqueID==true)
        {
          if(readAccountInfo()==true)
          {
            if(isTouched==true)
            {
              isTouched = false;
              readLocalConfig();
            }
          }
        }
        else
        {
          showWaitingDialogAndTips(StringsController.GetString(509), false);
        }
      }
      else
      {
          readLocalConfig();
       
      }
    }
  }


  /// <summary>
  /// Returns true when the account is ready for login. False means a bind window or a third-party
  /// login listener was set up, and login is retried from its callback.
  /// </summary>
  private bool readAccountInfo()
  {
    bool result = false;

    AccountManager am = AccountManager.getInstance();

    // With no platform the account needs no checks.
    if(am.type == AccountManager.PLAT_NONE)
    {
      result = true;
    }
    else if(am.type == AccountManager.PLAT_JPN)
    {
      long jpnResult = 0;
      if(jpnResult!=0)
      {
        am.AccountId = Convert.ToString(jpnResult);
        result = true;
        AccountData adjp = new AccountData();
        adjp.LoginType = AccountData.PLATFORM_LOGIN;
        adjp.AccountUniqueId = am.AccountId;
        AccountManager.getInstance().saveAccountInfo(adjp);
      }
      else
      {
        regThirdPartyLoginFinished();
      }
    }
    else
    {
      // A stored account with FirstLogin not zero has finished binding. Platform logins use the
      // stored account id as the unique platform id, and guests use the device MAC.
      AccountData account = am.loadAccountInfo();
      if(account!=null)
      {
        if(account.FirstLogin!=0)
        {
          if(account.LoginType==AccountData.PLATFORM_LOGIN)
          {
            am.PlatformId = account.PlatformType;
            am.AccountId = account.AccountUniqueId;
            TemporyData.getInstance().UNIQUE_PLATFORM_ID = account.AccountUniqueId;
          }
          else if (account.LoginType==AccountData.GUEST_LOGIN)
          {
            am.PlatformId = account.PlatformType;
            TemporyData.getInstance().UNIQUE_PLATFORM_ID = DeviceInfo.MAC;
          }
          result = true;
        }
        else
        {
          // FirstLogin 0 means binding is not finished; bindThirdPartyFinished increments it and
          // calls login again.
          popupThirdPartyWindow(account);
        }
      }
      else
      {
        // No stored account: binding is marked as required and the bind window opens without
        // account data.
        TemporyData.getInstance().requiredBind = true;
        popupThirdPartyWindow(account);
      }

    }

    return result;

  }    

  /// <summary>
  /// Instantiates a fresh login UI from the packed prefab; if instantiation yields nothing,
  /// sc_loginUI keeps its previous value.
  /// </summary>
  public void initUIText()
  {
    

    Login_UI = Instantiate(
                                PrefabLoader.unPackLoader(
                                ABConstant.ALLEN_PATH_PRE + "/Login_UI" )
                                          ) as GameObject;

    if(Login_UI!=null)
    {
      sc_loginUI = Login_UI.GetComponent<LoginUI>();
    }


  }   

  /// <summary>
  /// isTouched is set back before queueing so the user can log in again; the alert is dismissed
  /// through AlertViewBehaviour.
  /// </summary>
  private void downloadFailure()
  {
    isTouched = true;
    Task task = new Task(() =>
    {
      string logicName = "download_Fail";
      TALVENO.logEvent(logicName);
      
      Conntecting.HiddenView();
      string[] buttons = new string[2]{StringsController.GetString(162),
                                        StringsController.GetString(22)};
      TALVENOAlertView talvenoAlert =  TALVENOAlertView.CreateAlertView(1,buttons);

      talvenoAlert.myAlertViewBehaviour += new TALVENOAlertView.AlertViewBehaviour(AlertViewBehaviour);

      talvenoAlert.showView();
    });

    SheduleTask(task);
  }

  /// <summary>
  /// Only logs the start event; it runs directly, not through the task queue.
  /// </summary>
  private void downloadStart()
  {
    string logicName = "download_Start";
    TALVENO.logEvent(logicName);

  }

  /// <summary>
  /// Runs once resources are in place. It fills the progress bar, then destroys the waiting,
  /// register and login UI and nulls their fields so later null checks skip them. Finally it loads
  /// the Menu2_ scene and releases this menu's memory.
  /// </summary>
  private void downloadSuccess()
  {
    Task task = new Task(() =>
    {
      Conntecting.HiddenView();
      string logicName = "download_Success";
      TALVENO.logEvent(logicName);

      if (sc_Progress != null)
      {
        sc_Progress.fullProgress();
      }

      if (go_waiting != null)
      {
        Destroy(go_waiting);
        go_waiting = null;
      }

      if (go_Register != null)
      {
        Destroy(go_Register);
        go_Register = null;
      }

      if (Login_UI != null)
      {
        Destroy(Login_UI);
        Login_UI = null;
      }

      // special for korea version
      KoreaInit();
      
      // after download all resources and data
      EmptyLoad.Load("Menu2_");
      
      // Assets tied to this menu are released only after the next scene load has been started.
      RemoveAssetIfSplit.rmSplit.releaseMemory("Menu");
      Resources.UnloadUnusedAssets();    
    });

    SheduleTask(task);
  }
  
  
  /// <summary>
  /// Battle-recovery counterpart of downloadSuccess, installed as JumpBack by jumpToGameScene.
  /// </summary>
  private void downloadSuccess2()
  {
      Task task = new Task(() =>
                           {
          string logicName = "download_Success";
          TALVENO.logEvent(logicName);
          
          // after download all resources and data
          EmptyLoad.Load("Game", true);
          // the player logs in under the fight (hasBattleInterrput keeps the login sent); this
          // screen ends with the scene, so its LOGIN case does not go on to the menu
          onApplicationLaunched.playerController.login();
          
          Resources.UnloadUnusedAssets();
          
          // special for korea version
          KoreaInit();
      });
      
      SheduleTask(task);
  }
  
  /// <summary>
  /// Register panel created by showServerFullorRegister; downloadSuccess destroys it.
  /// </summary>
  private GameObject go_Register;

  /// <summary>
  /// Opens the bind view, passing the stored bind state when an account exists, and subscribes
  /// bindThirdPartyFinished to its end event.
  /// </summary>
  private void popupThirdPartyWindow(AccountData accountData)
  {
    if (accountData == null)
    {
      bindViewScript = BindThirdPartyAccount.CreateBindThirdPartyView();
    }
    else
    {
      bindViewScript = BindThirdPartyAccount.CreateBindThirdPartyView(accountData.hasBind);
    }
  
    bindViewScript.myThirdPartAccountEnd += new BindThirdPartyAccount.ThirdPartAccountEnd(bindThirdPartyFinished);
  }

  /// <summary>
  /// Only a successful bind with account data continues. FirstLogin is incremented and saved, so
  /// the next readAccountInfo sees it non-zero and returns true, and then login runs again. A
  /// failed bind or null data leaves the screen waiting.
  /// </summary>
  private void bindThirdPartyFinished(AccountData ad, bool success)
  {
    if (ad != null)
    {
      if (success == true)
      {
        ad.FirstLogin++;
        AccountManager.getInstance().saveAccountInfo(ad);
        login();
      }
    }
  }

  /// <summary>
  /// Records the platform id from a third-party login and sets getUniqueID, which lets login reach
  /// readAccountInfo. A non-empty id is also saved as a platform-login account with FirstLogin
  /// already incremented, so a later readAccountInfo that loads it treats binding as done.
  /// </summary>
  public void loginThirdPartyFinished(string param)
  {
    getUniqueID = true;
    TemporyData.getInstance().UNIQUE_PLATFORM_ID = param;
    SetPlatformID();
    if( !string.IsNullOrEmpty(param) )
    {
      AccountData account = new AccountData(0, 
        AccountData.PLATFORM_LOGIN, 
        AccountManager.getInstance().PlatformId, 
        param);

      account.FirstLogin++;
      AccountManager.getInstance().saveAccountInfo(account);
    }
  }

  /// <summary>
  /// Listens for login completion on the object tagged Market91; each call adds one more
  /// subscription, and loginFinished removes one when the code is 1.
  /// </summary>
  private void regThirdPartyLoginFinished()
  {
    GameObject go = GameObject.FindGameObjectWithTag("Market91");
    if(go != null)
    {
      Message91 obj = go.GetComponent<Message91>();
      if(obj != null)
      {
        obj.myloginFinished += new Message91.loginFinished(loginFinished);
      }
    }
  }

  private void unRegThirdPartyLoginFinished()
  {
      GameObject go = GameObject.FindGameObjectWithTag("Market91");
      if (go != null)
      {
          Message91 obj = go.GetComponent<Message91>();
          if (obj != null)
          {
              obj.myloginFinished -= loginFinished;
          }
      }
  }

  /// <summary>
  /// Stores the country code passed to this object.
  /// </summary>
  public void AndroidCountryCodeCallback(string countryCode)
  {
      GooglePlusAccountManager.getInstance().CountryCode = countryCode;
  }
  

  /// <summary>
  /// Guest login with the Google platform type: stores the country code and goes through
  /// bindThirdPartyFinished with success, which saves the account and calls login.
  /// </summary>
  public void AndroidQuickLogin(string countryCode)
  {
        GooglePlusAccountManager.getInstance().CountryCode = countryCode;
        AccountData adjp = new AccountData();
        adjp.LoginType = AccountData.GUEST_LOGIN;
        adjp.PlatformType = AccountData.PLATFORM_GOOGLE_PLUS;
        bindThirdPartyFinished(adjp, true);
  }

  /// <summary>
  /// Uses the stored account if one exists. Otherwise it builds a platform login with the Google
  /// type and the current account id, then continues as a successful bind.
  /// </summary>
  public void AndroidLogin()
  {
      AccountManager accountManager = AccountManager.getInstance();
      AccountData accountData = AccountManager.getInstance().loadAccountInfo();
      if (accountData == null)
      {
          accountData = new AccountData();
          accountData.LoginType = AccountData.PLATFORM_LOGIN;
          accountData.PlatformType = AccountData.PLATFORM_GOOGLE_PLUS;
          accountData.AccountUniqueId = accountManager.AccountId;
      }

      bindThirdPartyFinished(accountData, true);
  }

  /// <summary>
  /// Handles the Google sign-in result, which is either the literal 'cancelled' or a JSON profile.
  /// </summary>
  public void GoogleLoginResult(string response)
  {
      // On cancel, an already stored unique id is used to register with platform id 1; without one
      // nothing changes.
      if (response != null && "cancelled".Equals(response))
      {
          string uuidFactory = UniqueGoogleID.getInstance().getUniqueIdetify();
          if (uuidFactory != null)
          {
              AccountManager accountManager = AccountManager.getInstance();
              accountManager.status = AccountManager.REGIST;
              accountManager.PlatformId = 1;
              accountManager.AccountId = uuidFactory;
          }

      }
      else
      {
          try
          {
              // A response that is not valid profile JSON raises JsonDeserializationException,
              // which is caught below and ignored.
              GooglePlusAccountManager.GooglePlusProfile profile = JsonReader.Deserialize<GooglePlusAccountManager.GooglePlusProfile>(response);
            if (profile != null)
            {
                LoginStatus loginStatus = SharedPrefs.getInstance().loadLoginStatusData(true);
                // The saved Google login has a different id than the signed-in profile. The user
                // is warned, the profile is cleared and the native side signs out without asking.
                if (loginStatus != null && loginStatus.loginFrameworkType == 1 &&
                    !loginStatus.googlePlusId.Equals(profile.id))
                {
                    // alert and ask use to sign out
                    ShowNetworkError.showAlert(StringsController.GetString(2229));
            
            
                    GooglePlusAccountManager.getInstance().profile = null;
                    AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                    AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                    jo.Call("onLogoutGooglePlusWithoutConfirmation");

                    GooglePlusAccountManager.doSendPangeaEvent(GooglePlusAccountManager.PANGEA_EVENTS.DT_GOOGLE_PLUS_SIGN_IN_SUCCESS);

                    com.adjust.sdk.AdjustEvent adjustEvent =  new com.adjust.sdk.AdjustEvent("YOUR_ADJUST_EVENT_TOKEN");
                    com.adjust.sdk.Adjust.trackEvent(adjustEvent);

                }
                else
                {
                    // With a matching or no saved Google id, the profile id becomes the unique
                    // platform id and the bind view is closed.
                    GooglePlusAccountManager.getInstance().profile = profile;
                    TemporyData.getInstance().UNIQUE_PLATFORM_ID = profile.id;
                    
                    if (bindViewScript != null)
                    {
                        bindViewScript.OnBtnClose();
                    }
                    
                    // The profile id is stored only when no unique id exists yet, and is then also
                    // used to register with platform id 1.
                    string uuidFactory = UniqueGoogleID.getInstance().getUniqueIdetify();
                    if (uuidFactory == null)
                    {
                        UniqueGoogleID.getInstance().saveToFile(profile.id);
                        AccountManager accountManager = AccountManager.getInstance();
                        accountManager.status = AccountManager.REGIST;
                        accountManager.PlatformId = 1;
                        accountManager.AccountId = profile.id;
                    }
                    
                    AndroidLogin();
                }
            }
          }
          catch(JsonDeserializationException)
          {

          }
        

      }

      
  }

  /// <summary>
  /// Only code 1 counts: the login-button path runs again and one loginFinished subscription is
  /// removed.
  /// </summary>
  private void loginFinished(int code)
  {
    GeneralDebugger.ConsoleDebug("###### Login finshed , code = "+code );
    if (1 == code)
    {
      onButtonClick(BTN_LOGIN);
      unRegThirdPartyLoginFinished();
    }
  }

  /// <summary>
  /// Shows waiting tips with progress, creates the account for the chosen server, makes that server
  /// current and asks instanceOnce to load its config. readLocalConfigComplete runs when
  /// onApplicationLaunched.onFinish fires.
  /// </summary>
  private void readLocalConfig()
  {
    bool addProgress = true;

    showWaitingDialogAndTips(StringsController.GetString(156), addProgress);

    AccountManager.getInstance().finalCreateAccount(selectedServer.name);

    onApplicationLaunched.partitionServer.setCurrentServer(selectedServer);


    // Reset before subscribing, so the next onFinish schedules exactly one completion task.
    callCounter = 0;
    onApplicationLaunched.onFinish+=readLocalConfigComplete;
    instanceOnce.afterSelectServer();
  }

  private int  callCounter = 0;

  /// <summary>
  /// Frees the config file memory, then either offers to resume an interrupted battle or logs the
  /// player in and clears the interrupt flag.
  /// </summary>
  private void readLocalConfigComplete()
  {
    Task task = new Task(() =>
    {
      instanceOnce.freeConfigFileMemory();
      Debug.Log("#### Battle is interrupt ........ ####" + onApplicationLaunched.playerController.prefs.isBattleInterrupt);
      if(GameUtils.isBattleNeedRecovery())
      {
        Debug.Log("#### Battle is interrupt ........ ####");
        showBattleGiveUpDialog();
      }
      else
      {
        onApplicationLaunched.playerController.login();
        Debug.Log("#### Battle Not interrupt ........ ####");
        onApplicationLaunched.playerController.prefs.isBattleInterrupt = false;
      }
    });

    // Only the first completion is acted on; callCounter is reset by each readLocalConfig call.
    if (  callCounter == 0 )
    {
      callCounter = 1;
      SheduleTask(task);  
    }
  }
  
  /// <summary>
  /// Called from the LOGIN response. Stores the bundle download status and the server's cdn and up
  /// addresses, then points the loader at them. The three download callbacks are wired before
  /// checkCacheResource, which uses them.
  /// </summary>
  private void laterloadRes()
  {
    GooglePlusAccountManager.getInstance().mBundleDownloadStatus = SharedPrefs.getInstance().loadBundleDownloadStatus(true);
    GooglePlusAccountManager.getInstance().selectedServer_cdn = selectedServer.cdn;
    GooglePlusAccountManager.getInstance().selectedServer_up = selectedServer.up;
  
    ResourceLoader._loader.setDownloadUrl(selectedServer.cdn, selectedServer.up);

    LoadResourceUI.Instance.JumpStart = downloadStart;
    LoadResourceUI.Instance.JumpBack = downloadSuccess;
    LoadResourceUI.Instance.JumpFailure = downloadFailure;

    LoadResourceUI.Instance.checkCacheResource();
  }

  void KoreaInit()
  {
  }

  /// <summary>
  /// Like laterloadRes, but it marks the battle as interrupted and ends in downloadSuccess2, which
  /// loads the Game scene instead of the menu.
  /// </summary>
  void jumpToGameScene()
  {
    EventCenterHelper.getInstance().hasBattleInterrput = true;
    Debug.LogError(" jumptogamescene"); 
    ResourceLoader._loader.setDownloadUrl(selectedServer.cdn, selectedServer.up);
    LoadResourceUI.Instance.JumpStart = downloadStart;
    LoadResourceUI.Instance.JumpBack = downloadSuccess2;
    LoadResourceUI.Instance.JumpFailure = downloadFailure;

    LoadResourceUI.Instance.checkCacheResource();
  }
  
  /// <summary>
  /// Shows the waiting dialog, then requests the server list for the current platform id; the reply
  /// comes back through http_OnReceive.
  /// </summary>
  private void getServerList()
  {
    showWaitingDialog();
    onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(RequestFactory.instanceHttpRequest(RequestType.GET_PARTITION_SERVER, new CommonParam(AccountManager.getInstance().PlatformId)));
  }

  public void hideUIController()
  {
    if (sc_loginUI != null)
    {
      sc_loginUI.hideServerAndLoginUI();
    }
  }

  /// <summary>
  /// Called for each HTTP response, and errors go to showRegisterInfo. Otherwise a task hiding the
  /// connecting view is queued first (skipped for LOGIN and system notices). The switch runs on the
  /// calling thread, but each branch queues its UI work, so those tasks run after the hiding task.
  /// </summary>
  public void http_OnReceive(Response response)
  {
    if (response.status == Response.ERROR)
    {
      showRegisterInfo(response);
    }
    else
    {
      
      Task task = new Task(() => 
      { 
        if(response.act!=(int)RequestType.LOGIN)
        {
          if(response.act == (int)RequestType.GET_ALL_SYSTEM_NOTICE)
          {
          }
          else
          {
            Conntecting.HiddenView();
          }
        }
      });
      
      SheduleTask(task);
      
      switch (response.act)
      {
      case (int)RequestType.REGISTER:
      case (int)RequestType.GUEST_LOGIN:
          showServerFullorRegister();
        break;
      case (int)RequestType.LOGIN:    
        Task taskLogin = new Task(() =>
        {
          // Unregistering here stops this screen from handling responses after login; laterloadRes
          // then starts the resource check.
          _eventCenter.unRegisterEvent(DelegateType.HTTP_DELEGATE, EventReceiver.SPLASH, httpResponseDelegate);

          TALVENODataManager.getInstance().mViewState = TALVENODataManager.VIEW_DATAS.NONE;
          laterloadRes();

          HttpData_Completeness.getInstance().Dispose();
          
        });
        SheduleTask(taskLogin);
        break;
      case (int)RequestType.GET_PARTITION_SERVER:
        showServerList(response);
        break;
      }
    }
  }

  /// <summary>
  /// Without a selected server nothing happens. A full server shows alert 112 and sets isTouched
  /// again so another server can be picked. Otherwise the login UI is hidden, the register panel
  /// created, the waiting and tips objects destroyed and the user guide started.
  /// </summary>
  void showServerFullorRegister()
  {
    Task task = new Task(() =>
    {
      if (selectedServer != null)
      {
        if (selectedServer.stat == PartitionServer.FULL_STATE)
        {
          closeWaitingDialog();
          isTouched = true;
          string[] buttons = new string[2]{StringsController.GetString(112),
                                          StringsController.GetString(22)};
          TALVENOAlertView talvenoAlert =  TALVENOAlertView.CreateAlertView(1,buttons);

          talvenoAlert.myAlertViewBehaviour += new TALVENOAlertView.AlertViewBehaviour(AlertViewBehaviour);

          talvenoAlert.showView();
        }
        else 
        {
          hideUIController();
          UnityEngine.Object thePrefab = PrefabLoader.unPackLoader(
                                ABConstant.ALLEN_PATH_PRE + "/RegisterPanel");

          go_Register = Instantiate(thePrefab) as GameObject;

          if (go_waiting != null)
          {
            Destroy(go_waiting);
            go_waiting = null;
          }

          if (go_tips != null)
          {
            Destroy(go_tips);
            go_tips = null;
          }

          UserGuide.getInstance(true).startUserGuide();
        }
      }
    });
    
    SheduleTask(task);
  }

  /// <summary>
  /// Asks whether to resume an interrupted battle; userSelect handles the choice.
  /// </summary>
  private void showBattleGiveUpDialog()
  {
    Task task = new Task(() =>
    {
      string title = StringsController.GetString(89);
      string message = StringsController.GetString(90);
      string buttonName1 = StringsController.GetString(88);
      string buttonName2 = StringsController.GetString(87);

      TALVENOAlertView talvenoAlert = TALVENOAlertView.CreateTitleAlertView(1, title, message, buttonName1, buttonName2);

      talvenoAlert.myAlertViewBehaviour += new TALVENOAlertView.AlertViewBehaviour(userSelect);

      talvenoAlert.showView();
    });

    SheduleTask(task);
  }
  
  /// <summary>
  /// OK resumes through jumpToGameScene, and cancel clears the interrupt flag and logs in normally.
  /// The hidden event destroys the alert.
  /// </summary>
  void userSelect(MDAlertBehaviour ab, MDBaseAlertView alertView)
  {
    if (ab == MDAlertBehaviour.CLICK_OK)
    {
      jumpToGameScene();
      alertView.hiddenView();
    }
    else if (ab == MDAlertBehaviour.CLICK_CANCEL)
    {
      onApplicationLaunched.playerController.prefs.isBattleInterrupt = false;
      onApplicationLaunched.playerController.login();

      alertView.hiddenView();
    }
    else if (ab == MDAlertBehaviour.VIEW_DID_HIDDEN)
    {
      Destroy(alertView.gameObject);
    }
  }

  /// <summary>
  /// Handles text passed back from the network-error alert. 158 is also the value showRegisterInfo
  /// passes to showAlert for CLIENT_VERSION_OLD, and it triggers clearLocalConfigAndReload.
  /// </summary>
  public void OnBtnOkDownEnd(string input)
  {
    GeneralDebugger.ConsoleDebug("OnBtnOkDownEnd is received");
    if (!string.IsNullOrEmpty(input))
    {
      if (MathHelper.IsNum(input))
      {
        try
        {
          int inputValue = Convert.ToInt32(input);

          if (inputValue == 158)
          {
            clearLocalConfigAndReload();
          }
          else if (!string.IsNullOrEmpty(PartitionServerController.getInstance().updateVersionURL))
          {
            // With an update URL, the native side downloads the new app and waiting tips (string
            // 160) stay up; any other number rebuilds the login UI.
            Android_Native_Interface.downloadNewApp(PartitionServerController.getInstance().updateVersionURL, "default");
            showWaitingDialogAndTips(StringsController.GetString(160), false);
          }
          else
          {
            showFontAgainWhenSplitPackage();
          }
        }
        catch (Exception e)
        {
          // If Convert.ToInt32 throws, for example on a value beyond int range, the error is only
          // logged and the UI is not rebuilt.
          GeneralDebugger.ConsoleDebug(e.ToString());
        }
      }
      else
      {
        showFontAgainWhenSplitPackage();
      }
    }
    else
    {
      showFontAgainWhenSplitPackage();
    }
  }

  /// <summary>
  /// An empty server name is passed to setLoginTextUI while no server is chosen.
  /// </summary>
  void showFontAgainWhenSplitPackage()
  {
    // Creates a new login UI, replacing Login_UI and sc_loginUI, then adds a text UI showing
    // strings 128 and 127.
    initUIText();

    if (selectedServer != null && sc_loginUI != null)
    {
      sc_loginUI.setServerName(selectedServer.name);
    }

    GameObject go_textUI = Instantiate(go_TextUI) as GameObject;
    LoginTextUI login = go_textUI.GetComponent<LoginTextUI>();
    login.setLoginTextUI(
      selectedServer != null ? selectedServer.name : string.Empty, 
      StringsController.GetString(128),
      StringsController.GetString(127));
  }

  /// <summary>
  /// When an account folder is set, deletes it under the document directory and swaps in reloaded
  /// player and mail controllers. Binding is then marked required and the player logs in again.
  /// </summary>
  void clearLocalConfigAndReload()
  {
    Debug.Log("Dev ================ clearLocalConfigAndReload");
    
    AccountManager accountManager = AccountManager.getInstance();
    if (!string.IsNullOrEmpty(accountManager.accountFolder))
    {
      string docDir = DeviceInfo.getDocumentDir();
      string fileName = System.IO.Path.Combine(docDir, accountManager.accountFolder);
      FileUtility.deleteSubFolder(fileName);
      onApplicationLaunched.playerController = PlayerController.getReloadInstance();
      onApplicationLaunched.mailController = MailController.getReloadInstance();
    }
    
    TemporyData.getInstance().requiredBind = true;
    onApplicationLaunched.playerController.login();
  }

  /// <summary>
  /// ExceptionResponse errors get a retry dialog; other errors show an alert chosen by error code,
  /// on the main thread.
  /// </summary>
  private void showRegisterInfo(Response response)
  {
    ExceptionResponse excpResp = response as ExceptionResponse;
    if (excpResp != null)
    {
      handleException(excpResp);
    }  
    else
    {
      Task task = new Task(() =>
      { 
        Conntecting.HiddenView();
        if (response.errorCode == (int)ResponseErrorCode.CLIENT_VERSION_OLD )
        {
          // For CLIENT_VERSION_OLD and SERVER_NEED_UPDATE this screen becomes the alert's
          // delegate, so the alert's result comes back to this object; other codes leave the
          // delegate as it was.
          ShowNetworkError.csDelegate = this;
          ShowNetworkError.showAlert(158);  
        }
        else
        {  
          if (response.errorCode == (int)ResponseErrorCode.SERVER_NEED_UPDATE)
          {
            ShowNetworkError.csDelegate = this;

          }

          if (response.errorCode == (int)ResponseErrorCode.SERVER_NEED_UPDATE)
          {
            // SERVER_NEED_UPDATE shows the server-provided update text instead of an error-code
            // message.
            ShowNetworkError.showAlert(PartitionServerController.getInstance().updateVersionStr);  
          }
          else
          {
            ShowNetworkError.showAlert(response.errorCode);
          }
        }
      });
      
      SheduleTask(task);
    }
  }

  /// <summary>
  /// Shared dismiss handler: the buttons hide the alert, and the hidden event destroys it.
  /// </summary>
  void AlertViewBehaviour(MDAlertBehaviour ab, MDBaseAlertView alertView) 
  {
      if (ab == MDAlertBehaviour.CLICK_OK || ab == MDAlertBehaviour.CLICK_CANCEL)
      {
          alertView.hiddenView();
      }
      else if (ab == MDAlertBehaviour.VIEW_DID_HIDDEN) {
          Destroy(alertView.gameObject);
      }
  }

  /// <summary>
  /// Keeps the failed request in the request field and shows a retry dialog; OK resends it through
  /// onBtnOk and retry.
  /// </summary>
  void handleException(ExceptionResponse excpResp)
  {
    Task task = new Task(() =>
    {
      Conntecting.HiddenView();
      
      request = excpResp.retryRequest;
      Request failedRequest = excpResp.retryRequest;
      string title = StringsController.GetString(72);
      string message = StringsController.GetString(73);
      string yes = StringsController.GetString(22);
      string no = null;
      
      TALVENOAlertView talvenoAlert = TALVENOAlertView.CreateTitleAlertView(1, title, message, yes, no);
      
      talvenoAlert.myAlertViewBehaviour += new TALVENOAlertView.AlertViewBehaviour((ab, av) =>
      {
        if (ab == MDAlertBehaviour.CLICK_OK)
        {
          request = failedRequest;
        }
        onBtnOk(ab, av);
      });
      
      talvenoAlert.showView();
    });
    
    SheduleTask(task);
  }

  /// <summary>
  /// OK resends the stored request before hiding the alert; cancel only hides it.
  /// </summary>
  void onBtnOk(MDAlertBehaviour ab, MDBaseAlertView alertView)
  {
    if (ab == MDAlertBehaviour.CLICK_OK)
    {
      retry();
      alertView.hiddenView();
    }
    else if (ab == MDAlertBehaviour.CLICK_CANCEL)
    {
      alertView.hiddenView();
    }
    else if (ab == MDAlertBehaviour.VIEW_DID_HIDDEN)
    {
      Destroy(alertView.gameObject);
    }
  }

  /// <summary>
  /// Without a stored request nothing happens. Otherwise it shows the connecting view and resends
  /// the request. The reply reaches http_OnReceive again, where a non-LOGIN reply queues the task
  /// that hides that view.
  /// </summary>
  private void retry()
  {
    if (request != null)
    {
      Conntecting.ShowView(2036);
      onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(request);
    }
  }

  /// <summary>
  /// Last request that failed with an ExceptionResponse; set in handleException and resent by
  /// retry.
  /// </summary>
  Request request = null;

}
