/*
 * Starts a purchase through a native BuyStone function and then confirms the order with the game
 * server. PlayerBuyStone builds an order string from the player id, the server time and four
 * random digits, passes it to the native call and keeps it in orderStr. SendMessageBuy, called
 * afterwards, queues a PURCHASE request that carries that string. BuyMessage retries every two
 * seconds on error replies until the count passes 30, shows a success or failure alert, and clears
 * orderStr when the attempt ends.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text;
using System.Security.Cryptography;
using System.Runtime.InteropServices;
using System.Collections.Generic;

public class BuyStonekuaiyong : MonoBehaviour
{
    public static BuyStonekuaiyong Instance;
    /// <summary>
    /// Counts replies for the current order. It selects the first attempt (0) and the give-up point
    /// (above 30), and it is reset whenever an attempt ends.
    /// </summary>
    private int ConnectNum;

    /// <summary>
    /// Holds delegates queued by SheduleTask. They are drained one per frame in Update, with
    /// _queueLock guarding the queue across threads.
    /// </summary>
    private Queue<Task> TaskQueue = new Queue<Task>();
    private object _queueLock = new object();
    
    private void SheduleTask(Task newTask)
    {
        lock (_queueLock) { TaskQueue.Enqueue(newTask); }
    }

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
    /// __Internal binds to a function linked into the app binary itself, as on iOS, rather than to
    /// a separately loaded library.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void BuyStone(string OrderStr,float price,string  gamesver,string BuyName,int playerID);

    void Awake()
    {
        Instance = this;    
    }
	
	// Use this for initialization
	void Start () {
      
	}

    public void DeleteMe()
    {
        Destroy(gameObject);
    }
    /// <summary>
    /// Empty until PlayerBuyStone runs, and cleared when BuyMessage ends an attempt. SendMessageBuy
    /// must therefore follow PlayerBuyStone to send a real order.
    /// </summary>
    private string orderStr = string.Empty;
    public void PlayerBuyStone(float prices,string BuyName)
    {
        Debug.Log("====================kuaiyong 13");
        int playerId = onApplicationLaunched.playerController.ur_id;
        long timetick = DateHelper.DateTimeToUnixTimeStamp(AdjustLocalTime.getServerTimeNow());

        System.Random r = new System.Random();
        int[] array = new int[4];
        for (int i = 0; i < array.Length; i++)
        {
            // Next(0, 9) excludes 9, so each digit is between 0 and 8.
            array[i] = r.Next(0, 9);
        }

        Debug.Log("====================jiage " +prices.ToString());


        int gameServer = 0;
        // Server ids 1 to 5 map to codes 14 to 18, and id 6 maps to 24. Any other id leaves 0,
        // which is still passed on as "0".
        switch (System.Convert.ToInt32(PartitionServerController.getInstance().curServer.id))
        {
            case 1:
                gameServer = 14;// "天将雄师";
                break;
            case 2:
                gameServer = 15;// "破军将";
                break;
            case 3:
                gameServer = 16;// "百战将";
                break;
            case 4:
                gameServer = 17;// "陷阵将";
                break;
            case 5:
                gameServer = 18;//"虎翼将";
                break;
            case 6:
                gameServer = 24;// "内测";
                break;
            default:
                break;
        }

        // The parts are joined with no separator. Example: player 42, timetick 1000 and digits 3,
        // 0, 8, 5 give "4210003085".
        string orderStr1 = playerId.ToString() + timetick.ToString() + array[0].ToString() + array[1].ToString() + array[2].ToString() + array[3].ToString();
        BuyStone(orderStr1, prices, gameServer.ToString(), BuyName, playerId);
        // orderStr is stored only after the native call returns.
        orderStr = orderStr1;
    }

    public void SendMessageBuy()
    {
        
        var task = new Task(delegate()
        {
            Debug.Log("====================kuaiyong 1");
            // BuyMessage removes itself when it runs, so each send, including each retry,
            // registers it again.
            TALVENONetController.netCtrlInstance.RegisterRespondMethod(BuyMessage);
            onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(RequestFactory.instanceHttpRequest(RequestType.PURCHASE, new PurchaseParam(onApplicationLaunched.playerController.ur_id, orderStr,25)));

            // Only the first attempt opens the connecting view.
            if (ConnectNum == 0)
            {
                Debug.Log("====================kuaiyong 2");
                Conntecting.bChangeMessageContent = true;
                Conntecting.ShowView(2036);

            }
        });
        this.SheduleTask(task);


    }


    private void BuyMessage(System.Object obj)
    {
        TALVENONetController.netCtrlInstance.DeleteRespondEventMethod(BuyMessage);
        Cash91Response response = obj as Cash91Response;
        ExceptionResponse exceptionResponse = obj as ExceptionResponse;
        // Counted before any check. Thirty error replies in a row lead to retries; the 31st
        // reaches 31 and shows the failure alert.
        ConnectNum++;
        
        Debug.Log("====================kuaiyong 3");
        
        if (response != null)
        {
            Debug.Log("====================kuaiyong 4");
            if (response.status == Response.ERROR)
            {
                Debug.Log("====================kuaiyong 5");
                if (ConnectNum > 30)
                {
                    Debug.Log("====================kuaiyong 6");
                    Conntecting.HiddenView();
                    ConnectNum = 0;
        string Message = StringsController.GetString(2028);
                    string[] args = new String[] { Message, StringsController.GetString(22) };
                    TALVENOAlertView alertView = TALVENOAlertView.CreateAlertView(1, args);
                    alertView.myAlertViewBehaviour += onBtnOk;
                    alertView.showView();
                    orderStr = string.Empty;
                }
                else
                {
                    Debug.Log("====================kuaiyong 7");
                    // Invoke calls SendMessageBuy by name after two seconds, which queues the same
                    // orderStr again.
                    Invoke("SendMessageBuy", 2);
                }
            }
            else
            {
                Debug.Log("====================kuaiyong 8");
                if (ConnectNum > 0)
                {
                    Debug.Log("====================kuaiyong 9");
                    // Both success alerts use type 1. They differ only in string 2037, which is
                    // appended when data.p is non-null.
                    if (response.data != null && response.data.p != null)
                    {
                        Debug.Log("====================kuaiyong 10");
                        Conntecting.HiddenView();
                        string Message = StringsController.GetString(2027) + StringsController.GetString(2037);
                        string[] args = new String[] { Message, StringsController.GetString(22) };
                        TALVENOAlertView alertView = TALVENOAlertView.CreateAlertView(1, args);                                                
                        SQYUIPlayer.playerInstanse.freshPlayerInfo();
                        alertView.myAlertViewBehaviour += onBtnOk;
                        alertView.showView();
                    }
                    else
                    {
                        Debug.Log("====================kuaiyong 11");
                        Conntecting.HiddenView();
                        string Message = StringsController.GetString(2027);
                        string[] args = new String[] { Message, StringsController.GetString(22) };
                        TALVENOAlertView alertView = TALVENOAlertView.CreateAlertView(1, args);
                        
                        SQYUIPlayer.playerInstanse.freshPlayerInfo();
                        alertView.myAlertViewBehaviour += onBtnOk;
                        alertView.showView();
                    }
                }
                // Every success reply resets the counter and clears the order, whatever the
                // reply's data holds.
                ConnectNum = 0;
                orderStr = string.Empty;
            }
        }
        else
        {
            // Any reply that is not a Cash91Response, exception or otherwise, ends the attempt
            // without an alert.
            Debug.Log("====================kuaiyong 12");
            Conntecting.HiddenView();
            ConnectNum = 0;
            orderStr = string.Empty;
        }
    }
    /// <summary>
    /// The next error reply then counts 32 and gives up instead of retrying.
    /// </summary>
    public void OverSendMessage()
    {
        ConnectNum = 31;
    }


    /// <summary>
    /// No tag is checked. Every OK hides the alert and refreshes the stone shop when its controller
    /// exists, and VIEW_DID_HIDDEN destroys the alert's GameObject.
    /// </summary>
    private void onBtnOk(MDAlertBehaviour ab, MDBaseAlertView alertView)
    {



        if (ab == MDAlertBehaviour.CLICK_OK)
        {
            alertView.hiddenView();
            if (TALVENOPart3Controller.part3Instance != null)
            {
                TALVENOPart3Controller.part3Instance.FreshStoneShopOnSale();
            }
        }
        else if (ab == MDAlertBehaviour.VIEW_DID_HIDDEN)
        {
            Destroy(alertView.gameObject);
        }

    }




	
}
