/*
 * Runs the stone-spending shop. CreateView instantiates the prefab and calls init, which fills the
 * scroll list with the items unlocked by the player's VIP level and caches the player and pet
 * controllers. Choosing an item with onShopCoin checks the VIP requirement, the stone balance and
 * the pet box space in that order. It then shows either a blocking alert tagged 99 or a purchase
 * confirmation tagged with the item. Confirming sends a buy request, and ResponeBuyItem applies
 * the response to the player and shows a result alert. mNumber and curTag carry the chosen count
 * and item between these callbacks.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class QQShopUseStoneView : MonoBehaviour {
	
	public TALVENOScrollView buyStoneList;

	public GameObject ShopWater;
	public GameObject ShopCoin;
	public GameObject ShopLongzhu;
	public GameObject ShopHaiRalsalix;
	public GameObject ShopSheGuo;
	public GameObject ShopLongGuo;
	public GameObject ShopSuperLongGuo;
	public GameObject ShopStoneLong;
	public GameObject ShopHugeMan;

	PlayerController player;
	PetDataController pdCtrl;

	[SerializeField]
	private MDSQYText lab_Recover;
	public List<MDSQYText> list_title = new List<MDSQYText> ();

	/// <summary>
	/// Purchase count for the current confirmation: it is set to 1 for plain confirmations and
	/// updated through the quantity alert's count callback.
	/// </summary>
	private int mNumber;
	/// <summary>
	/// Tag of the item last chosen in onShopCoin, read back by updateUI after the response.
	/// </summary>
	private int curTag;

	Queue<Task> TaskQueue = new Queue<Task>();
    private object _queueLock = new object();
	void Start () {

		// Titles use consecutive string ids starting at 12158.
		int strIndex = 12158;
		UI.SetLabelText (lab_Recover, 1295);

		for (int i = 0; i < list_title.Count; i++) {
			list_title[i].text = StringsController.GetString(strIndex + i);
		}
	}

	private void SheduleTask( Task newTask){
		lock(_queueLock){
			TaskQueue.Enqueue(newTask);
		}
	}

	/// <summary>
	/// Runs at most one queued task per frame, under the same lock used when enqueueing.
	/// </summary>
	protected void Update() {
		lock(_queueLock){
			if (TaskQueue.Count > 0)
				TaskQueue.Dequeue().Invoke();
		}
    }
	void refreshUIWithVip(){
	}

	/// <summary>
	/// initBuylist reads the VIP level from onApplicationLaunched directly, so it runs before
	/// player is cached.
	/// </summary>
	void init () {
		initBuylist ();
		player = onApplicationLaunched.playerController;
		pdCtrl = onApplicationLaunched.petController;
		refreshUIWithVip ();
	}
    void initBuylist()
	{
		// Each VIP threshold adds items at fixed slots: level 1 fills slots 0 to 3, level 2 adds
		// 4, level 3 adds 5, level 4 adds 6 and 7, and level 5 or more adds 8. VIP 3 shows slots 0
		// to 5, and a level of 0 or less leaves the list empty.
		int buyViewLevel = onApplicationLaunched.playerController.ur_vip;

		if(buyViewLevel >0)
        {
		    buyStoneList.AddScrollItem(ShopWater);
			ShopWater.transform.position = buyStoneList.GetPos(0);

			buyStoneList.AddScrollItem(ShopCoin);
			ShopCoin.transform.position = buyStoneList.GetPos(1);

			buyStoneList.AddScrollItem(ShopLongzhu);
			ShopLongzhu.transform.position = buyStoneList.GetPos(2);

            buyStoneList.AddScrollItem(ShopHugeMan);
            ShopHugeMan.transform.position = buyStoneList.GetPos(3);
		}

		if(buyViewLevel > 1)
        {
			buyStoneList.AddScrollItem(ShopHaiRalsalix);
			ShopHaiRalsalix.transform.position = buyStoneList.GetPos(4);
		}

		if(buyViewLevel > 2)
        {
			buyStoneList.AddScrollItem(ShopSheGuo);
			ShopSheGuo.transform.position = buyStoneList.GetPos(5);
		}

		if(buyViewLevel > 3)
        {
			buyStoneList.AddScrollItem(ShopLongGuo);
			ShopLongGuo.transform.position = buyStoneList.GetPos(6);

			buyStoneList.AddScrollItem(ShopSuperLongGuo);
			ShopSuperLongGuo.transform.position = buyStoneList.GetPos(7);
		}

		if(buyViewLevel > 4)
        {
			buyStoneList.AddScrollItem(ShopStoneLong);
			ShopStoneLong.transform.position = buyStoneList.GetPos(8);
		}
		// List height is recomputed once, after all items are added.
		buyStoneList.UpdateHeight();
    }

    public void destory() {
        Destroy(gameObject);
    }

    public static QQShopUseStoneView CreateView()
    {
        GameObject view = EmptyLoad.CreateObj(PrefabLoader.getPrefab("Pack/XQ/XQShopUseView", LoadType.GAMEOBJECT));

        QQShopUseStoneView controller = view.GetComponent<QQShopUseStoneView>();
        controller.init();

		return controller;
	}
	void onShopWater() {
		TALVENORecoverPowerView recover = TALVENORecoverPowerView.CreateRecoverPowerView ();
		recover.showView ();
    }
    /// <summary>
    /// tag selects the ShopInfo entry and also becomes the confirmation alert's tag, which
    /// AlertViewBehaviour later sends as the item id.
    /// </summary>
    void onShopCoin(int tag)
    {
        Debug.Log("onShopCoin");
        
		TALVENOAlertView alert = null;
		QQShopAlertView qqAlert = null;
        int playerVip = onApplicationLaunched.playerController.ur_vip;
        ShopInfo info = onApplicationLaunched.shopController.getShopItemData(tag);
        // Space used counts owned pets and skill books plus this item's count: 48 pets, 1 book and
        // a count of 2 give 51, which blocks the purchase with a box of 50.
        int petBoxCountUse = pdCtrl.ownedPetsArray.Count + pdCtrl.ownedSkillBookArray.Count+info.count;
		int playerStoneLeft = player.ur_stone;

        curTag = tag;

        // The VIP requirement is checked before the price, so a player below the level sees the
        // VIP message even when short of stones.
        if (playerVip < info.vipcharge)
        {
			string title = TALVENO.Replace(30090,info.vipcharge);
			alert = TALVENOAlertView.CreateTitleAlertView(99,null,title,null,StringsController.GetString(22));
        }
        else if(playerStoneLeft < info.price)
        {
            string title = StringsController.GetString(30095);
            alert = TALVENOAlertView.CreateTitleAlertView(99, null, title, null, StringsController.GetString(22));
        }
        else
        {
            // Types 1 and 5 skip the box check. Reaching the box size exactly also blocks. The
            // box-full view gets tag 66 and the overflow amount.
            if (petBoxCountUse >= (player.ur_petBox) && info.type != 1 && info.type != 5)
            {
                TALVENOBoxNotEnoughView boxNotView = TALVENOBoxNotEnoughView.CreateBoxNotView();
                boxNotView.myAlertViewBehaviour += AlertViewWithBehaviour;
                boxNotView.alertTag = 66;
                boxNotView.FreshUI(petBoxCountUse - player.ur_petBox);
                boxNotView.showView();
            }
            else
            {
                string itemName = info.itemname;

                // Other types get a quantity-selectable alert showing pet numbers, and type 5 gets
                // an energy variant. Type 1 gets a plain confirmation, with mNumber fixed to 1.
                if (info.type != 1 && info.type != 5)
                {
                    string title = StringsController.GetString(30099);
                    qqAlert = QQShopAlertView.CreateTitleAlertView(tag, itemName, title, StringsController.GetString(22), StringsController.GetString(20));
                    qqAlert.refreshView(info.item_petnum, info.price, info.count);
                }
                else if (info.type == 5)//here is energy item
                {
                    string title = StringsController.GetString(30099);
                    qqAlert = QQShopAlertView.CreateTitleAlertViewEnergy(tag, itemName, title, StringsController.GetString(22), StringsController.GetString(20));
                    qqAlert.refreshEnergyView(info.itemid, info.price, info.count);
                }
                else
                {
                    string title = TALVENO.Replace(30092, info.price) + StringsController.GetString(30000 + tag) + "\n" + StringsController.GetString(30099);
                    mNumber = 1;
                    alert = TALVENOAlertView.CreateTitleAlertView(tag, itemName, title, StringsController.GetString(22), StringsController.GetString(20));
                }
            }
        }
        // At most one of alert and qqAlert is set here; only the quantity alert also reports count
        // changes.
        if (alert != null)
        {
            alert.myAlertViewBehaviour += AlertViewBehaviour;
            alert.showView();
        }
		else if(qqAlert != null)
		{
            qqAlert.myAlertViewBehaviour += AlertViewBehaviour;
			qqAlert.myQQShopAlertViewCount += QQShopAlertViewCountDelegate;
			qqAlert.showView();
		}
    }


    /// <summary>
    /// Handles the box-full view (tag 66): OK opens pet selling, cancel opens merging and the other
    /// button opens box extension. Every button hides the view first, and destruction waits for
    /// VIEW_DID_HIDDEN.
    /// </summary>
    void AlertViewWithBehaviour(MDAlertBehaviour ab, MDBaseAlertView aletView)
    {
        int tag = aletView.alertTag;
        switch (ab)
        {
            case MDAlertBehaviour.CLICK_OK:
                aletView.hiddenView();
                if (tag == 66)
                {
                    SQYUIController.uiCtrlInstance.ViewToSellPet();
                }
                break;
            case MDAlertBehaviour.CLICK_CANCEL:
                aletView.hiddenView();
                if (tag == 66)
                {
                    SQYUIController.uiCtrlInstance.ViewToMergePet();
                }
                break;
            case MDAlertBehaviour.CLICK_OTHER:
                aletView.hiddenView();
                if (tag == 66)
                {
                    TALVENOExtendPetBoxNumberView extendView = TALVENOExtendPetBoxNumberView.CreateExtendView();
                    extendView.ShowAlertView();
                }
                break;
            case MDAlertBehaviour.VIEW_DID_HIDDEN:
                Destroy(aletView.gameObject);
                break;
        }
    }


	void QQShopAlertViewCountDelegate(int Count){
		mNumber = Count;
	}

	/// <summary>
	/// Repeats onShopCoin's stone and box checks scaled by mNumber, so a price of 30 with mNumber 3
	/// needs 90 stones. It returns false after showing the matching alert.
	/// </summary>
	bool CheckCanBuy(int tag)
	{
		bool canBuy = true;
		ShopInfo info = onApplicationLaunched.shopController.getShopItemData(tag);
		int petBoxCountUse = pdCtrl.ownedPetsArray.Count + pdCtrl.ownedSkillBookArray.Count+info.count*mNumber;
		int playerStoneLeft = player.ur_stone;

		TALVENOAlertView alert = null;
        if (playerStoneLeft < info.price*mNumber)
        {
            canBuy = false;
			string title = StringsController.GetString(30095);
			alert = TALVENOAlertView.CreateTitleAlertView(99,null,title,null,StringsController.GetString(22));
        }
        else
        {
            if (petBoxCountUse >= (player.ur_petBox ) && info.type != 1 && info.type != 5)
            {
                canBuy = false;
                TALVENOBoxNotEnoughView boxNotView = TALVENOBoxNotEnoughView.CreateBoxNotView();
                boxNotView.myAlertViewBehaviour += AlertViewWithBehaviour;
                boxNotView.alertTag = 66;
                boxNotView.showView();

                return canBuy;
            }
        }
        if (alert != null)
        {
            alert.myAlertViewBehaviour += AlertViewBehaviour;
            alert.showView();
        }
		return canBuy;
	}

	/// <summary>
	/// Tag 99 marks informational alerts, so OK on them only closes. Any other tag is an item tag,
	/// and OK requests that item with mNumber as the count.
	/// </summary>
	void AlertViewBehaviour(MDAlertBehaviour ab, MDBaseAlertView alertView)
    {
        int tag = alertView.alertTag;
		switch (ab)
        {
            case MDAlertBehaviour.CLICK_OK:
                alertView.hiddenView();
				if(tag != 99)
                {
					int mTag = tag;
					int playerGold = player.ur_stone;
					int mCount = mNumber;
					Conntecting.ShowView(2036);
					// The handler is registered before the request is sent, and ResponeBuyItem
					// unregisters it as its first step.
					TALVENONetController.netCtrlInstance.RegisterRespondMethod(ResponeBuyItem);
					TALVENONetController.netCtrlInstance.RequestBuyShopItem(mTag,mCount);
				}
                break;
            case MDAlertBehaviour.CLICK_CANCEL:
                alertView.hiddenView();
                break;
            case MDAlertBehaviour.VIEW_DID_HIDDEN:
                Destroy(alertView.gameObject);
                break;
        }
	}

    /// <summary>
    /// An error response shows the error alert and returns early. Otherwise the response is tried
    /// against each of the three shop response types. A matching one is applied to the player, and
    /// a fail alert is shown when its data is null and a success alert otherwise. updateUI then
    /// runs.
    /// </summary>
    void ResponeBuyItem(object obj)
    {
		TALVENONetController.netCtrlInstance.DeleteRespondEventMethod(ResponeBuyItem);
		Conntecting.HiddenView();
        Response response = obj as Response;
		if (response.status == Response.ERROR)
        {
			handleError(response);
            return;
		}
        
        GetShopResp1 respose = response as GetShopResp1;
		if(respose != null)
        {
            onApplicationLaunched.playerController.Shop_Response(respose);
			if(respose.data == null)
            {
                handleFail();
			}
			else
            {
                handleSuccess();
			}
		}
        GetShopResp2 respose2 = response as GetShopResp2;
		if(respose2 != null)
        {
			onApplicationLaunched.playerController.Shop_Response(respose2);
			if(respose2.data == null)
            {
                handleFail();
			}
			else
            {
                handleSuccess();
			}
		}

        GetShopResp3 respose3 = response as GetShopResp3;
		if(respose3 != null)
        {

			onApplicationLaunched.playerController.Shop_Response(respose3);
			if(respose3.data == null)
            {
                handleFail();
			}
            else
            {	
                handleSuccess();
			}
		}
        updateUI();
	}

    public void handleFail()
    {
		string title = StringsController.GetString(30097);
		TALVENOAlertView alert = TALVENOAlertView.CreateTitleAlertView(99,null,title,null,StringsController.GetString(22));
		alert.myAlertViewBehaviour += AlertViewBehaviour;
		alert.showView();
	}

    /// <summary>
    /// On success the player info display is refreshed after the alert is shown.
    /// </summary>
    public void handleSuccess()
    {
		string title = StringsController.GetString(30098);
		TALVENOAlertView alert = TALVENOAlertView.CreateTitleAlertView(99,null,title,null,StringsController.GetString(22));
		alert.myAlertViewBehaviour += AlertViewBehaviour;
		alert.showView();
		SQYUIPlayer.playerInstanse.freshPlayerInfo();
	}

    void handleError(Response response)
    {
        //处理错误信息
        TALVENOAlertView alert = null;
        // The title is a prefix string, then the numeric error code, then the string whose id
        // equals that code.
        string title = StringsController.GetString(57)+response.errorCode + " " + StringsController.GetString(response.errorCode);
        alert = TALVENOAlertView.CreateTitleAlertView(99, null, title, null, StringsController.GetString(22));
        alert.myAlertViewBehaviour += AlertViewBehaviour;
        alert.showView();
    }

	void updateUI(){
		SQYUIPlayer.playerInstanse.freshPlayerInfo();
		ShopInfo info = onApplicationLaunched.shopController.getShopItemData(curTag);

		// Logs the purchase with the first item_petnum entry and the unit price of curTag's item.
		TALVENO.logEvent("OnPurchase "+info.item_petnum[0]+" "+info.price);
	}


}
