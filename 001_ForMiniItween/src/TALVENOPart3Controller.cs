/*
 * Runs a shop screen made of several swappable sub-views. The mGameState field records which
 * sub-view is showing, and getTitle, OnBack and uiResetPart branch on it to pick a title, move
 * views and set the next state. Views are parked at v3_OutLocalPos and shown at v3_InLocalPos,
 * either with a staggered ease through EaseEffect or instantly when bViewToShowNoEffect is set.
 * Server data comes through a callback pattern: register a response method on the net controller,
 * send the request, and in the callback unregister it and build the view. uiDidHiddenPart destroys
 * the views and clears the singleton references, so the next showing rebuilds them.
 */
using System;
using UnityEngine;

public class TALVENOPart3Controller : TALVENOPartBaseController {

	public int mAutoAction;
    private String PetName;
	TALVENOShopBuyNavigationView navigatinView;
	/// <summary>
	/// The numeric values here are not the indices ChangeState takes: ChangeState maps its own
	/// indices, for example 6 to SHOW (8) and 8 to VIPSHOW (7).
	/// </summary>
	private enum VIEWSTATES{
		
		NONE							= 0,
		IN_MENU							= 1,
		IN_BUY_STONE					= 2,
		IN_USE_STONE					= 3,
		IN_VIPINFO						= 4,
		IN_MERCHANT                     = 5,
		IN_VIPSHOP                      = 6,
        VIPSHOW                         = 7,
        SHOW                            = 8,
        IN_AUCTION                      = 9,
		IN_SHWOPET						= 10,
	}
	public GameObject Pet;
	public GameObject Book;
	public GameObject NoticeObj;
	public GameObject CommodityObj;
	public GameObject PartItem;
	/// <summary>
	/// Starts as NONE and is first set to IN_MENU by getTitle or to IN_BUY_STONE by uiWillShowPart.
	/// It drives every title and back-navigation branch.
	/// </summary>
	private VIEWSTATES mGameState;
	private QQShopMenuView menuView;
	public GameObject BookItem;
	public GameObject AucionBuy;

	/// <summary>
	/// Parking spot for views that are not showing. The two positions differ only in x, so showing
	/// a view slides it 14 units along x to v3_InLocalPos.
	/// </summary>
	private Vector3 v3_OutLocalPos	= new Vector3(14.0f, 0.0f, -0.3f);
	private Vector3 v3_InLocalPos	= new Vector3(0.0f, 0.0f, -0.3f);
    /// <summary>
    /// Title returned by getTitle while the state is SHOW. Set through SetShowName.
    /// </summary>
    private String Show_Name = string.Empty;
    private int reservedValue = 1;
    public bool bFirstTehui = false;

	/// <summary>
	/// True once the VIP scroll list has been built in onBtnShopMenu case 5. uiDidHiddenPart resets
	/// it when it deletes VIPShop, so the list is rebuilt on the next visit.
	/// </summary>
	private bool bCreate = false;
	/// <summary>
	/// Replaced by the TALVENOScrollView component of the instantiated "part2" prefab the first
	/// time the VIP shop is opened. Until then, code that reads menuList.transform.parent works on
	/// this initial object.
	/// </summary>
	private TALVENOScrollView menuList = new TALVENOScrollView();
	GameObject objlist;

	TALVENOBuyBookShopView _buyBookShopView;
	/// <summary>
	/// Creates the book shop view on first access, parents it to this controller and parks it out.
	/// Later reads return the cached instance until the field is replaced or the object is
	/// destroyed.
	/// </summary>
	private TALVENOBuyBookShopView buyBookShopView{
		get {
			if (_buyBookShopView == null) {
				_buyBookShopView = TALVENOBuyBookShopView.CreateBuyBookShopView();
				_buyBookShopView.transform.parent = this.transform;
				_buyBookShopView.transform.localPosition = v3_OutLocalPos;
			}
			return _buyBookShopView;
		}
		set {
			_buyBookShopView = value;
		}
	}

	QQShopBuyStoneView _shopBuyShoneView;
	/// <summary>
	/// Unlike the other lazy views, this one is placed at the in position when it is created,
	/// because buying stones is the view shown when the part opens.
	/// </summary>
	private QQShopBuyStoneView shopBuyShoneView{
		get {
			if (_shopBuyShoneView == null) {
				_shopBuyShoneView = QQShopBuyStoneView.CreateView();
				_shopBuyShoneView.transform.parent = this.transform;
				_shopBuyShoneView.transform.localPosition = v3_InLocalPos;
			}
			return _shopBuyShoneView;
		}
		set {
			_shopBuyShoneView = value;
		}
	}

	QQShopUseStoneView _shopUseShoneView;
	private QQShopUseStoneView shopUseShoneView{
		get {
			if (_shopUseShoneView == null) {
				_shopUseShoneView = QQShopUseStoneView.CreateView();
				_shopUseShoneView.transform.parent = this.transform;
				_shopUseShoneView.transform.localPosition = v3_OutLocalPos;
			}
			return _shopUseShoneView;
		}
		set {
			_shopUseShoneView = value;
		}
	}

	QQVipInfoView _vipInfoView;
	private QQVipInfoView vipInfoView{
		get {
			if (_vipInfoView == null) {
				_vipInfoView = QQVipInfoView.CreateView();
				_vipInfoView.transform.parent = this.transform;
				_vipInfoView.transform.localPosition = v3_OutLocalPos;
			}
			return _vipInfoView;
		}
		set {
			_vipInfoView = value;
		}
	}
    /// <summary>
    /// Adopts a VIP info view built elsewhere, reparenting it and parking it out so the menu's case
    /// 4 can ease it in.
    /// </summary>
    public void reLoadVipInfoView(QQVipInfoView vipInfoView) {
        _vipInfoView = vipInfoView;
        _vipInfoView.transform.parent = this.transform;
        _vipInfoView.transform.localPosition = v3_OutLocalPos;
    }


	/// <summary>
	/// Indices 0–5 map to the enum value with the same number; 6, 7 and 8 map to SHOW, IN_AUCTION
	/// and VIPSHOW. Any other index leaves mGameState unchanged.
	/// </summary>
	public void ChangeState(int index){
		switch(index){
			case 0:
			mGameState = VIEWSTATES.NONE;
			break;
			case 1:
			mGameState = VIEWSTATES.IN_MENU;
			break;
			case 2:
			mGameState = VIEWSTATES.IN_BUY_STONE;
			break;
			case 3:
			mGameState = VIEWSTATES.IN_USE_STONE;
			break;
			case 4:
			mGameState = VIEWSTATES.IN_VIPINFO;
			break;
			case 5:
			mGameState = VIEWSTATES.IN_MERCHANT;
			break; 
			case 6:
			mGameState = VIEWSTATES.SHOW;
            if (navigatinView != null)
            {
                // Moving to SHOW parks the bottom navigation view. OnBack's SHOW branch moves it
                // back to the in position.
                navigatinView.transform.localPosition = v3_OutLocalPos;            
            }
			break;
            case 7:
            mGameState = VIEWSTATES.IN_AUCTION;
            break;
            case 8:
            mGameState = VIEWSTATES.VIPSHOW;
            break;
		}
	}
	/// <summary>
	/// Points to the most recently awakened instance. Other code can reach this controller through
	/// it.
	/// </summary>
	public static TALVENOPart3Controller part3Instance = null;
	/// <summary>
	/// Loads every prefab in this method from the same "Pack/QG/" folder. The results are kept in
	/// public fields for other code to instantiate.
	/// </summary>
	void Awake () {
		part3Instance = this;
        string path = "Pack/QG/";
		Pet = PrefabLoader.getPrefab(path + "Shop_Pet", LoadType.GAMEOBJECT) as GameObject;
		Book = PrefabLoader.getPrefab(path + "Shop_Book", LoadType.GAMEOBJECT) as GameObject;
		NoticeObj = PrefabLoader.getPrefab(path + "mysticalHelp", LoadType.GAMEOBJECT) as GameObject;
		CommodityObj = PrefabLoader.getPrefab(path + "MysticalMerchant", LoadType.GAMEOBJECT) as GameObject;
		PartItem = PrefabLoader.getPrefab(path + "part3Item", LoadType.GAMEOBJECT ) as GameObject;
		BookItem = PrefabLoader.getPrefab(path + "Shop_Book2", LoadType.GAMEOBJECT) as GameObject;
		AucionBuy = PrefabLoader.getPrefab(path + "buy", LoadType.GAMEOBJECT) as GameObject;
    }

	/// <summary>
	/// Makes sure the buy-stone view exists at the in position even if nothing has read the
	/// property yet. This matches the property getter's creation path.
	/// </summary>
	void Start () {
        if (_shopBuyShoneView == null)
        {
            _shopBuyShoneView = QQShopBuyStoneView.CreateView();
            _shopBuyShoneView.transform.parent = this.transform;
            _shopBuyShoneView.transform.localPosition = v3_InLocalPos;
        }
	}

	public override void creatUI() {
		
	}

    public void SetShowName(String showname)
    {
        Show_Name = showname;
    }

	/// <summary>
	/// The first call creates the menu view and forces the state to IN_MENU, overriding any earlier
	/// state. States without a branch here, NONE and VIPSHOW, fall back to the base class
	/// titleName. For example, IN_SHWOPET returns the name given to SetPetName.
	/// </summary>
	public override string getTitle() {
		if (menuView == null) {
			menuView = QQShopMenuView.CreateMenuView();
			menuView.gameObject.transform.parent = this.gameObject.transform;
			menuView.transform.localPosition = v3_OutLocalPos;
			mGameState = VIEWSTATES.IN_MENU;
			// The handler is added only when the menu is created, so repeated calls never
			// subscribe it twice.
			menuView.myOnShopMenuBtnDelegate += onBtnShopMenu;
		}
		String result = string.Empty;
		if (mGameState == VIEWSTATES.IN_MENU) {
			result = menuView.getTitle();
		} else if (mGameState == VIEWSTATES.IN_BUY_STONE) {
			result = StringsController.GetString(31001);
		} else if (mGameState == VIEWSTATES.IN_USE_STONE) {
			result = StringsController.GetString(31002);
		} else if (mGameState == VIEWSTATES.IN_VIPSHOP) {
			result = StringsController.GetString(2217);
		} else if (mGameState == VIEWSTATES.IN_VIPINFO) {
			result = StringsController.GetString(31003);
        } else if (mGameState == VIEWSTATES.IN_MERCHANT) {
			result = StringsController.GetString(2047);
        } else if (mGameState == VIEWSTATES.SHOW) {
            result = Show_Name;
        } else if (mGameState == VIEWSTATES.IN_AUCTION) {
            result = StringsController.GetString(2050);
		} else if (mGameState == VIEWSTATES.IN_SHWOPET) {
			result = PetName;
		}
		else {
			return titleName;
		}
		return result;
	}

	/// <summary>
	/// The navigation bar is created once at the origin and its index callback wired. The state is
	/// then set to IN_BUY_STONE before the on-sale request, and the response handler uses that
	/// state to decide whether to reset the retry counter.
	/// </summary>
	public override void uiWillShowPart() {
		if (navigatinView == null) {
			navigatinView = TALVENOShopBuyNavigationView.CreateShopNavigationView();
			navigatinView.transform.parent = this.transform;
			navigatinView.transform.localPosition = Vector3.zero;
			navigatinView.myNavigationIndex += OnBtnNavigationWithIndex;
		}
		SQYUIController.uiCtrlInstance.showRankButton(false);
		SQYUIController.uiCtrlInstance.Title_Cur2None();
        mGameState = VIEWSTATES.IN_BUY_STONE;
		FreshStoneShopOnSale ();
	}

	/// <summary>
	/// Makes one SetBackgroundActive call for each of the three cached views that still exists.
	/// </summary>
	public override void uiWillHiddenPart() {
        bFirstTehui = false;
        if (_shopBuyShoneView != null)
        {
            SQYUIController.uiCtrlInstance.SetBackgroundActive(true, 0.3f);
        }
        if (_shopUseShoneView != null)
        {
            SQYUIController.uiCtrlInstance.SetBackgroundActive(true, 0.3f);
        }
        if (_vipInfoView != null)
        {
            SQYUIController.uiCtrlInstance.SetBackgroundActive(true, 0.3f);
        }
	}
    /// <summary>
    /// Counts on-sale responses for the retry limit. It is reset to 0 only after a successful
    /// response that arrives outside IN_BUY_STONE.
    /// </summary>
    private int connectNum = 0;
    /// <summary>
    /// When true, the next response handler snaps its view to the in position instead of easing it.
    /// The handler then clears the flag.
    /// </summary>
    bool bViewToShowNoEffect = false;
	/// <summary>
	/// The buy, use and VIP info views are destroyed without nulling their fields. Unity reports a
	/// destroyed object as null, so the lazy getters build new ones on the next access after
	/// destruction completes.
	/// </summary>
	public override void uiDidHiddenPart() {
        if (_shopBuyShoneView != null)
        {
            _shopBuyShoneView.transform.localPosition = v3_OutLocalPos; 
            Destroy(_shopBuyShoneView.gameObject);
        }
        if (_shopUseShoneView != null)
        {
            _shopUseShoneView.transform.localPosition = v3_OutLocalPos;
            _shopUseShoneView.destory();
        }
        if (_vipInfoView != null)
        {
            _vipInfoView.transform.localPosition = v3_OutLocalPos;
            Destroy(_vipInfoView.gameObject);
        }

        if (menuView != null) {
			menuView.transform.localPosition = v3_InLocalPos;
			Destroy( menuView.gameObject);
			menuView = null;
		}

		// VIPShop.me being set means the VIP list was built. Deleting it restores the top, bottom,
		// title and background chrome hidden while a VIP item was on display, and clears bCreate
		// so the list is rebuilt.
		if( VIPShop.me != null){
			VIPShop.Instance.DeleteMe();
            ShowOne.soInstance.DeleteShowOne();
            SQYUIController.uiCtrlInstance.SetBackgroundActive(true, 0.3f);
            SQYUIController.uiCtrlInstance.SetTopInfoActive(true);
            SQYUIController.uiCtrlInstance.SetBottomActive(true);
            SQYUIController.uiCtrlInstance.SetCurTitleActive(true);
			bCreate = false;
		}

		// Destroy takes effect at the end of the frame, so the child count stays the same during
		// this loop and every child is reached by index.
		for (int i = 0; i < this.gameObject.transform.GetChildCount(); i++) {
			Destroy(this.gameObject.transform.GetChild( i).gameObject);
		}
		// Clearing these references makes the next getInstance call build fresh merchant and
		// auction views under the new children.
		Merchant.me = null;
        ShowAuctionShop.me = null;
        SQYUIController.uiCtrlInstance.showRankButton(false);
	}

	public override void uiDidShowPart() {
	}
	
	/// <summary>
	/// Does the same back-navigation as OnBack for most states, but returns to the menu directly
	/// from VIPSHOW and does nothing for IN_MERCHANT. The menu is created here without changing
	/// mGameState. It returns 1, where OnBack returns 0.
	/// </summary>
	public override int uiResetPart() {
		if (menuView == null) {
			menuView = QQShopMenuView.CreateMenuView();
			menuView.gameObject.transform.parent = this.gameObject.transform;
			menuView.transform.localPosition = v3_OutLocalPos;
			menuView.myOnShopMenuBtnDelegate += onBtnShopMenu;
		}
        if (mGameState == VIEWSTATES.IN_BUY_STONE) {
            SQYUIController.uiCtrlInstance.Title_Cur2None();      
        }
        else if (mGameState == VIEWSTATES.VIPSHOW) {
            ShowOne.soInstance.DeleteShowOne();
            SQYUIController.uiCtrlInstance.SetBackgroundActive(true, 0.3f);
            SQYUIController.uiCtrlInstance.SetTopInfoActive(true);
            SQYUIController.uiCtrlInstance.SetBottomActive(true);
            SQYUIController.uiCtrlInstance.SetCurTitleActive(true);
            VIPShop.Instance.SetTouch(false);
            VIPShop.me.gameObject.SetActiveRecursively(true);
            // menuList's parent is the root of the instantiated "part2" list, so the whole list
            // container slides out while the menu slides in.
            EaseEffect(menuView.gameObject, menuList.transform.parent.gameObject);
            mGameState = VIEWSTATES.IN_MENU;
            SQYUIController.uiCtrlInstance.Title_Cur2Super();

        }
        else if (mGameState == VIEWSTATES.IN_VIPSHOP) {
            EaseEffect(menuView.gameObject, menuList.transform.parent.gameObject);
			mGameState = VIEWSTATES.IN_MENU;
			SQYUIController.uiCtrlInstance.Title_Cur2Super();
        }
        else if (mGameState == VIEWSTATES.IN_USE_STONE) {
			EaseEffect(menuView.gameObject, shopUseShoneView.gameObject);
            SQYUIController.uiCtrlInstance.showRankButton(false);
			mGameState = VIEWSTATES.IN_MENU;
			SQYUIController.uiCtrlInstance.Title_Cur2Super();
		}
        else if (mGameState == VIEWSTATES.IN_VIPINFO) {
			EaseEffect(menuView.gameObject, vipInfoView.gameObject);
			SQYUIController.uiCtrlInstance.showRankButton( false);
			mGameState = VIEWSTATES.IN_MENU;
			SQYUIController.uiCtrlInstance.Title_Cur2Super();
		}else if (mGameState == VIEWSTATES.IN_MERCHANT) {
        }
        else if (mGameState == VIEWSTATES.IN_AUCTION)
        {
            // The auction list is also moved through its parent container, which is the object
            // AuctionShop eases in.
            EaseEffect(menuView.gameObject, ShowAuctionShop.getInstance().GetObj().transform.parent.gameObject);
            SQYUIController.uiCtrlInstance.Title_Cur2Super();
            mGameState = VIEWSTATES.IN_MENU;
        }

		SQYUIController.uiCtrlInstance.freshCurrentTitleWithHidde();
        bFirstTehui = false;
		return 1;
	}

	//底部导航栏索引回调
	void OnBtnNavigationWithIndex(int index, int old) {
		switch (old) {
			case 0:
			shopBuyShoneView.transform.localPosition = v3_OutLocalPos;
			break;
			case 1:
			buyBookShopView.transform.localPosition = v3_OutLocalPos;
			break;
			case 2:
			if (Merchant.me != null) {
				Merchant.me.DeleteMe();
			}
			break;
		}

		switch (index) {
			case 0:
			shopBuyShoneView.transform.localPosition = v3_InLocalPos; 
			break;
		  	case 1:
		  	buyBookShopView.transform.localPosition = v3_InLocalPos;
		  	break;
		  	case 2:
            // Tells InitMerchant to place the merchant list directly instead of easing it against
            // the menu.
            bViewToShowNoEffect = true;
			TALVENONetController.netCtrlInstance.RegisterRespondMethod(InitMerchant);
			TALVENONetController.netCtrlInstance.Init_Merchant(); 
			// InitMerchant builds the view only when Merchant.me is null.
			if (Merchant.me != null) {
				Merchant.me.DeleteMe();
			}
			Conntecting.ShowView(2036);
			break;
		}
	}

	void OnClickPart3WithIndex(int index){
		
	}
	/// <summary>
	/// The callback is registered before the request is sent so that it is in place when the
	/// response arrives. Unlike the other requests, this one hides the connecting indicator instead
	/// of showing it.
	/// </summary>
	public void FreshStoneShopOnSale() {
		TALVENONetController.netCtrlInstance.RegisterRespondMethod(ResponeGetOnSaleItemInfo);
        TALVENONetController.netCtrlInstance.RequestShopOnSale();
        Conntecting.HiddenView();
	}

	/// <summary>
	/// Ignored unless the menu is the current view. Cases 1, 4 and 5 swap views right away. Cases
	/// 0, 2 and 3 wait for a server response before a view changes.
	/// </summary>
	private void onBtnShopMenu(int index){
		if (mGameState == VIEWSTATES.IN_MENU) {
			switch (index) {
				case 0:
				FreshStoneShopOnSale();
				break;
				case 1:
				EaseEffect(shopUseShoneView.gameObject, menuView.gameObject);
				mGameState = VIEWSTATES.IN_USE_STONE;
				SQYUIController.uiCtrlInstance.showRankButton( false);
				SQYUIController.uiCtrlInstance.freshCurrentTitleWithHidde();
				SQYUIController.uiCtrlInstance.Title_Cur2Sub();
				break;
				case 2:
                TALVENONetController.netCtrlInstance.RegisterRespondMethod(AuctionShop);
				TALVENONetController.netCtrlInstance.AuctionShop();
				Conntecting.ShowView(2036);
				break;
				case 3:
				TALVENONetController.netCtrlInstance.RegisterRespondMethod(InitMerchant);
				TALVENONetController.netCtrlInstance.Init_Merchant();
				if (Merchant.me != null) {
					Merchant.me.DeleteMe();
				}
				Conntecting.ShowView(2036);
				break;      
				case 4:
				EaseEffect(vipInfoView.gameObject, menuView.gameObject);
				mGameState = VIEWSTATES.IN_VIPINFO;
				SQYUIController.uiCtrlInstance.showRankButton( false);
				SQYUIController.uiCtrlInstance.freshCurrentTitleWithHidde();
				SQYUIController.uiCtrlInstance.Title_Cur2Sub();
				break;
				case 5:
				// The VIP list is built only once per showing of the part, and later visits reuse
				// it.
				if (!bCreate) {
					string path = "Pack/QG/";
					objlist = (GameObject)Instantiate(PrefabLoader.getPrefab(path + "part2", LoadType.GAMEOBJECT));
					menuList = objlist.transform.GetChild(0).GetComponent<TALVENOScrollView>();
					menuList.transform.parent.parent = this.gameObject.transform;

					// Slot 0 holds an empty object, slot 1 the VIP shop and slots 2–15 fourteen
					// empty "ptemp2" objects, so the list has 16 entries in all.
					GameObject col = new GameObject();
                    
					menuList.AddScrollItem( col);
					VIPShop.Instance.transform.position = menuList.GetPos( 0);
					menuList.AddScrollItem( VIPShop.Instance.gameObject);
					VIPShop.Instance.transform.position = menuList.GetPos( 1);
					
					for ( int i = 0; i < 14; i++) {
						GameObject fillerRow = new GameObject();
						fillerRow.name = "ptemp2";
						fillerRow.transform.position = menuList.GetPos( 2 + i);
																menuList.AddScrollItem( fillerRow);
					}
					// Called after all 16 items have been added, so the height is computed over
					// the full list.
					menuList.UpdateHeight( true);
					menuList.myOnTapDeletate += OnClickIndex1;
					bCreate = true;
				}

				EaseEffect(menuList.transform.parent.gameObject, menuView.gameObject);
				mGameState = VIEWSTATES.IN_VIPSHOP;
				SQYUIController.uiCtrlInstance.showRankButton( false);
				
				SQYUIController.uiCtrlInstance.freshCurrentTitleWithHidde();
                SQYUIController.uiCtrlInstance.Title_Cur2Sub();
				break;
			}
		}
    }
    void OnClickIndex1(int num) {
    }
    /// <summary>
    /// Each response handler in this class removes itself from the net controller first, so it runs
    /// once per registration.
    /// </summary>
    public void InitVIPShop(object obj)
    {
        TALVENONetController.netCtrlInstance.DeleteRespondEventMethod(InitVIPShop);
        Conntecting.HiddenView();
        SecretItemResponse data = obj as SecretItemResponse;
        ExceptionResponse exData = obj as ExceptionResponse;
        if (data != null)
        {
            if (data.status == Response.ERROR)
            {

            }
        }
    }
    /// <summary>
    /// Acts only on a successful SecretItemResponse. It sets the merchant state and title, then
    /// builds the merchant view if none exists. When the build came from a navigation tab or
    /// ViewToShowNoEffect, the list is snapped in and the menu parked. Otherwise the list eases in
    /// against the menu.
    /// </summary>
    public void InitMerchant(object obj) {
        TALVENONetController.netCtrlInstance.DeleteRespondEventMethod(InitMerchant);
        Conntecting.HiddenView();
        SecretItemResponse data = obj as SecretItemResponse;
        ExceptionResponse exData = obj as ExceptionResponse;
        if (data != null)
        {
            if (data.status == Response.ERROR)
            {
            }
            else
            {
                mGameState = VIEWSTATES.IN_MERCHANT;
                SQYUIController.uiCtrlInstance.showRankButton(false);
                SQYUIController.uiCtrlInstance.freshCurrentTitleWithHidde();
                SQYUIController.uiCtrlInstance.Title_Cur2None();
                if (Merchant.me == null)
                {
                    Merchant.getInstance().SetParent(this.transform.gameObject);
                    Merchant.getInstance().CreateView(data);
                    if (bViewToShowNoEffect) {
                        Merchant.getInstance().GetScrollList().gameObject.transform.parent.transform.localPosition = v3_InLocalPos;
                        if (menuView != null) {
                            menuView.transform.localPosition = v3_OutLocalPos;
                        }
                    }
                    else {

                        EaseEffect(Merchant.getInstance().GetScrollList().gameObject.transform.parent.gameObject, menuView.gameObject);
                    }
                    bViewToShowNoEffect = false;
                }
            }
        }
        else if (exData != null)
        {

        }
    }
    /// <summary>
    /// Acts only on a successful AuctionListResponse that carries data. Earlier auction lists,
    /// found by the "shoplist" name prefix, are destroyed and ShowAuctionShop.me is cleared so
    /// getInstance builds a new one. Because Destroy is deferred, the loop's indices stay valid.
    /// </summary>
    public void AuctionShop(object obj)
    {
        TALVENONetController.netCtrlInstance.DeleteRespondEventMethod(AuctionShop);
        Conntecting.HiddenView();
        AuctionListResponse data = obj as AuctionListResponse;
        ExceptionResponse exData = obj as ExceptionResponse;
        if (data != null)
        {
            if (data.status == Response.ERROR)
            {
            }
            else
            {
                if (data.data != null)
                {
                    for (int i = 0; i < this.gameObject.transform.childCount; i++)
                    {
                        if (this.gameObject.transform.GetChild(i).name.StartsWith("shoplist"))
                        {
                            Destroy(this.gameObject.transform.GetChild(i).gameObject);
                            ShowAuctionShop.me = null;
                        }
                    }
                    mGameState = VIEWSTATES.IN_AUCTION;
                    ShowAuctionShop.getInstance().SetParent(this.gameObject);
                    ShowAuctionShop.getInstance().CreateView(data);
                    if (bViewToShowNoEffect)
                    {
                        ShowAuctionShop.getInstance().GetObj().transform.parent.transform.localPosition = v3_InLocalPos;
                        // On this path menuView is read without a null check, unlike the same step
                        // in InitMerchant.
                        menuView.transform.localPosition = v3_OutLocalPos;
                    }
                    else
                    {

                        EaseEffect(ShowAuctionShop.getInstance().GetObj().transform.parent.gameObject, menuView.gameObject);
                    }
                    bViewToShowNoEffect = false;
                    SQYUIController.uiCtrlInstance.Title_Cur2Sub();
                    SQYUIController.uiCtrlInstance.showRankButton(false);
                    SQYUIController.uiCtrlInstance.freshCurrentTitleWithHidde();
                }
            }
        }
        else if (exData != null)
        {

        }
    }
    /// <summary>
    /// Eases the current auction list out and returns to the menu state, then requests the list
    /// again. The AuctionShop callback will set IN_AUCTION and ease the new list in.
    /// </summary>
    public void OnBackStart()
    {
        mGameState = VIEWSTATES.IN_MENU;
        SQYUIController.uiCtrlInstance.freshCurrentTitleWithHidde();
        SQYUIController.uiCtrlInstance.Title_Cur2Super();
        SQYUIController.uiCtrlInstance.ObjectEase(ShowAuctionShop.getInstance().GetObj().transform.parent.gameObject, transform.position + v3_OutLocalPos);
        TALVENONetController.netCtrlInstance.RegisterRespondMethod(AuctionShop);
        TALVENONetController.netCtrlInstance.AuctionShop();
        Conntecting.ShowView(2036);
    }

	/// <summary>
	/// Each response counts toward the limit. A null or error response schedules ConnectAgain one
	/// second later while connectNum is below 11, so after the first request at most 10 retries
	/// follow. A successful response fills the buy-stone view and creates it first if needed.
	/// </summary>
	private void ResponeGetOnSaleItemInfo(object obj) {
        connectNum++;
        TALVENONetController.netCtrlInstance.DeleteRespondEventMethod(ResponeGetOnSaleItemInfo);
        Conntecting.HiddenView();
        ShopOnSaleResponse data = obj as ShopOnSaleResponse;
        if (data == null)
        {
            if (connectNum < 11)
            {
                // Invoke finds the method by its name as a string, so renaming ConnectAgain would
                // stop the retries without any compile error.
                Invoke("ConnectAgain", 1.0f);
            }
            return;
        }

        if (data.status == Response.ERROR)
        {
            if (connectNum < 11)
            {
                Invoke("ConnectAgain", 1.0f);
            }
        }
        else {
            // When the request came from the part opening, the state is IN_BUY_STONE, so the
            // counter and the snap flag are left as they are.
            if (mGameState != VIEWSTATES.IN_BUY_STONE)
            {
                connectNum = 0;
                if (bViewToShowNoEffect)
                {

                    shopBuyShoneView.transform.localPosition = v3_InLocalPos;
                }
                bViewToShowNoEffect = false;
            }
            shopBuyShoneView.updateUIWithRespone(data);
        }
	}
    void ConnectAgain() {
        FreshStoneShopOnSale();
    }

    /// <summary>
    /// Instant versions of menu buttons 0–3, used only from the menu state. Case 1 swaps views
    /// directly. The other cases set bViewToShowNoEffect so their response handlers place views
    /// without easing.
    /// </summary>
    public void ViewToShowNoEffect(int index) {
        if (mGameState == VIEWSTATES.IN_MENU)
        {

            switch (index)
            {
                case 0:
                    bViewToShowNoEffect = true;
                    FreshStoneShopOnSale();
                    break;
                case 1:
                    menuView.transform.localPosition = v3_OutLocalPos;
                    shopUseShoneView.transform.localPosition = v3_InLocalPos;
                    mGameState = VIEWSTATES.IN_USE_STONE;
                    SQYUIController.uiCtrlInstance.Title_Cur2Sub();
                    SQYUIController.uiCtrlInstance.showRankButton(false);
                    break;
                case 2:
                    bViewToShowNoEffect = true;
                    TALVENONetController.netCtrlInstance.RegisterRespondMethod(AuctionShop);
                    TALVENONetController.netCtrlInstance.AuctionShop();
                    Conntecting.ShowView(2036);
                    break;
                case 3:
                    bViewToShowNoEffect = true;
                    TALVENONetController.netCtrlInstance.RegisterRespondMethod(InitMerchant);
                    TALVENONetController.netCtrlInstance.Init_Merchant();
                    if (Merchant.me != null)
                    {
                        Merchant.me.DeleteMe();
                    }
                    break;

            }
        }
    }

	/// <summary>
	/// Also switches to IN_SHWOPET, so getTitle returns this name and OnBack later returns to
	/// IN_AUCTION.
	/// </summary>
	public void SetPetName(string name){
		PetName = name;
		mGameState = VIEWSTATES.IN_SHWOPET;
	}
	
	/// <summary>
	/// Deactivates every child of this controller and hides the bottom bar and background. It then
	/// shows a display for the auction detail's pet_num and rebuilds the pet info panel at x 14.5,
	/// from where it eases to x 0 after 0.2 seconds. OnBack's IN_SHWOPET branch reactivates the
	/// children.
	/// </summary>
	public void SetState(int index , AuctionDetail AuctionData)
    {
        SQYUIController.uiCtrlInstance.freshCurrentTitleWithHidde();
        SQYUIController.uiCtrlInstance.Title_Cur2Sub();
        SQYUIController.uiCtrlInstance.SetBackgroundActive(false, 0.3f);
		for( int i = 0 ; i < this.gameObject.transform.GetChildCount() ; ++ i)
		{
			this.gameObject.transform.GetChild(i).gameObject.SetActiveRecursively(false);
		}
      ShowOne.soInstance.GenerateEnemy(AuctionData.detail.pet_num);
        SQYUIController.uiCtrlInstance.SetBottomActive(false);
		if (QGPetInformation.me != null)
		{   
			QGPetInformation.me.destory();
		}
        QGPetInformation.CreatePetInfo().updateInfoWithPet(AuctionData);
		QGPetInformation.me.transform.position = new Vector3( 14.5f, 0, -5.2f);
		SQYUIController.uiCtrlInstance.ObjectEaseDelay( QGPetInformation.me.gameObject, new Vector3(0, 0, -5.2f), 0.2f);
    }

	/// <summary>
	/// Steps back one level: VIPSHOW returns to IN_VIPSHOP, SHOW to IN_MERCHANT and IN_SHWOPET to
	/// IN_AUCTION, while the other handled states return to the menu. If the menu view is missing
	/// it is rebuilt first, which forces IN_MENU before the branches are checked.
	/// </summary>
	public override int OnBack(){
		if (menuView == null) {
			menuView = QQShopMenuView.CreateMenuView();
			menuView.gameObject.transform.parent = this.gameObject.transform;
			menuView.transform.localPosition = v3_OutLocalPos;
			mGameState = VIEWSTATES.IN_MENU;
			menuView.myOnShopMenuBtnDelegate += onBtnShopMenu;
		}
		if (mGameState == VIEWSTATES.IN_BUY_STONE) {
			EaseEffect(menuView.gameObject, shopBuyShoneView.gameObject);
			SQYUIController.uiCtrlInstance.Title_Cur2Super();		
			mGameState = VIEWSTATES.IN_MENU;
		}
		else if(mGameState == VIEWSTATES.VIPSHOW) {

            ShowOne.soInstance.DeleteShowOne();
            SQYUIController.uiCtrlInstance.SetBackgroundActive(true, 0.3f);
            SQYUIController.uiCtrlInstance.SetTopInfoActive(true);
            SQYUIController.uiCtrlInstance.SetBottomActive(true);
			SQYUIController.uiCtrlInstance.SetCurTitleActive( true);
			SQYUIController.uiCtrlInstance.freshCurrentTitleWithHidde();
			SQYUIController.uiCtrlInstance.Title_Cur2Sub();
			VIPShop.Instance.SetTouch( false);
			VIPShop.me.DeleteShopPetView();
			VIPShop.me.gameObject.SetActiveRecursively(true);
			mGameState = VIEWSTATES.IN_VIPSHOP;
		}
		else if(mGameState == VIEWSTATES.IN_VIPSHOP) {
			EaseEffect(menuView.gameObject, menuList.transform.parent.gameObject);
			mGameState = VIEWSTATES.IN_MENU;
			SQYUIController.uiCtrlInstance.Title_Cur2Super();
		}
		else if(mGameState == VIEWSTATES.IN_USE_STONE) {
			EaseEffect(menuView.gameObject, shopUseShoneView.gameObject);
			SQYUIController.uiCtrlInstance.Title_Cur2Super();
			mGameState = VIEWSTATES.IN_MENU;
		}
		else if(mGameState == VIEWSTATES.IN_VIPINFO) {
			EaseEffect(menuView.gameObject, vipInfoView.gameObject);
			SQYUIController.uiCtrlInstance.Title_Cur2Super();
			mGameState = VIEWSTATES.IN_MENU;
		}else if (mGameState == VIEWSTATES.IN_MERCHANT) {
			EaseEffect(menuView.gameObject, Merchant.getInstance().GetScrollList().gameObject.transform.parent.gameObject);
			SQYUIController.uiCtrlInstance.Title_Cur2Super();
			mGameState = VIEWSTATES.IN_MENU;
		}else if (mGameState == VIEWSTATES.SHOW) {
            if (QGPetInformation.me != null)
            {
                QGPetInformation.me.destory();
            }
            ShowOne.soInstance.DeleteShowOne();
            SQYUIController.uiCtrlInstance.SetBackgroundActive(true, 0.3f);
			SQYUIController.uiCtrlInstance.freshCurrentTitleWithHidde();
			SQYUIController.uiCtrlInstance.Title_Cur2None();
			// Undoes ChangeState(6) by bringing the navigation bar back. The merchant list is
			// placed with a world position made from this transform plus the in offset.
			navigatinView.transform.localPosition = v3_InLocalPos;
            SQYUIController.uiCtrlInstance.SetBottomActive(true);
            Merchant.getInstance().GetScrollList().transform.parent.position = this.transform.position + v3_InLocalPos;
			mGameState = VIEWSTATES.IN_MERCHANT;
            
		}
		else if (mGameState == VIEWSTATES.IN_AUCTION)
		{
			EaseEffect(menuView.gameObject, ShowAuctionShop.getInstance().GetObj().transform.parent.gameObject);
			SQYUIController.uiCtrlInstance.Title_Cur2Super();
			mGameState = VIEWSTATES.IN_MENU;
		}
		else if(mGameState == VIEWSTATES.IN_SHWOPET){
			SQYUIController.uiCtrlInstance.Title_Cur2Sub();
			SQYUIController.uiCtrlInstance.freshCurrentTitleWithHidde();
			SQYUIController.uiCtrlInstance.SetBottomActive(true);
            SQYUIController.uiCtrlInstance.SetBackgroundActive(true, 0.3f);
			for( int i = 0 ; i < this.gameObject.transform.GetChildCount() ; ++ i)
			{
				this.gameObject.transform.GetChild(i).gameObject.SetActiveRecursively(true);
			}
			ShowOne.soInstance.DeleteShowOne();
			if (QGPetInformation.me != null)
			{   
				QGPetInformation.me.destory();
			}	
			mGameState = VIEWSTATES.IN_AUCTION;
		}
		SQYUIController.uiCtrlInstance.freshCurrentTitleWithHidde();
		bFirstTehui = false;
		return 0;
	}
	
	/// <summary>
	/// The outgoing view starts moving at once, and the incoming one follows after 0.2 seconds.
	/// Both targets are world positions made by adding the offsets to this controller's position.
	/// The order of the arguments is incoming first, outgoing second.
	/// </summary>
	void EaseEffect(GameObject inObj, GameObject outObj) {
        SQYUIController.uiCtrlInstance.ObjectEase(outObj, transform.position + v3_OutLocalPos);
		SQYUIController.uiCtrlInstance.ObjectEaseDelay( inObj, transform.position + v3_InLocalPos, 0.2f);
	}
}
