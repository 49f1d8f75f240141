/*
 * Drives the shop menu screen. CreateMenuView instantiates the prefab and calls init, which
 * registers http_OnReceive for shop-menu HTTP responses with the event center. http_OnReceive and
 * handleSuccess never touch the UI directly; they queue Task delegates under _queueLock, and
 * Update runs at most one of them per frame. The success task copies the VIP level, progress and
 * feature flags from the response, fills the VIP bar and label, and then calls refreshUI to add
 * menu entries to the scroll list.
 */
using System.Collections.Generic;

using UnityEngine;

public class QQShopMenuView : MonoBehaviour {
	public TALVENOSprite imgVIPNum;
	public GameObject imgLevelPer;
	public MDSQYText lbVIP1;

	public delegate void OnShopMenuBtnDelegate(int index);
	public event OnShopMenuBtnDelegate myOnShopMenuBtnDelegate;

	NotifyHttpResponseDelegate httpResponseDelegate;
	EventCenter eventCenter;
	PlayerController player;
 
	/// <summary>
	/// This is the bar's x-scale at 100% VIP progress.
	/// </summary>
	private float XScaleFull = 2.6f;

	public TALVENOScrollView ShopMenuList; 
	public GameObject ShopVip;
	public GameObject ShopBuyStone;
	public GameObject ShopUseStone;
	public GameObject ShopAuction;
	public GameObject ShopMerchant;
	public GameObject VipShop;

	public MDSQYText Btn_Font1;
	public MDSQYText Btn_Font2;

	private int openMerchant = 0;
	private int openAuction = 0;
    private int openVipShop = 0;

	Queue<Task> TaskQueue = new Queue<Task>();
    private object _queueLock = new object();
	private void SheduleTask( Task newTask){
		lock(_queueLock){
			TaskQueue.Enqueue(newTask);
		}
	}

	/// <summary>
	/// Each response queues two tasks, hiding the connecting view and then applying the data, so
	/// they run on two consecutive frames in that order.
	/// </summary>
	protected void Update() {
		lock(_queueLock){
			if (TaskQueue.Count > 0)
				TaskQueue.Dequeue().Invoke();
		}
    }
	public List<MDSQYText> list_Font = new List<MDSQYText> ();
	// Use this for initialization
	void Start () {
		// Labels get consecutive string ids: the first gets 2166, the second 2167, and so on.
		int strIndex = 2166;
		for (int i = 0; i < list_Font.Count; i++) {
			list_Font [i].text = StringsController.GetString (strIndex + i);
		}
		Btn_Font1.text = StringsController.GetString (2170);
		Btn_Font2.gameObject.SetActive (false);
		Btn_Font1.fontSize = 46;

		Vector3 fontPos = Btn_Font1.transform.localPosition;
		fontPos.y = -0.07f;
		Btn_Font1.transform.localPosition = fontPos;
	}
	
	public string getTitle()
    {
		string tit = string.Empty;
		tit = StringsController.GetString(31000);
		return tit;
	}

	void init()
    {
		eventCenter = onApplicationLaunched.eventCenter;
		player = onApplicationLaunched.playerController;

		httpResponseDelegate = new NotifyHttpResponseDelegate(http_OnReceive);
		eventCenter.registerEvent(DelegateType.HTTP_DELEGATE, EventReceiver.SHOPMENU, httpResponseDelegate);
	}

	void refreshUI()
    {
		int index = 0;
		// Entries take consecutive slots: buy and use are at 0 and 1, and the auction entry takes
		// slot 2 only when openAuction is 1.
		ShopMenuList.AddScrollItem(ShopBuyStone);
		ShopBuyStone.transform.position = ShopMenuList.GetPos(index++);

		ShopMenuList.AddScrollItem(ShopUseStone);
		ShopUseStone.transform.position = ShopMenuList.GetPos(index++);

		if (openAuction == 1)
        {
			ShopMenuList.AddScrollItem(ShopAuction);
			ShopAuction.transform.position = ShopMenuList.GetPos(index++);
		}
		// The auto-action flag is reset to 0 here so it fires once: it shows view 2 if the auction
		// is open, and otherwise shows an alert.
		if(TALVENOPart3Controller.part3Instance.mAutoAction == 1)
        {
			TALVENOPart3Controller.part3Instance.mAutoAction = 0;
			if(openAuction == 1)
            {
                TALVENOPart3Controller.part3Instance.ViewToShowNoEffect(2);
            }
			else
            {
				TALVENOAlertView alert = TALVENOAlertView.CreateAlertView(111,TALVENO.YEStrings(1235, 1050));
				alert.myAlertViewBehaviour += AlertBehaviour;
				alert.showView();
			}
		}
		ShopMenuList.UpdateHeight();

		//最后刷新vip等级
        int vip = onApplicationLaunched.playerController.ur_vip;//1-6
		imgVIPNum.PlayAnim("imgVIPNum" + vip);
	}

	/// <summary>
	/// Hides the alert on OK and destroys its GameObject once hiding has finished; other behaviours
	/// are ignored.
	/// </summary>
	void AlertBehaviour(MDAlertBehaviour ab, MDBaseAlertView alertView)
    {
        
        int tag = alertView.alertTag;
		switch (ab)
        {
		    case MDAlertBehaviour.CLICK_OK:
                alertView.hiddenView();
		        break;

		    case MDAlertBehaviour.VIEW_DID_HIDDEN:
                Destroy(alertView.gameObject);
                alertView = null;
		        break;
        }
	}

	public static QQShopMenuView CreateMenuView()
    {
		GameObject view = EmptyLoad.CreateObj(PrefabLoader.getPrefab("Pack/XQ/XQShopMenu",LoadType.GAMEOBJECT));
		QQShopMenuView controller = view.GetComponent<QQShopMenuView>();
		controller.init();
		return controller;
	}
	void onBtnShopMenu(int value) {
		if(myOnShopMenuBtnDelegate != null) {
			myOnShopMenuBtnDelegate(value);
		}
	}
	
	/// <summary>
	/// The connecting view is hidden for both error and success; an error response does nothing
	/// else.
	/// </summary>
	void http_OnReceive(Response response)
    {
		Task newTask = delegate()
            {
                Conntecting.HiddenView();
            };
        SheduleTask(newTask);

		if (response.status == Response.ERROR) {
		}
		else {
			handleSuccess(response);
		}
		
		
	}
 
	public void handleSuccess(Response response) {
        Task newTask = delegate()
            {
                ShopMenuResponse shopMenuResponese = response as ShopMenuResponse;
                if (shopMenuResponese.data != null && shopMenuResponese.data.p != null)
                {
                    // Array layout as read here: [0] VIP level, [1] current progress, [2] progress
                    // needed, [3] merchant flag, then optional [4] auction flag and [5] VIP-shop
                    // flag.
                    int []infos = shopMenuResponese.data.p;

                    int vip = infos[0] ;
                    onApplicationLaunched.playerController.ur_vip = vip;//1-6
                    imgVIPNum.PlayAnim("imgVIPNum" + vip);

                    // The ratio is capped at 1 and then scaled to the bar width: 30 / 60 gives 0.5
                    // and an x-scale of 1.3, while 90 / 60 is clamped to 1 and gives 2.6.
                    float per = (1.0f * (infos[1] ) / (infos[2]));
                    if(per > 1)
                    {
                        per = 1;
                    }
                    Vector3 sscale = imgLevelPer.transform.localScale;
                    sscale.x = per * XScaleFull;
                    imgLevelPer.transform.localScale = sscale;
                    lbVIP1.text = string.Empty + infos[1] + " / " + infos[2];

                    openMerchant = infos[3];

                    // Shorter arrays leave the auction and VIP-shop flags at their previous
                    // values, which start at 0.
                    if (infos.Length > 4)
                    {
                        openAuction = infos[4];
                    }
                    if (infos.Length > 5)
                    {
                        openVipShop = infos[5];
                    }
                    refreshUI();
                }
        };
        SheduleTask(newTask);
	}
}
