/*
 * Sends in-app purchase and reward orders to the game server and turns the replies into alerts.
 * The public Start methods store the order id, signature and data in fields, then queue a
 * delegate. Update runs at most one queued delegate per frame; that delegate registers a response
 * handler and sends an HTTP request built from the fields as they are at that moment. On error
 * replies the purchase handler retries every two seconds until ConnectNum passes 30, then gives
 * up; OverSendMessage forces that cutoff early. Alert callbacks close the connecting view and
 * destroy each alert once it reports being hidden.
 */
using UnityEngine;
using System;
using System.Text;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Collections;

public class BuyStone : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so it holds the most recently awakened instance; other code reaches this
    /// component through it.
    /// </summary>
    public static BuyStone Instance;
    /// <summary>
    /// Counts purchase replies for the current order. At zero an attempt is the first one, and only
    /// the first one opens the connecting view. Once the count is above 30, an error reply stops
    /// the retries. It is reset after a failure alert, an exception reply, or a success reply with
    /// a non-empty tid.
    /// </summary>
    private int ConnectNum;
    
    public static bool purchaseComplete=false;

    //记录order
    public static string myPurchaseId = string.Empty;
    public string order;
    /// <summary>
    /// The queued send delegates read this when they run, not when they are queued. A second Start
    /// call before the next frame therefore changes what an already pending request sends.
    /// </summary>
    private string orderId = string.Empty;//内购订单号
    private int productStone = -1; //慕白石数目
    private int productPrice = -1; //花费田币数目
    private string productId = string.Empty;//内购商品id
    private string purchaseSignature;
    private string purchaseData;
    private string amazonUserId;

    /// <summary>
    /// Holds delegates waiting to run in Update. SheduleTask fills it and _queueLock guards it, so
    /// callers on any thread can enqueue work.
    /// </summary>
    private Queue<Task> TaskQueue = new Queue<Task>();
    private object _queueLock = new object();
    
    private void SheduleTask(Task newTask)
    {
        lock (_queueLock) { TaskQueue.Enqueue(newTask); }
    }


    /// <summary>
    /// Runs at most one queued delegate per frame and keeps holding the lock while it runs. C#
    /// locks are reentrant, so a delegate that schedules another task on the same thread does not
    /// deadlock; the new task runs on a later frame.
    /// </summary>
    void Update()
    {
        lock (_queueLock)
        {
            if (TaskQueue.Count > 0)
            {
                TaskQueue.Dequeue()();
            }
        }
    }
    
	/// <summary>
	/// Registers this component in the static Instance as soon as it is created, before any Start
	/// call.
	/// </summary>
	void Awake()
    {
        Instance = this;
    }
	
	// Use this for initialization
	void Start () {	
	}

    #region 91钱包接口
    public void Info91()
    {

    }

    /// <summary>
    /// 初始化游戏
    /// </summary>
    public void Init()
    {

    }

    public long Get91State() {
        long state = 0;
         
        return state;
    }

    /// <summary>
    /// 进入游戏中心
    /// </summary>
    public void Enter91()
    {
        
    }
    #endregion

    /// <summary>
    /// Destroys the whole GameObject, not only this component, so Instance then refers to a
    /// destroyed object.
    /// </summary>
    public void DeleteMe()
    {
        Destroy(gameObject);
    }
    
    public void PlayerBuyStone(int index)
    {
    }
    #region 91
    public int CheckOrderSerial(string cooOrderSerial)
    {
        int ids = -100;

        return ids;
    }

    public void SendMessage()
    {
       
    }
    #endregion
    /// <summary>
    /// 正常订单开始购买逻辑
    /// </summary>
    /// <param name="oid">订单号</param>
    public void StartPurchaseLogical(string oid)
    {
        // Only a non-empty order id starts a request. This overload leaves purchaseSignature and
        // purchaseData as earlier calls set them, and ConnectServer sends those values.
        if (!string.IsNullOrEmpty(oid))
        {
            orderId = oid;
            ConnectServer();
        }
    }

    /// <summary>
    /// Tapjoy奖励订单开始逻辑
    /// </summary>
    /// <param name="oid">订单号</param>
    /// <param name="pSignature">购买签名</param>
    /// <param name="pData">购买数据</param>
    public void StartTapJoyRewardLogical(string oid, string pSignature, string pData)
    {
        // All three values must be non-empty; otherwise the call is ignored and no field changes.
        if (!string.IsNullOrEmpty(oid) && !string.IsNullOrEmpty(pData) && !string.IsNullOrEmpty(pSignature))
        {
            orderId = oid;
            purchaseData = pData;
            purchaseSignature = pSignature;
            ConnectTapJoyRewardServer();
        }
    }

    /// <summary>
    /// 向服务器发送Tapjoy奖励订单
    /// </summary>
    private void ConnectTapJoyRewardServer()
    {
        // Sends the same ANDROID_PURCHASE request as ConnectRewardServer but registers no response
        // handler here, so this class shows no alert for the reply.
        var task = new Task(delegate()
        {
            onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(RequestFactory.instanceHttpRequest(RequestType.ANDROID_PURCHASE, new AndroidPurchaseParam(onApplicationLaunched.playerController.ur_id, orderId, AccountManager.getInstance().PlatformId, GooglePlayPurchaser.base64EncodedPublicKey, purchaseSignature, purchaseData)));
        });
        this.SheduleTask(task);
    }

    /// <summary>
    /// 奖励订单开始逻辑
    /// </summary>
    /// <param name="oid">订单号</param>
    /// <param name="pSignature">购买签名</param>
    /// <param name="pData">购买数据</param>
    public void StartRewardLogical(string oid, string pSignature, string pData)
    {
        if (!string.IsNullOrEmpty(oid) && !string.IsNullOrEmpty(pData) && !string.IsNullOrEmpty(pSignature))
        {
            orderId = oid;
            purchaseData = pData;
            purchaseSignature = pSignature;
            ConnectRewardServer();
        }
    }

    /// <summary>
    /// 向服务器发送奖励订单
    /// </summary>
    private void ConnectRewardServer()
    {
        var task = new Task(delegate()
        {
            // RewardMessage is registered before the request is sent so that the reply is caught.
            // onDismissBtn removes it again.
            TALVENONetController.netCtrlInstance.RegisterRespondMethod(RewardMessage);
            onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(RequestFactory.instanceHttpRequest(RequestType.ANDROID_PURCHASE, new AndroidPurchaseParam(onApplicationLaunched.playerController.ur_id, orderId, AccountManager.getInstance().PlatformId, GooglePlayPurchaser.base64EncodedPublicKey, purchaseSignature, purchaseData)));
        });
        this.SheduleTask(task);
    }

    /// <summary>
    /// 开始逻辑
    /// </summary>
    /// <param name="oid">订单号</param>
    /// <param name="pSignature">购买签名</param>
    /// <param name="pData">购买数据</param>
    public void StartPurchaseLogical(string oid, string pSignature, string pData)
    {
        // Same checks as the Tapjoy and reward overloads, but the request goes through
        // ConnectServer, which retries on error replies.
        if (!string.IsNullOrEmpty(oid) && !string.IsNullOrEmpty(pData) && !string.IsNullOrEmpty(pSignature))
        {
            orderId = oid;
            purchaseData = pData;
            purchaseSignature = pSignature;
            ConnectServer();
        }
    }
    public void StartPurchaseLogical(string oid, string pSignature, string pData,string pAmazonUserId)
    {
        if (!string.IsNullOrEmpty(oid) && !string.IsNullOrEmpty(pData) && !string.IsNullOrEmpty(pSignature))
        {
            orderId = oid;
            purchaseData = pData;
            purchaseSignature = pSignature;
            amazonUserId = pAmazonUserId;
            ConnectServer();
        }
    }

    /// <summary>
    /// Any argument other than "logout" is ignored. Game data is saved only when the loaded level
    /// is "Game". The pause handler runs before both Application.Quit and the native exit call.
    /// </summary>
    public void LogoutAndExit(string str) {
        if (str == "logout")
        {
            if (EmptyLoad.str_LoadedLevelName == "Game")
            {
                onApplicationLaunched.SaveData(false);
            }

            onApplicationLaunched.OnPause(false);

            Application.Quit();
            Android_Native_Interface.Exit(0);
        }
    }

    /// <summary>
    /// Setting 31 means the next error reply, after its increment to 32, takes the give-up branch
    /// in SendBuyMessage instead of scheduling another retry.
    /// </summary>
    public void OverSendMessage()
    {
        ConnectNum = 31;
    }

    //连接服务器
    private void ConnectServer()
    {

        // Published in the static field so other code can read the order being sent. It is
        // assigned again on each retry made through Invoke.
        myPurchaseId = orderId;

        var task = new Task(delegate()
        {
            // SendBuyMessage removes itself on its first call, so each attempt registers it again
            // here.
            TALVENONetController.netCtrlInstance.RegisterRespondMethod(SendBuyMessage);
            // Order ids containing "off" go to the limited-time purchase request type; both
            // branches send the same parameters.
            if (orderId.Contains("off"))
            {
                Debug.LogError("limited time purchase");
                onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(RequestFactory.instanceHttpRequest(RequestType.LIMITED_TIME_PURCHASE, new AndroidPurchaseParam(onApplicationLaunched.playerController.ur_id, orderId, AccountManager.getInstance().PlatformId, GooglePlayPurchaser.base64EncodedPublicKey, purchaseSignature, purchaseData)));
            }
            else
            {
                onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(RequestFactory.instanceHttpRequest(RequestType.ANDROID_PURCHASE, new AndroidPurchaseParam(onApplicationLaunched.playerController.ur_id, orderId, AccountManager.getInstance().PlatformId, GooglePlayPurchaser.base64EncodedPublicKey, purchaseSignature, purchaseData)));
                Debug.LogError("BuyStone.purchaseComplete " + PlayerPrefs.GetString("purchaseComplete"));
            }
            ;
            // Only the first attempt, when ConnectNum is 0, opens the connecting view; retries
            // leave the open view in place.
            if (ConnectNum == 0)
            {
                Conntecting.bChangeMessageContent = true;
                Conntecting.ShowView(2036);

            }
        });
        this.SheduleTask(task);
    }
    //连接dugmode网页
    public void ConnectDugMode()
    {
    }

    /// <summary>
    /// Handles the reward reply: it shows alert type 2 with string entries 2234 and 22 and closes
    /// the connecting view. The reply contents are not inspected.
    /// </summary>
    private void RewardMessage(System.Object obj)
    {
        string Message = StringsController.GetString(2234);
        string[] args = new String[] { Message, StringsController.GetString(22) };
        TALVENOAlertView alertView = TALVENOAlertView.CreateAlertView(2, args);
        alertView.myAlertViewBehaviour += onDismissBtn;
        alertView.showView();

        Conntecting.HiddenView();
    }

    /// <summary>
    /// Removes RewardMessage on every alert callback, whichever behaviour arrives. OK hides the
    /// alert, and the later VIEW_DID_HIDDEN callback destroys its GameObject.
    /// </summary>
    private void onDismissBtn(MDAlertBehaviour ab, MDBaseAlertView alertView)
    {
        int tag = alertView.alertTag;

        if (ab == MDAlertBehaviour.CLICK_OK)
        {
            Conntecting.HiddenView();
            alertView.hiddenView();
        }
        else if (ab == MDAlertBehaviour.VIEW_DID_HIDDEN)
        {
            Conntecting.HiddenView();
            Destroy(alertView.gameObject);
        }

        TALVENONetController.netCtrlInstance.DeleteRespondEventMethod(RewardMessage);
    }

    private void SendBuyMessage(System.Object obj)
    {
        // Removed first so that one registration handles exactly one reply.
        TALVENONetController.netCtrlInstance.DeleteRespondEventMethod(SendBuyMessage);
        // On other platforms the reply is dropped once the handler is removed, with no retry and
        // no alert.
        if (Application.platform == RuntimePlatform.Android
            || Application.platform == RuntimePlatform.OSXPlayer
            || Application.platform == RuntimePlatform.OSXEditor)
        {
            Cash91Response response = obj as Cash91Response;
            ExceptionResponse exceptionResponse = obj as ExceptionResponse;
            // Every reply is counted before any check. Example: ConnectNum 0 becomes 1 on the
            // first error reply, so a retry is scheduled. The 31st consecutive error reply brings
            // it to 31, which is above 30, so the failure alert is shown instead.
            ConnectNum++;
            if (response != null)
            {

                if (response.status == Response.ERROR)
                {
                    if (ConnectNum > 30)
                    {
                        Conntecting.HiddenView();
                        ConnectNum = 0;
                        // Clearing the order id and resetting the counter lets the next purchase
                        // start as a fresh first attempt.
                        orderId =string.Empty;
        string Message = StringsController.GetString(2028);
                        string[] args = new String[] { Message, StringsController.GetString(22) };
                        TALVENOAlertView alertView = TALVENOAlertView.CreateAlertView(1, args);
                        alertView.myAlertViewBehaviour += onBtnOk;
                        alertView.showView();
                    }
                    else
                    {
                        // Invoke calls the private ConnectServer by name after two seconds. That
                        // queues a new send and registers this handler again.
                        Invoke("ConnectServer", 2);
                    }
                }
                else
                {
                    Conntecting.HiddenView();
                    var exchange1 = (ConnectNum >= 0);
                    if (exchange1)
                    {
                        Debug.LogError(" test iap event  " + (response.data != null ? (object)response.data.p : null));
                        Conntecting.HiddenView();
                        // 购买成功后 
                        string Message = null;
                        String[] args = null;
                        // When data.p is non-null, string 2037 is appended to the success text.
                        if (response.data != null && response.data.p != null)
                        {
                            Message = StringsController.GetString(2027) + StringsController.GetString(2037);

                            args = new string[]{  Message, StringsController.GetString(22) };
                        }
                        else {
                            Message = StringsController.GetString(2027);

                            args = new string[]{  Message, StringsController.GetString(22) };
                        }
                        

                        TALVENOAlertView alertView = TALVENOAlertView.CreateAlertView(2, args);
                        
                        // The player display is refreshed before the success alert appears.
                        SQYUIPlayer.playerInstanse.freshPlayerInfo();
                        alertView.myAlertViewBehaviour += onBtnOk;
                        alertView.showView();
                    }
                    // On success the counter is reset here only when the reply carries a non-empty
                    // tid.
                    if (response.data != null)
                    {
                        if (!string.IsNullOrEmpty(response.data.tid))
                        {
                            Conntecting.HiddenView();
                            ConnectNum = 0;
                        }
                    }
                }
            }
            else
            {
                // An exception reply ends the attempt with no retry or alert. A reply of any other
                // type changes nothing.
                if (exceptionResponse != null)
                {
                    Conntecting.HiddenView();
                    ConnectNum = 0;
                }
            }
        }
    }


    /// <summary>
    /// Maps a product id to its price string. A null id or any id not listed returns null. Ids
    /// ending in _10off to _40off are discounted variants: for example, wizard_gem_999_20off
    /// returns 7.99, against 9.99 for wizard_gem_999.
    /// </summary>
    public static string getPrice(string id)
    {
        if (id == null)
        {
            return null;
        }
        if (id.Equals("wizard_gem_starter_99"))
        {
            return "0.99";
        }
        if (id.Equals("wizard_gem_499"))
        {
            return "4.99";
        }
        if (id.Equals("wizard_gem_999"))
        {
            return "9.99";
        }
        if (id.Equals("wizard_gem_2299"))
        {
            return "22.99";
        }
        if (id.Equals("wizard_gem_4999"))
        {
            return "49.99";
        }
        if (id.Equals("wizard_gem_9999"))
        {
            return "99.99";
        }
        if (id.Equals("wizard_gem_1999_10off"))
        {
            return "17.99";
        }
        if (id.Equals("wizard_gem_1999_20off"))
        {
            return "15.99";
        }
        if (id.Equals("wizard_gem_1999_30off"))
        {
            return "13.99";
        }
        if (id.Equals("wizard_gem_1999_40off"))
        {
            return "11.99";
        }
        if (id.Equals("wizard_gem_4999_10off"))
        {
            return "44.99";
        }
        if (id.Equals("wizard_gem_4999_20off"))
        {
            return "39.99";
        }
        if (id.Equals("wizard_gem_4999_30off"))
        {
            return "34.99";
        }
        if (id.Equals("wizard_gem_4999_40off"))
        {
            return "29.99";
        }
        if (id.Equals("wizard_gem_999_10off"))
        {
            return "8.99";
        }
        if (id.Equals("wizard_gem_999_20off"))
        {
            return "7.99";
        }
        if (id.Equals("wizard_gem_999_30off"))
        {
            return "6.99";
        }
        if (id.Equals("wizard_gem_999_40off"))
        {
            return "5.99";
        }
        if (id.Equals("wizard_gem_9999_10off"))
        {
            return "89.99";
        }
        if (id.Equals("wizard_gem_9999_20off"))
        {
            return "79.99";
        }
        if (id.Equals("wizard_gem_9999_30off"))
        {
            return "69.99";
        }
        if (id.Equals("wizard_gem_9999_40off"))
        {
            return "59.99";
        }
        return null;
    }

    /// <summary>
    /// Logs the stored purchaseComplete preference and returns null for any arguments.
    /// </summary>
    public static string recordIAPEvent(string product, string price)
    {
        Debug.LogError("BuyStone.purchaseComplete   recordIAPEvent" + PlayerPrefs.GetString("purchaseComplete"));
        return null;
    }


    /// <summary>
    /// On OK the alert is hidden. If the alert's tag is 2, this also refreshes the stone shop when
    /// that controller exists, reopens the connecting view and requests VIP info for the current
    /// player. VIEW_DID_HIDDEN then destroys the alert's GameObject.
    /// </summary>
    private void onBtnOk(MDAlertBehaviour ab, MDBaseAlertView alertView)
    {
        int tag = alertView.alertTag;

        if (ab == MDAlertBehaviour.CLICK_OK)
        {
            alertView.hiddenView();

            if (tag == 2)
            {
                if (TALVENOPart3Controller.part3Instance != null)
                {
                    TALVENOPart3Controller.part3Instance.FreshStoneShopOnSale();
                }
                Conntecting.ShowView(2036);
                
                onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(RequestFactory.instanceHttpRequest(RequestType.GET_VIP_INFO, new ShopMenuParam(onApplicationLaunched.playerController.ur_id)));

            }

        }
        else if (ab == MDAlertBehaviour.VIEW_DID_HIDDEN)
        {
            Destroy(alertView.gameObject);

        }
    }
}
