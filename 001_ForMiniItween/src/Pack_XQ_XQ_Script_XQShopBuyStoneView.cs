/*
 * Shows the gem shop list and runs in-app purchases for it. updateUIWithRespone filters the
 * server's items, puts a reward-offer cell first and rebuilds the scroll view. A tap goes through
 * onShopCoin to buy, which records the chosen row in curTag and calls native Android pay code.
 * Native code answers through the public callbacks: they split the payload on "[SPLIT]", pass it
 * to BuyStone, send analytics or show a failure alert. Receipt checks run through
 * didCompleteWithRecepit and ResponseCompleteRecepitProduct, which retries up to 15 times and, on
 * success, updates the row at curTag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using JsonFx.Json;
using com.adjust.sdk;

/// <summary>
/// Target for the JSON half of a Google Play purchase payload. GoogleServicePurchaseDataCallback
/// reads only productId and purchaseToken, and treats a missing token as a failed purchase.
/// </summary>
internal class AndroidIAPPurchaseResponse
{
    public string developerPayload;
    public string orderId;
    public string packageName;
    public string productId;
    public string purchaseState;
    public string purchaseTime;
    public string purchaseToken;
}

/// <summary>
/// Must be built through CreateView so that init registers it as the IAP delegate and as the list's
/// tap handler before any purchase callback arrives.
/// </summary>
public class QQShopBuyStoneView : MonoBehaviour, IAPDelegate
{
    private const int GOOGLE_PLAY_PURCHASE_STATE_ERROR = 0x1001;
    private const int GOOGLE_PLAY_PURCHASE_STATE_SUCCESS = 0x1002;

    public TALVENOScrollView buyStoneList;
    /// <summary>
    /// Rows in the same order as the scroll-view cells; buy indexes this list directly by the tap
    /// tag. After updateUIWithRespone, index 0 is always the reward-offer cell.
    /// </summary>
    private List<ItemOnSale> lstItemOnSale = new List<ItemOnSale>();
    private Vector3 v3_InLocalPos = new Vector3(0, 0, -0.3f);

    /// <summary>
    /// Index into lstItemOnSale of the row last sent to buy, or -1 when none. The receipt response
    /// reads it later, so it only names the same row while lstItemOnSale keeps its order.
    /// </summary>
    private int curTag = DEFAULT_VALUE;
    private const int DEFAULT_VALUE = -1;

    private string amazonUserId;

    private enum BtnTags { TagBtnshop0, TagBtnshop1, TagBtnshop2, TagBtnshop3, TagBtnshop4 };
    private int mPurchasedProductId = DEFAULT_VALUE;
    /// <summary>
    /// Store product id of the last bought row. buy sets it only when the row's pid is non-null, so
    /// a row without pid leaves the previous value. The callbacks use it for event names and price
    /// lookup.
    /// </summary>
    private string pangeaProductId;
    /// <summary>
    /// Server id of the row being bought; used in the log line and the analytics item name.
    /// </summary>
    private int productID;

    /// <summary>
    /// Native callbacks send "first[SPLIT]second"; for example "a[SPLIT]{...}" splits into ["a",
    /// "{...}"]. Every callback acts only when the split gives exactly two parts.
    /// </summary>
    private string[] stringSeparators = new string[] { "[SPLIT]" };

    private ShopOnSaleResponse mSOSResp;

    /// <summary>
    /// Starts Adjust tracking, renames the GameObject, then replays stored receipts unless help is
    /// on screen. When the view comes from CreateView, init has already made this view the
    /// delegate, so the replay reaches didCompleteWithRecepit here.
    /// </summary>
    private void Start()
    {
        AdjustConfig config = new AdjustConfig("ADJUST_APP_TOKEN", AdjustEnvironment.Production);
        config.setStartAutomatically(true);
        config.setLogLevel(com.adjust.sdk.AdjustLogLevel.Verbose);
        
        Adjust.start(config);
        name = "QQShopBuyStoneView";
        
        if (!TALVENOHelpManager.self.needShowHelp())
        {
            TALVENODataManager dataM = TALVENODataManager.getInstance();
            // lstProductID and lstRecepit are paired by index. The loop counts lstProductID, so
            // lstRecepit must hold at least as many entries.
            if (dataM.lstProductID.Count > 0 && dataM.lstRecepit.Count>0 && IOSInterface.self._iapDelegate != null)
            {
                for(int i=0;i<dataM.lstProductID.Count;i++)
                    IOSInterface.self._iapDelegate.didCompleteWithRecepit(dataM.lstRecepit[i], dataM.lstProductID[i]);
            }
        }
            
    } 

	void refreshUIWithVip()
    {
        
    }

    private bool bHasUIReady;
	// Use this for initialization
    void init()
    {
        // Run once per view. A second call would subscribe onShopCoin again, and each tap would
        // then call buy twice.
        IOSInterface.self._iapDelegate = this;
        buyStoneList.myOnTapDeletate += onShopCoin;
        
    }

    public void updateUIWithRespone(ShopOnSaleResponse osResp)
    {
        // Lets the 0x1010 error branch in ResponseCompleteRecepitProduct touch the list only after
        // a server list has been shown.
        bHasUIReady = true;
        
        lstItemOnSale.Clear();
        
        mSOSResp = osResp;
        ShopController shopCtrl = onApplicationLaunched.shopController;
        int index = 0;
        // The reward-offer cell always goes first, so server items start at index 1 and tap tag 1
        // is the first shown server item.
        ItemOnSale itemTapJoyCell = new ItemOnSale();
        itemTapJoyCell.setTapJoy();
        lstItemOnSale.Add(itemTapJoyCell);
        for (int i = 0; i < osResp.data.Length; i++)
        {
            ItemOnSale itemropCell = osResp.data[i];
            // Hides first-buy items (t == 2) already bought (times != 0), and any item whose s is
            // zero or negative. For example t=2,times=1 is dropped, and t=0,s=0 is dropped.
            if ((itemropCell.t == 2 && itemropCell.times != 0) || itemropCell.s <= 0)
            {
                
                continue;
            }
            else
                lstItemOnSale.Add(itemropCell);
        }

        
        updateScrollView();
        refreshUIWithVip();
    }

    /// <summary>
    /// Rebuilds every cell from scratch. Cell i shows lstItemOnSale[i], which keeps tap tags and
    /// list indexes aligned.
    /// </summary>
    private void updateScrollView()
    {
        buyStoneList.AllReset();
        for (int i = 0; i < lstItemOnSale.Count; i++)
        {
            QQShopBuyStoneCells buyStonegCell = QQShopBuyStoneCells.CreateCell();
            buyStonegCell.updateUIWithShopCell(lstItemOnSale[i]);

            buyStoneList.AddScrollItem(buyStonegCell.gameObject);
            // Position is set after AddScrollItem and comes from the slot index, so cells stack in
            // list order.
            buyStonegCell.transform.position = buyStoneList.GetPos(i);
        }
        // Height is updated once, after all cells are added, so the scroll range covers the full
        // list.
        buyStoneList.UpdateHeight(true);
        
    }
    
    void onShopCoin(int tag)
    {
        buy(tag);
    }

    /// <summary>
    /// Native purchase error. The note is ignored; it only shows the generic failure alert.
    /// </summary>
    public void GoogleServicePurchaseErrorCallback(string note)
    {
        didFailedBuyProduct();
    }

    private string mPurchaseSignature;
    /// <summary>
    /// Kept until a malformed purchase payload clears it in GoogleServicePurchaseDataCallback.
    /// </summary>
    public void GoogleServicePurchaseSignatureCallback(string signature)
    {
        mPurchaseSignature = signature;
    }

    /// <summary>
    /// Passes the two payload parts to StartPurchaseLogical with "NONE" in the middle slot, the
    /// slot where the Google path passes the first payload part. The analytics event is sent
    /// whenever pangeaProductId is set, even when the payload was not split into two parts.
    /// </summary>
    public void GTokenPurchaseDataCallback(string response)
    {
        string[] arrayData = null;
        if (response != null)
        {
            arrayData = response.Split(stringSeparators, StringSplitOptions.None);
        }
        
        if (arrayData != null && arrayData.Length == 2)
        {
            BuyStone.Instance.Init();
            BuyStone.Instance.StartPurchaseLogical(arrayData[0], "NONE", arrayData[1]);
        }

        if (pangeaProductId != null)
        {
            Apsalar.SendEvent("GTOKEN_PURCHASE:" + pangeaProductId);
        }
    }

    /// <summary>
    /// The next statics are joined as part1 + orderId + part2 + gem count + part3 to build a
    /// purchase-style JSON record for a reward. The gem count goes in unquoted, as a JSON number.
    /// </summary>
    private static string prefix = "tapjoy-";
    private static string part1 = "{" +
             "\"orderId\":" + "\"";
    private static string part2 = "\"," +
            "\"packageName\":\"com.ralsavel.monsterpuzzle\"," +
             "\"productId\":\"wizard_gem_tapjoy_1\"," +
            "\"purchaseTime\":1428208664010," +
            "\"purchaseState\":0," +
            "\"purchaseToken\":\"33333\"," +
            "\"tapjoy_gems\":";


    private static string part3 = "}"; 
            



    /// <summary>
    /// Convert.ToInt32 runs before anything is built, so a non-numeric gemNum such as "abc" throws
    /// into the empty catch and nothing reaches BuyStone. Errors thrown by BuyStone are also
    /// swallowed.
    /// </summary>
    public void onTajoyRewardCallback(string gemNum)
    {
        if (gemNum != null)
        {
            try
            {
                int amount = Convert.ToInt32(gemNum);
                BuyStone.Instance.Init();
                // Order id is the prefix, the player id, "-", then 17 digits of local time from
                // month down to milliseconds. Two rewards in the same millisecond would get the
                // same id.
                string gObj = prefix + onApplicationLaunched.playerController.ur_id + "-" + DateTime.Now.ToString("MMddyyyyHHmmssfff");
                // For gemNum "50" the record ends with "tapjoy_gems":50}. It is valid JSON only
                // because gemNum has already parsed as an integer.
                string fakeTX = part1 + gObj + part2 + gemNum + part3;
                BuyStone.Instance.StartTapJoyRewardLogical(gObj, "fakeSignature", fakeTX);
            }
            catch (System.Exception)
            {
            }
            
        }
    }

    /// <summary>
    /// Same flow as GTokenPurchaseDataCallback; only the analytics event prefix differs.
    /// </summary>
    public void CypayPurchaseDataCallback(string response)
    {
        string[] arrayData = null;
        if (response != null)
        {
            arrayData = response.Split(stringSeparators, StringSplitOptions.None);
        }

        if (arrayData != null && arrayData.Length == 2)
        {
            BuyStone.Instance.Init();
            BuyStone.Instance.StartPurchaseLogical(arrayData[0], "NONE", arrayData[1]);
        }

        if (pangeaProductId != null)
        {
            Apsalar.SendEvent("CYPAY_PURCHASE:" + pangeaProductId);
        }
    }

    public void CypayPurchaseDataErrorCallback(string response)
    {
        didFailedBuyProduct();
    }

    /// <summary>
    /// Maps a store product id to its USD price as text. A null id or any unlisted id gives null,
    /// including "wizard_gem_1999", whose discounted forms are listed. Example:
    /// "wizard_gem_999_20off" gives "7.99".
    /// </summary>
    private string getPrice(string id)
    {
        if (id == null)
            return null;
        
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
    /// Expects "first[SPLIT]json". The JSON must deserialize with a purchaseToken or the purchase
    /// counts as failed; a payload that does not split into two parts also clears the stored
    /// signature.
    /// </summary>
    public void GoogleServicePurchaseDataCallback(string response)
    {
        Debug.LogError(" purchase callback TESTTESTTESTETESTSETET ");
        string[] arrayData = null;
        if (response != null)
        {
            arrayData = response.Split(stringSeparators, StringSplitOptions.None);
        }
        // Split always returns at least one element, so arrayData[0] exists whenever response was
        // non-null.
        if (arrayData != null)
            Debug.LogError(" purchase callback  " + arrayData[0]);
        
        if (arrayData != null && arrayData.Length == 2)
        {
            AndroidIAPPurchaseResponse gpPurchaseResp = JsonReader.Deserialize<AndroidIAPPurchaseResponse>(arrayData[1]);
            if (gpPurchaseResp != null && gpPurchaseResp.purchaseToken != null)
            {
                Debug.LogError("WOW: ================   GooglePlayPurchaseCallback GOOGLE_PLAY_PURCHASE_STATE_SUCCESS");
                // Reset to "false" before StartPurchaseLogical, so the check further down passes
                // only if the stored value turned "true" after this point.
                PlayerPrefs.SetString("purchaseComplete", "false");

                BuyStone.Instance.Init();
                BuyStone.Instance.StartPurchaseLogical(gpPurchaseResp.productId, arrayData[0], arrayData[1]);
                    
                // A known price sends the IAP event with amount "1" and that price, plus Adjust
                // revenue. An unknown id sends the plain event with the id appended instead.
                string pr = getPrice(pangeaProductId);

                if (pr == null)
                {
                    GooglePlusAccountManager.doSendPangeaEvent(GooglePlusAccountManager.PANGEA_EVENTS.DT_TAP_BUY_PACKAGE + "-" + pangeaProductId, null, null);
                }
                else
                {
                    GooglePlusAccountManager.doSendIAPPangeaEvent(GooglePlusAccountManager.PANGEA_EVENTS.DT_TAP_BUY_PACKAGE,
                        "1", pr);

                    adjustIAPEvent(pangeaProductId, pr);
                }

                Debug.LogError("BuyStone.purchaseComplete " + PlayerPrefs.GetString("purchaseComplete"));

                if (PlayerPrefs.GetString("purchaseComplete") == "true")
                {
                    Debug.LogError("BuyStone.purchaseComplete2a");
                    Apsalar.SendEvent("GOOGLE_PURCHASE:" + pangeaProductId);
                    pr = getPrice(pangeaProductId);
                    if (pr == null)
                    {
                        GooglePlusAccountManager.doSendPangeaEvent(GooglePlusAccountManager.PANGEA_EVENTS.DT_TAP_BUY_PACKAGE + "-" + pangeaProductId, null, null);
                    }
                    else
                    {
                        GooglePlusAccountManager.doSendIAPPangeaEvent(GooglePlusAccountManager.PANGEA_EVENTS.DT_TAP_BUY_PACKAGE,
                            "1", pr);
                    }
                    BuyStone.purchaseComplete = false;
                }
            }
            else
            {
                didFailedBuyProduct();
            }
        }
        else
        {
            mPurchaseSignature = null;
            didFailedBuyProduct();
        }
    }

    /// <summary>
    /// The price always comes from getPrice, so it is a dotted decimal such as "4.99"; revenue is
    /// recorded in USD.
    /// </summary>
    private void adjustIAPEventSend(string token, string price) {
        AdjustEvent adjustEvent = new AdjustEvent(token);
        adjustEvent.setRevenue(float.Parse(price), "USD");
        Adjust.trackEvent(adjustEvent);


    }

    /// <summary>
    /// Picks the Adjust event token for a product id; an unmatched id sends nothing. It is called
    /// only when getPrice returned a price, and both tables list the same ids, so every such call
    /// sends one event.
    /// </summary>
    private void adjustIAPEvent(string id, string price)
    {
        if (id.Equals("wizard_gem_starter_99"))
        {
            adjustIAPEventSend("ADJUST_EVENT_TOKEN_STARTER_99", price);
        }
        else if (id.Equals("wizard_gem_499"))
        {
            adjustIAPEventSend("ADJUST_EVENT_TOKEN_499", price);
        }
        else if (id.Equals("wizard_gem_999"))
        {
            adjustIAPEventSend("ADJUST_EVENT_TOKEN_999", price);
        }
        else if (id.Equals("wizard_gem_2299"))
        {
            adjustIAPEventSend("ADJUST_EVENT_TOKEN_2299", price);

        }
        else if (id.Equals("wizard_gem_4999"))
        {
            adjustIAPEventSend("ADJUST_EVENT_TOKEN_4999", price);
        }
        else if (id.Equals("wizard_gem_9999"))
        {
            adjustIAPEventSend("ADJUST_EVENT_TOKEN_9999", price);
        }

            
        else if (id.Equals("wizard_gem_1999_10off"))
        {
            adjustIAPEventSend("ADJUST_EVENT_TOKEN_1999_10OFF", price);
        }
        else if (id.Equals("wizard_gem_1999_20off"))
        {
            adjustIAPEventSend("ADJUST_EVENT_TOKEN_1999_20OFF", price);
        }
        else if (id.Equals("wizard_gem_1999_30off"))
        {
            adjustIAPEventSend("ADJUST_EVENT_TOKEN_1999_30OFF", price);
        }
        else if (id.Equals("wizard_gem_1999_40off"))
        {
            adjustIAPEventSend("ADJUST_EVENT_TOKEN_1999_40OFF", price);
        }

        else if (id.Equals("wizard_gem_4999_10off"))
        {
            adjustIAPEventSend("ADJUST_EVENT_TOKEN_4999_10OFF", price);
        }
        else if (id.Equals("wizard_gem_4999_20off"))
        {
            adjustIAPEventSend("ADJUST_EVENT_TOKEN_4999_20OFF", price);
        }
        else if (id.Equals("wizard_gem_4999_30off"))
        {
            adjustIAPEventSend("ADJUST_EVENT_TOKEN_4999_30OFF", price);
        }
        else if (id.Equals("wizard_gem_4999_40off"))
        {
            adjustIAPEventSend("ADJUST_EVENT_TOKEN_4999_40OFF", price);
        }

        else if (id.Equals("wizard_gem_999_10off"))
        {
            adjustIAPEventSend("ADJUST_EVENT_TOKEN_999_10OFF", price);
        }
        else if (id.Equals("wizard_gem_999_20off"))
        {
            adjustIAPEventSend("ADJUST_EVENT_TOKEN_999_20OFF", price);
        }
        else if (id.Equals("wizard_gem_999_30off"))
        {
            adjustIAPEventSend("ADJUST_EVENT_TOKEN_999_30OFF", price);
        }
        else if (id.Equals("wizard_gem_999_40off"))
        {
            adjustIAPEventSend("ADJUST_EVENT_TOKEN_999_40OFF", price);
        }


        else if (id.Equals("wizard_gem_9999_10off"))
        {
            adjustIAPEventSend("ADJUST_EVENT_TOKEN_9999_10OFF", price);
        }
        else if (id.Equals("wizard_gem_9999_20off"))
        {
            adjustIAPEventSend("ADJUST_EVENT_TOKEN_9999_20OFF", price);
        }
        else if (id.Equals("wizard_gem_9999_30off"))
        {
            adjustIAPEventSend("ADJUST_EVENT_TOKEN_9999_30OFF", price);
        }
        else if (id.Equals("wizard_gem_9999_40off"))
        {
            adjustIAPEventSend("ADJUST_EVENT_TOKEN_9999_40OFF", price);
        }
    }

    private void onGetUserIdResponseEvent(string userid)
    {
        amazonUserId = userid;        
    }

    /// <summary>
    /// tag must be a valid index into lstItemOnSale.
    /// </summary>
    private void buy(int tag)
    {
        ItemOnSale cell = lstItemOnSale[tag];
        // The reward-offer cell opens the native offer screen and returns before curTag is set, so
        // curTag still names the previously bought row.
        if (cell != null && cell.mIsTapJoy)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("onShowTapJoy");
            return;
        }
        curTag = tag;
        productID = cell.id;

        // A row with a store pid starts the native Google purchase with that id and the public
        // key. The platform checks below still run afterwards.
        if (cell.pid != null)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            pangeaProductId = cell.pid;
            jo.Call("onBuyDragonGemsOfferButtonClicked", cell.pid, GooglePlayPurchaser.base64EncodedPublicKey);

        }
        

        // Platform 8 opens the pay view only when a current server with a non-empty cb exists, and
        // passes cb. The listed ids open it without cb, and any other id opens nothing. Off
        // Android and the macOS editor, only alert 126 is shown.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.OSXEditor)
            {
                int platformId = AccountManager.getInstance().PlatformId;
                if (platformId == 8)
                    {
                        PartitionServer curServer = PartitionServerController.getInstance().curServer;
                        if (((curServer != null) && !string.IsNullOrEmpty(curServer.cb)))
                            {
                            // Arguments: the server id parsed to int, player id, name and level,
                            // server name, then cell.m, cell.stone and cell.m again.
                            Android_Native_Interface.showPayView(int.Parse(PartitionServerController.getInstance().curServer.id), onApplicationLaunched.playerController.ur_id.ToString(), onApplicationLaunched.playerController.ur_name, onApplicationLaunched.playerController.ur_level.ToString(), PartitionServerController.getInstance().curServer.name, cell.m.ToString(), cell.stone.ToString(), cell.m.ToString(), curServer.cb);

                        }
                    }
                else if (platformId == 7 || platformId == 9 || platformId == 10 || platformId == 11 || platformId == 12 || platformId == 13
                    || platformId == 15 || platformId == 16 || platformId == 17 || platformId == 18 || platformId == 19 || platformId == 20
                    || platformId == 21 || platformId == 22 || platformId == 23 || platformId == 24)
                    {
                    Android_Native_Interface.showPayView(int.Parse(PartitionServerController.getInstance().curServer.id), onApplicationLaunched.playerController.ur_id.ToString(), onApplicationLaunched.playerController.ur_name, onApplicationLaunched.playerController.ur_level.ToString(), PartitionServerController.getInstance().curServer.name, cell.m.ToString(), cell.stone.ToString(), cell.m.ToString());
                    }
            }
        else
            ShowNetworkError.showAlert(StringsController.GetString(126));
        
        
        TALVENO.Log("MagicDragonStone" + productID);
        

    }

    /// <summary>
    /// Sends a purchase event for the row at curTag. If curTag is out of range, price stays -1 and
    /// the amount sent is -100.
    /// </summary>
    private void postAnaylistToTGA()
    {
        double price = DEFAULT_VALUE;
        int gem = DEFAULT_VALUE;
        string pid = string.Empty;
        
        if (curTag >= 0 && curTag < lstItemOnSale.Count)
        {
            ItemOnSale item = lstItemOnSale[curTag];
            pid = item.pid;
            price = item.m;
            gem = item.stone;
        }
        
        string itemInfo = onApplicationLaunched.playerController.ur_id + productID + PartitionServerController.getInstance().curServer.name + AdjustLocalTime.getServerUnixTimeNow();

        string eventName = "Other_IAP";
        string currency = "CNY";
        // The currency always ends as "USD"; the "CNY" value is overwritten before use.
        currency = "USD";

        eventName = "Android_IAP";
        // Built by string joining: server name "S1", player id 42 and productID 3 give "S1423".
        string itemName = PartitionServerController.getInstance().curServer.name + onApplicationLaunched.playerController.ur_id + productID;
        // The amount is price times 100 cut to an int, so m = 2.5 sends 250.
        GA.API.Business.NewEvent("AVirtualCurrency:" + itemName, currency, (int)(price * 100));
        GeneralDebugger.ConsoleDebug("Purchase is OK, item infor = " + itemInfo);
    }

    /// <summary>
    /// OK and cancel only hide the alert. The hidden event destroys its GameObject, so hiding is
    /// what frees an alert.
    /// </summary>
    private void AlertViewBehaviour(MDAlertBehaviour ab, MDBaseAlertView alertView)
    {
        int tag = alertView.alertTag;
        switch (ab)
        {
            case MDAlertBehaviour.CLICK_OK:
                alertView.hiddenView();
                if (tag == 3)
                {

                }
                else if (tag == 10)
                {

                }
                break;
            case MDAlertBehaviour.CLICK_CANCEL:
                alertView.hiddenView();
                break;
            case MDAlertBehaviour.VIEW_DID_HIDDEN:
                DestroyObject(alertView.gameObject);
                break;
        }
    }

    /// <summary>
    /// Shared by both retry branches and reset only in didCompleteWithRecepit, so each receipt gets
    /// at most 15 retries, counting both kinds of error.
    /// </summary>
    private int mRetryCount = 0;
    public void didCompleteWithRecepit(string recepit, string productID)
    {
        TALVENO.Log("didCompleteWithRecepit");
        mRetryCount = 0;
        // Registered before the request is sent, so the response cannot arrive with no handler.
        TALVENONetController.netCtrlInstance.RegisterRespondMethod(ResponseCompleteRecepitProduct);
        TALVENONetController.netCtrlInstance.RequestCheckProductWithRecepit(recepit, productID);
    }

    public void didFailedBuyProduct()
    {
        TALVENO.Log("did failed buy product ....");
        TALVENOAlertView alert = TALVENOAlertView.CreateAlertView(5, TALVENO.YEStrings(1144, 1050));
        alert.myAlertViewBehaviour += AlertViewBehaviour;
        alert.showView();
        Conntecting.HiddenView();
    }

     public void didReceivedProducts()
    {

    }

    /// <summary>
    /// Unregisters at once and registers again only when retrying, so each request is answered by
    /// exactly one call. A response of any other type only hides the connecting view and refreshes
    /// player info.
    /// </summary>
    void ResponseCompleteRecepitProduct(object obj)
    {
        TALVENONetController.netCtrlInstance.DeleteRespondEventMethod(ResponseCompleteRecepitProduct);
        Conntecting.HiddenView();

        CashToAppStoneResponse resp = obj as CashToAppStoneResponse;
        ExceptionResponse exceptResp = obj as ExceptionResponse;

        SQYUIPlayer.playerInstanse.freshPlayerInfo();
        if (resp != null)
        {
            if (resp.status == Response.ERROR)
            {
                // Error 0x1010 is never retried. It shows the alert and, once the list is built,
                // removes the bought row if its id is 1, then redraws.
                if (resp.errorCode == 0x1010)
                {
                    TALVENOAlertView alert = TALVENOAlertView.CreateAlertView(2, TALVENO.YEStrings(resp.errorCode, 1050));
                    alert.myAlertViewBehaviour += AlertViewBehaviour;
                    alert.showView();
                    if (bHasUIReady)
                {
                    if (curTag != DEFAULT_VALUE)
                    {
                    ItemOnSale cell = lstItemOnSale[curTag];
                        if (cell.id == 1)
                    {
                      lstItemOnSale.RemoveAt(curTag);
                    }
                    }
                    updateScrollView();
                    }
                }
                else if(mRetryCount < 15)
                {
                    TALVENONetController.netCtrlInstance.RegisterRespondMethod(ResponseCompleteRecepitProduct);
                    TALVENONetController.netCtrlInstance.RetryWithRequest(resp.request);
                    mRetryCount++;
                    Conntecting.ShowView(2036);
                }
                else
                {
                    TALVENOAlertView alert = TALVENOAlertView.CreateAlertView(2, TALVENO.YEStrings(resp.errorCode, 1050));
                    alert.myAlertViewBehaviour += AlertViewBehaviour;
                    alert.showView();
                }
            }
            else
            {
                TALVENOAlertView alert = TALVENOAlertView.CreateAlertView(3, TALVENO.YEStrings(1143, 1050));
                alert.myAlertViewBehaviour += AlertViewBehaviour;
                alert.showView();
                // On success the row's times goes up, which makes a first-buy row (t == 2)
                // filtered out on the next updateUIWithRespone. A row with id 1 is removed right
                // away.
                if (curTag != DEFAULT_VALUE)
                {
                    ItemOnSale cell = lstItemOnSale[curTag];
                    cell.times++;
                    if (cell.id == 1)
                    {
                        lstItemOnSale.RemoveAt(curTag);
                     }
                    
                }
                else
                {
                    OnSale.getInstance().stopCounting();
                }
                updateScrollView();
                
                postAnaylistToTGA();
            }
        }
        else if (exceptResp != null)
        {
            if (mRetryCount < 15)
            {
                TALVENONetController.netCtrlInstance.RegisterRespondMethod(ResponseCompleteRecepitProduct);
                TALVENONetController.netCtrlInstance.RetryWithRequest(exceptResp.retryRequest);
                mRetryCount++;
                Conntecting.ShowView(2036);
            }
            else
            {
                TALVENOAlertView alert = TALVENOAlertView.CreateAlertView(4, TALVENO.YEStrings(exceptResp.exception, 1050));
                alert.myAlertViewBehaviour += AlertViewBehaviour;
                alert.showView();
            }
        }
    }
	/// <summary>
	/// buy take gem view
	/// </summary>
	/// 
	public static QQShopBuyStoneView CreateView()
	{
		// Loads and instantiates the shop prefab, then calls init before returning.
		GameObject obj  = EmptyLoad.CreateObj(PrefabLoader.getPrefab("Pack/XQ/XQShopBuyView", LoadType.GAMEOBJECT));
		QQShopBuyStoneView buyStone = obj.GetComponent<QQShopBuyStoneView>();
		buyStone.init();

		return buyStone;
	}

}
