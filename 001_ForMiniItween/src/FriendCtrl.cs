/*
 * Runs the friend panel, a side menu whose taps slide the panel to the `left` anchor and swap
 * which sub-view (friend list, add-friend search, mail lists) sits at An_Sv or An_Search, with the
 * others parked at An_Hide. createFriendPanel instantiates the prefab and calls init, which makes
 * this object the scroll delegate, builds the menu and registers http_OnReceive for REMOVE_FRIEND
 * events; destory must later unregister that handler. Responses are wrapped in tasks and queued
 * under a lock, and Update runs at most one per frame; the tasks refill fdList, sort it and reload
 * scrView. The `status` field records the open sub-view, and onBack, getTitle and showView branch
 * on it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Friend ctrl.
/// 描转友情页满的那个controller
/// </summary>
public class FriendCtrl : MonoBehaviour,TALVENOScrollDelegate
{
    /// <summary>
    /// The BTN_ constants double as values of `status`; the public ones are also the indices
    /// accepted by OnButtonClick from outside.
    /// </summary>
    private const int BTN_FRIEND_ADD = 0;
    private const int BTN_FRIEND_LIST = 1;
    private const int BTN_FD_MAIL = 2;
    private const int BTN_SYS_MAIL = 3;
    public const int BTN_SELECT_FRIEND = 4;
    public const int BTN_GET_ONE_FRIEND = 5;
    public const int STATU_FB_LIST = 6;

    /// <summary>
    /// Root value of `status`, meaning no sub-view is open; onBack and OnReset return to it.
    /// </summary>
    private const int FRIEND_VIEW = -1;

    /// <summary>
    /// Positions of the entries created by createFriendMenu; they index lstMenuCells and are the
    /// indices passed to onBtnMenuWithIndex.
    /// </summary>
    private const int 	MENU_INDEX_FD_LIST 	 = 0;
	private const int 	MENU_INDEX_FD_ADD 	 = 1;
	private const int 	MENU_INDEX_FD_MAIL 	 = 2;
	private const int 	MENU_INDEX_SYS_MAIL 	 = 3;
	private const int 	MENU_INDEX_FB_LIST 	 = 4;
	private const int 	MENU_INDEX_OTHER_MAIL 	 = 5;
	/// <summary>
	/// Shares the value 4 with MENU_INDEX_FB_LIST; createFriendMenu stores the cell at this
	/// position in mGooglePlusCell.
	/// </summary>
	private const int 	MENU_INDEX_GOOGLE_PLUS_LOGIN 	 = 4;

    /// <summary>
    /// Sort keys that are also string ids: getRankTitle passes mSortIndex straight to
    /// StringsController.GetString, and the value is saved as prefs.fdSortIndex.
    /// </summary>
    private const int Sort_Attack   = 1004;
    private const int Sort_Hp       = 1007;
    private const int Sort_Recover  = 1006;
    private const int Sort_Speed    = 96;
    private const int Sort_Favority = 1009;
    private const int Sort_Property = 1005;

    /// <summary>
    /// The pb_ search.添加好友的train
    /// </summary>
    private GameObject Pb_Search;
    /// <summary>
    /// The pb_ friend item.好友列表中的 item
    /// </summary>
    private GameObject Pb_FriendItem;

    /// <summary>
    /// Menu scroll view; createFriendMenu fills it with one cell per entry of szMenuTitleIds.
    /// </summary>
    [SerializeField]
    private TALVENOScrollView cs_menuList;
    /// <summary>
    /// The an_ search.出现的地方
    /// </summary>
    [SerializeField]
    private Transform An_Search;
    /// <summary>
    /// The an_ sv.在屏幕上显示的地方
    /// </summary>
    [SerializeField]
    private Transform An_Sv;
    /// <summary>
    /// The an_ hide. 在十五度侧面的隐藏的地方
    /// </summary>
    [SerializeField]
    private Transform An_Hide;
    /// <summary>
    /// The center.中心区域
    /// </summary>
    [SerializeField]
    private GameObject center;
    /// <summary>
    /// The left.在屏幕右半边左边界的位置
    /// </summary>
    [SerializeField]
    private GameObject left;

    /// <summary>
    /// Friend and mail list view; this object is its delegate while the friend list shows, and
    /// MailView.self.create drives it for mail.
    /// </summary>
    [SerializeField]
    private TALVENOScrollView scrView;

    /// <summary>
    /// The go_ delete.
    /// 右边的工具条
    /// </summary>
    [SerializeField]
    private GameObject Go_Delete;
    /// <summary>
    /// Label on the Go_Delete bar, set once in initUI from the string table.
    /// </summary>
    [SerializeField]
    private MDSQYText Delete;
    [SerializeField]
    private MDSQYText MailTotal;
    [SerializeField]
    private MDSQYText SendMessage;


    /// <summary>
    /// The FDS.好友数据
    /// </summary>
    private List<FriendList> fdList;
	
	/// <summary>
	/// The go_ search.
	/// </summary>
	private GameObject Go_Search;

	/// <summary>
	/// Created lazily by creatFacebookView and kept afterwards; animComplete parks it at An_Hide.
	/// </summary>
	private TALVENOFacebookListView facebookFriendView;
	
	/// <summary>
	/// The 0 is want to see add friend view
	/// 1 is look friend list
	/// -1 is the view is default
	/// </summary>
	public int status = FRIEND_VIEW;
	/// <summary>
	/// Read from the static instance when the component is constructed, so that instance must exist
	/// before the panel prefab is instantiated.
	/// </summary>
	private SQYUIController uiCtrl = SQYUIController.uiCtrlInstance;
	/// <summary>
	/// Kept so destory can unregister the same delegate instance that init registered.
	/// </summary>
	private NotifyHttpResponseDelegate httpResponseDelegate;

    /// <summary>
    /// Detail popup opened by a tap on a list cell; handleResponse closes it after a successful
    /// removal and destory hides it.
    /// </summary>
    private FriendDetailView selectedFd;

    /// <summary>
    /// Sort currently applied; mNextSortIndex holds the one the next OnButtonSort call will apply.
    /// </summary>
    private int mSortIndex = Sort_Attack;
    private int mNextSortIndex;
    [HideInInspector]
    public bool  mClicked = true;

	/// <summary>
	/// String ids of the menu titles, one per menu position; createFriendMenu replaces the array,
	/// changing only the entry at position 4 according to Google+ login state.
	/// </summary>
	int[] szMenuTitleIds = {37,38,64,65,2227,1383};
	private TALVENOFriendMenuViewCell mGooglePlusCell;
	private List<TALVENOFriendMenuViewCell> lstMenuCells;

	/// <summary>
	/// Static handle to the live panel, assigned in Start.
	/// </summary>
	static public FriendCtrl self;
    /// <summary>
    /// Work handed in by http_OnReceive and run one item per frame by Update; both sides take
    /// _queueLock.
    /// </summary>
    Queue<Task> TaskQueue = new Queue<Task>();
    private object _queueLock = new object();

    private void Start()
    {
        FriendCtrl.self = this;
        // A saved sort index above zero is restored; otherwise attack sort is the default.
        if (onApplicationLaunched.playerController.prefs.fdSortIndex > 0)
        {
            mSortIndex = onApplicationLaunched.playerController.prefs.fdSortIndex;
        }
        else
        {
            mSortIndex = Sort_Attack;
        }

        // Making next equal to current means the first OnButtonSort call re-applies the saved sort
        // instead of moving past it.
        mNextSortIndex = this.mSortIndex;
        initUI();

        // Reports a social-tab tap to the Google+ account manager and then sends an Adjust
        // tracking event each time the panel starts.
        GooglePlusAccountManager.doSendPangeaEvent(GooglePlusAccountManager.PANGEA_EVENTS.DT_TAP_SOCIAL, null, null);

        com.adjust.sdk.AdjustEvent adjustEvent = new com.adjust.sdk.AdjustEvent("YOUR_ADJUST_EVENT_TOKEN");
        com.adjust.sdk.Adjust.trackEvent(adjustEvent);
    }

    private void initUI()
    {
        // Both prefabs are only loaded here; Create and createAddView instantiate copies of them.
        Pb_Search = PrefabLoader.getPrefab("Pack/quavedex/FriendView/Panel_AddFriend", LoadType.GAMEOBJECT) as GameObject;

        Pb_FriendItem = PrefabLoader.getPrefab("Pack/quavedex/FriendView/FriendItem", LoadType.GAMEOBJECT) as GameObject;

        Delete.text = StringsController.GetString(2143);
        MailTotal.text = StringsController.GetString(2144);
        SendMessage.text = StringsController.GetString(2145);
    }


    // ScrollView 的实现.

    public TALVENOScrollViewCell TALVENOScrollCellWithIndex(TALVENOScrollView sView, int index)
    {
        // Cells are pooled under identifier 2; a pooled cell gets the row's data, while a new one
        // is filled by Create. index must be below fdList.Count.
        var cell = sView.getCacheCellsWithIdentifier(2);

        if (cell == null)
        {
            cell = this.Create(index);
            cell.identifier = 2;
        }
        else
        {
            var item = cell as FriendItemCtrl;
            
            if (item != null)
            {
                item.FreshUIWith(fdList[index]);
            }
        }

        return cell;
    }

    /// <summary>
    /// Row count for the scroll view; zero while fdList is still null, so the view stays empty
    /// before the first list arrives.
    /// </summary>
    public int NumberOfScrollCells()
    {
        int num = 0;
        if(fdList != null)
            num = fdList.Count;

        return num;
    }

    public void selectScrollViewCellAndIndex(TALVENOScrollViewCell aCell, int index)
    {
        // Touch stays disabled until the 0.25 s scale-up finishes and FriendDetailShowEnd enables
        // it again.
        SQYUIController.CanTouch = false;
            
        FriendDetailView o = FriendDetailView.CreateOperatView(aCell as FriendItemCtrl);
        this.selectedFd = o;
            
        // Puts the popup at the world origin, then 15.6 units toward the camera on z so it draws
        // above the list.
        o.gameObject.transform.position = Vector3.zero;
        o.gameObject.transform.position += new Vector3(0, 0, -15.6f);

        FriendList fd = fdList[index];
        Pet pet = onApplicationLaunched.petController.convertToPet(fd);
        o.updateUIWithPet(pet);
        o.updateUIWithFd(fd);
        // The popup's hide and show callbacks deactivate and reactivate this whole panel while the
        // popup is open.
        o.mHideItem += new FriendDetailView.OnBtnHideFriendItemView(hideView);
        o.mShowItem += new FriendDetailView.OnBtnHideFriendItemView(showView);

            
        // Starts at zero scale so the tween grows it to full size.
        o.transform.localScale = Vector3.zero;

        var myTween = MiniItween.ScaleTo(o.gameObject, new Vector3(1, 1, 1), 0.25f);
        myTween.myDelegateFunc += FriendDetailShowEnd;
    }

    void FriendDetailShowEnd()
    {
        SQYUIController.CanTouch = true;

    }


    public void holdScrollViewCellAndIndex(TALVENOScrollViewCell aCell, int index)
    {
        Debug.Log("hold cell = " + aCell.index + ":" + index);
    }

    public void updataShowScrollViewCell(TALVENOScrollViewCell aCell, int index)
    {
        var item = aCell as FriendItemCtrl;
        if (item != null)
        {
            item.FreshUIWith(fdList[index]);
        }
    }

    /// <summary>
    /// Builds a new row from the Pb_FriendItem prefab and fills it with fdList[index]; initUI must
    /// have loaded the prefab first.
    /// </summary>
    private FriendItemCtrl Create(int index)
    {
        var go = Instantiate(Pb_FriendItem) as GameObject;
        
        var item = go.GetComponent<FriendItemCtrl>();
        item.createItemUI(fdList[index]);
        
        return item;
    }

    /// <summary>
    /// Raises the button sort event.
    /// </summary>
    public void OnButtonSort()
    {
        // With no list loaded the sort is skipped, but the preference save and the view reload
        // still run.
        if (fdList != null)
        {
            // Applies the queued sort and queues the next one, cycling attack, hp, recover, speed,
            // favourite, property, then attack again. Example: saved index 1006 sorts by recover
            // and queues 96 (speed).
            mSortIndex = mNextSortIndex;

            switch (mSortIndex)
            {
                case Sort_Attack:
                    fdList.Sort(SortByAttack);
                    mNextSortIndex = Sort_Hp;
                    break;

                case Sort_Hp:
                    fdList.Sort(SortByHp);
                    mNextSortIndex = Sort_Recover;
                    break;

                case Sort_Recover:
                    fdList.Sort(SortByRecover);
                    mNextSortIndex = Sort_Speed;
                    break;

                case Sort_Speed:
                    fdList.Sort(SortBySpeed);
                    mNextSortIndex = Sort_Favority;
                    break;

                case Sort_Favority:
                    fdList.Sort(SortByFavourite);
                    mNextSortIndex = Sort_Property;
                    break;

                case Sort_Property:
                    fdList.Sort(SortByProperty);
                    mNextSortIndex = Sort_Attack;
                    break;

                default:
                    break;
            }
        }

        // Saves the sort that was just applied, so the next launch starts from it.
        onApplicationLaunched.playerController.prefs.fdSortIndex = mSortIndex;

        SQYUIController.uiCtrlInstance.freshCurrentSubTitleRank();

        // Delegate is set again before reloading, because mail views may have driven scrView in
        // between.
        this.scrView.csDelegate = this;

        this.scrView.AllReset();
        this.scrView.reloadData();
        this.scrView.UpdateHeight(true);

    }

    public string getRankTitle()
    {
        string rank = StringsController.GetString(mSortIndex);
        return rank;
    }

    /// <summary>
    /// Orders captains by attack descending, adding three per point of add[1] when add has exactly
    /// four entries. Example: 500 with add[1]=10 gives 530; against 520 it returns 520-530=-10, so
    /// the 530 captain sorts first. If either friend has no captain it returns 0.
    /// </summary>
    private int SortByAttack(FriendList fd1, FriendList fd2)
    {
        SimplePetList pet1 = fd1.getFdCaptain();
        SimplePetList pet2 = fd2.getFdCaptain();

        if (pet1 != null && pet2 != null)
        {
            int num1 = pet1.attack;

            if (pet1.@add != null && pet1.@add.Length == 4)
            {
                num1 = num1 + (pet1.@add[1] * 3);
            }

            int num2 = pet2.attack;

            if (pet2.@add != null && pet2.@add.Length == 4)
            {
                num2 = num2 + (pet2.@add[1] * 3);
            }

            return num2 - num1;
        }

        return 0;
    }

    /// <summary>
    /// Same scheme as attack using hp plus 20 per point of add[0], highest first.
    /// </summary>
    private int SortByHp(FriendList fd1, FriendList fd2)
    {
        SimplePetList pet1 = fd1.getFdCaptain();
        SimplePetList pet2 = fd2.getFdCaptain();

        if (pet1 != null && pet2 != null)
        {
            int num1 = pet1.hp;

            if (pet1.@add != null && pet1.@add.Length == 4)
            {
                num1 = num1 + (pet1.@add[0] * 20);
            }

            int num2 = pet2.hp;

            if (pet2.@add != null && pet2.@add.Length == 4)
            {
                num2 = num2 + (pet2.@add[0] * 20);
            }

            return num2 - num1;
        }

        return 0;
    }

    /// <summary>
    /// Speed plus two per point of add[3], highest first.
    /// </summary>
    private int SortBySpeed(FriendList fd1, FriendList fd2)
    {
        SimplePetList pet1 = fd1.getFdCaptain();
        SimplePetList pet2 = fd2.getFdCaptain();

        if (pet1 != null && pet2 != null)
        {
            int num1 = pet1.speed;

            if (pet1.@add != null && pet1.@add.Length == 4)
            {
                num1 = num1 + (pet1.@add[3] * 2);
            }

            int num2 = pet2.speed;

            if (pet2.@add != null && pet2.@add.Length == 4)
            {
                num2 = num2 + (pet2.@add[3] * 2);
            }

            return num2 - num1;
        }

        return 0;
    }

    /// <summary>
    /// Recover plus three per point of add[2], highest first.
    /// </summary>
    private int SortByRecover(FriendList fd1, FriendList fd2)
    {
        SimplePetList pet1 = fd1.getFdCaptain();
        SimplePetList pet2 = fd2.getFdCaptain();

        if (pet1 != null && pet2 != null)
        {
            int num1 = pet1.recover;

            if (pet1.@add != null && pet1.@add.Length == 4)
            {
                num1 = num1 + (pet1.@add[2] * 3);
            }

            int num2 = pet2.recover;

            if (pet2.@add != null && pet2.@add.Length == 4)
            {
                num2 = num2 + (pet2.@add[2] * 3);
            }

            return num2 - num1;
        }

        return 0;
    }

    /// <summary>
    /// Orders by the attribute found in each captain's pet data, lowest attribute first; the pet
    /// data comes from petController by the captain's num.
    /// </summary>
    private int SortByProperty(FriendList fd1, FriendList fd2)
    {
        SimplePetList pet1 = fd1.getFdCaptain();
        SimplePetList pet2 = fd2.getFdCaptain();

        if (pet1 != null && pet2 != null)
        {
            PetData data1 = onApplicationLaunched.petController.getPetDataFromNum(pet1.num);
            PetData data2 = onApplicationLaunched.petController.getPetDataFromNum(pet2.num);
            int property1 = data1.attribute;
            int property2 = data2.attribute;

            return property1 - property2;
        }

        return 0;
    }

    /// <summary>
    /// Preferred friends first: the flags map to 1 or -1, so the result is -2, 0 or 2.
    /// </summary>
    private int SortByFavourite(FriendList fd1, FriendList fd2)
    {
        int favor1 = fd1.isPreference ? 1 : -1;
        int favor2 = fd2.isPreference ? 1 : -1;

        return favor2 - favor1;
    }

	/// <summary>
	/// Only BTN_SELECT_FRIEND is handled; any other index does nothing.
	/// </summary>
	public void OnButtonClick(int index)
	{
        switch (index)
		{
            case FriendCtrl.BTN_SELECT_FRIEND:
				
				this.status = FriendCtrl.BTN_SELECT_FRIEND;
				
				this.createSelectFriend(); 
				break;
			default:
				break;
		}
	}

    private void createSelectFriend()
    {
        GetFriendList gfview = GetFriendList.createInstance();
        if (gfview != null)
        {
            // The picker starts off to the right at x 14.5 and slides to the center anchor while
            // this panel slides to the left anchor, both over 0.3 s.
            gfview.gameObject.transform.position = new Vector3(14.5f, 0, -2);
            var pos = center.transform.position;
            MiniItween.MoveTo(gfview.gameObject, pos, 0.3f);

            MiniItween.MoveTo(this.gameObject, new Vector3(left.transform.position.x, left.transform.position.y, 0), 0.3f);


            this.uiCtrl.Title_Cur2Sub();
            this.uiCtrl.showRankButton(false);
            this.uiCtrl.freshCurrentSubTitleRank();
            this.uiCtrl.freshCurrentTitleWithHidde();
        }
    }

    /// <summary>
    /// type reaches DeleteInfo.updateUI; createMailItem passes 0 for friend mail and 1 for system
    /// mail.
    /// </summary>
    private void showDeleteButton(bool rqShow, int type)
    {
        if (rqShow)
        {
            Go_Delete.SetActiveRecursively(true);
            DeleteInfo.self.updateUI(type);
        }
        else
        {
            Go_Delete.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// Shows the mail list in scrView, hides the add-friend panel if one exists, and shows the
    /// delete bar for the given mail type; MailView fills the view.
    /// </summary>
    private void createMailItem(int type)
    {
        this.scrView.AllReset();
        this.scrView.transform.position = this.An_Sv.transform.position;
        if (Go_Search != null)
        {
            Go_Search.transform.position = this.An_Hide.transform.position;
        }
        this.showDeleteButton(true, type);

        MailView.self.create(scrView, type);

        MiniItween.MoveTo(this.gameObject, new Vector3(left.transform.position.x, left.transform.position.y, 0), 0.3f);

        this.uiCtrl.Title_Cur2Sub();
        this.uiCtrl.showRankButton(false);
        this.uiCtrl.freshCurrentTitleWithHidde();
    }

    /// <summary>
    /// Clears the list, then asks the friend controller for a fresh list and shows a connecting
    /// view; each queued task in http_OnReceive hides that view when a response is handled.
    /// </summary>
    private void createTabView()
    {
        this.scrView.AllReset();
        this.scrView.transform.position = this.An_Sv.transform.position;
        if (Go_Search != null)
        {
            Go_Search.transform.position = this.An_Hide.transform.position;
        }
        this.showDeleteButton(false, -1);

        onApplicationLaunched.playerController.friendCtrl.sendFriendRequst();
        Conntecting.ShowView(2036);

        MiniItween.MoveTo(this.gameObject, new Vector3(left.transform.position.x, left.transform.position.y, 0), 0.3f);

        this.uiCtrl.Title_Cur2Sub();
        this.uiCtrl.showRankButton(true);
        this.uiCtrl.freshCurrentSubTitleRank();
        this.uiCtrl.freshCurrentTitleWithHidde();
    }

    private void createAddView()
    {
        // The add-friend panel is instantiated once and reused; later visits only move and
        // re-initialise it.
        if (Go_Search == null)
        {
            Go_Search = Instantiate(this.Pb_Search) as GameObject;
        }

		this.Go_Search.transform.parent = this.An_Search;
		this.Go_Search.transform.position = this.An_Search.position;

        this.showDeleteButton(false, -1);
		
        // Init runs on every visit, so the search panel is rebuilt each time it is shown.
        Panel_AddFriend search = this.Go_Search.GetComponent<Panel_AddFriend>();
        search.Init();

        this.scrView.transform.position = An_Hide.transform.position;
        this.Go_Search.transform.position = this.An_Search.transform.position;

        MiniItween.MoveTo(this.gameObject, new Vector3(left.transform.position.x, left.transform.position.y, 0), 0.3f);

        this.uiCtrl.Title_Cur2Sub();
        this.uiCtrl.showRankButton(false);
        this.uiCtrl.freshCurrentSubTitleRank();
        this.uiCtrl.freshCurrentTitleWithHidde();
    }

	/// <summary>
	/// Creates the Facebook list view on first use, parks the other views at An_Hide and attaches
	/// the Facebook view under An_Search.
	/// </summary>
	private void creatFacebookView()
	{
		if(this.facebookFriendView == null)
		{
			this.facebookFriendView = TALVENOFacebookListView.CreateFacebookListView();
		}
		
		if(this.Go_Search != null)
		{
			this.Go_Search.transform.position = An_Hide.transform.position;
		}
		this.scrView.transform.position = this.An_Hide.position;

		this.showDeleteButton(false, -1);
		
		this.facebookFriendView.transform.parent = this.An_Search;
		this.facebookFriendView.transform.position = this.An_Search.position;

		MiniItween.MoveTo(this.gameObject, new Vector3(left.transform.position.x, left.transform.position.y, 0), 0.3f);

		this.uiCtrl.Title_Cur2Sub();
		this.uiCtrl.showRankButton(false);
		this.uiCtrl.freshCurrentSubTitleRank();
		this.uiCtrl.freshCurrentTitleWithHidde();
	}
	
	/// <summary>
	/// 初始化好友列表
	/// </summary>
	void init () 
	{
		// Must run before any scroll callback, because the delegate methods read fdList.
		this.scrView.csDelegate = this;

		createFriendMenu();
		
		// The delegate is stored in a field so destory can pass the same instance to
		// unRegisterEvent.
		httpResponseDelegate = new NotifyHttpResponseDelegate(http_OnReceive);
		onApplicationLaunched.eventCenter.registerEvent(
			DelegateType.HTTP_DELEGATE, 
			EventReceiver.REMOVE_FRIEND, 
			httpResponseDelegate);
        
	}
	
	void createFriendMenu()
	{
		// Clear drops any cells held from an earlier build.
		if(null == lstMenuCells){
			lstMenuCells = new List<TALVENOFriendMenuViewCell>();
		}
		
		lstMenuCells.Clear();
		// Adds this handler to the menu's tap event each time the menu is built.
		cs_menuList.myOnTapDeletate += onBtnMenuWithIndex;

		GooglePlusAccountManager accountManager = GooglePlusAccountManager.getInstance();
		// With a Google+ profile present, position 4 uses id 2228; otherwise it uses 2227. The
		// other entries are the same either way.
		if (accountManager != null && accountManager.profile != null)
		{
			this.szMenuTitleIds = new int[]{37,38,64,65,2228,1383};
		}
		else
		{
			this.szMenuTitleIds = new int[]{37,38,64,65,2227,1383};
		}

		for(int i = 0; i < this.szMenuTitleIds.Length; i++)
		{
			TALVENOFriendMenuViewCell cs_menu = TALVENOFriendMenuViewCell.CreateFdMenuViewCell();
			cs_menu.freshMenuViewCell(i, TALVENO.YEString(szMenuTitleIds[i]));
			this.cs_menuList.AddScrollItem(cs_menu.gameObject);
			// Each cell is placed at the slot position the menu scroll view gives for its index.
			cs_menu.transform.position = cs_menuList.GetPos(i);
			lstMenuCells.Add(cs_menu);
		
			if (i == FriendCtrl.MENU_INDEX_GOOGLE_PLUS_LOGIN)
			{
				this.mGooglePlusCell = cs_menu;
			}
		}

		// When the account manager exists but no one is signed in, the Google+ entry's badge is
		// set to zero.
		if (accountManager != null && accountManager.profile == null)
		{
			this.lstMenuCells[FriendCtrl.MENU_INDEX_GOOGLE_PLUS_LOGIN].freshMenuNum(0);
		}
		this.cs_menuList.UpdateHeight(false);
	}

	/// <summary>
	/// Sets `status` before opening a view, because title and rank refreshes inside the create
	/// methods read it.
	/// </summary>
	void onBtnMenuWithIndex(int index)
	{
		switch(index)
		{
		case MENU_INDEX_FD_ADD:
		{
			this.status = BTN_FRIEND_ADD;
			this.createAddView();	
			break;
		}
		case MENU_INDEX_FD_LIST:
		{
			this.status = BTN_FRIEND_LIST;
			this.createTabView();
			break;
		}
		case MENU_INDEX_FD_MAIL:
		{
			this.status = BTN_FD_MAIL;
			this.createMailItem(0);
			break;
		}
		case MENU_INDEX_SYS_MAIL:
		{
			this.status = BTN_SYS_MAIL;
			this.createMailItem(1);
			break;
		}
		case MENU_INDEX_GOOGLE_PLUS_LOGIN:
		{
			Debug.Log("WOW: ==========================  MENU_INDEX_GOOGLE_PLUS_LOGIN ");
			// Flag set before handing control to the Android activity; a signed-in user is logged
			// out, otherwise sign-in starts with the purchaser's public key.
			onApplicationLaunched.isLoginingFromFriendList = true;
			GooglePlusAccountManager accountManager = GooglePlusAccountManager.getInstance();
			if (accountManager != null && accountManager.profile != null)
			{
				AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject alerPlugin = jc.GetStatic<AndroidJavaObject>("currentActivity");		
				alerPlugin.Call("onLogoutGooglePlus");
			}
			else
			{
				AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject alerPlugin = jc.GetStatic<AndroidJavaObject>("currentActivity");		
				alerPlugin.Call("onStartGooglePlus", GooglePlayPurchaser.base64EncodedPublicKey);
			}
			break;
		}
		case MENU_INDEX_OTHER_MAIL:
		{
			// Asks the current Android activity to start its share flow; `status` is not changed.
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject alerPlugin = jc.GetStatic<AndroidJavaObject>("currentActivity");		
			alerPlugin.Call("onShareGameWithFriend");
		}
			break;
		}
	}
	
	/// <summary>
	/// Unregisters first so no further REMOVE_FRIEND response is queued for this panel; Unity's
	/// Destroy is deferred to the end of the frame, so the cleanup below still runs on this object.
	/// </summary>
	public void destory()
	{
		onApplicationLaunched.eventCenter.unRegisterEvent(
			DelegateType.HTTP_DELEGATE, 
			EventReceiver.REMOVE_FRIEND, 
			httpResponseDelegate);
		
		Destroy(this.gameObject);
		
		if(FriendTeamView._fdteam != null)
		{
			FriendTeamView._fdteam.destory();
		}
		
		if(this.selectedFd != null)
		{
			Debug.LogWarning("********************** selected ***********************");
			this.selectedFd.OnDidHiden();
			this.selectedFd = null;
		}
	}

	/// <summary>
	/// No effect until createFriendMenu has stored the Google+ cell; txtIndex is a string id looked
	/// up through TALVENO.YEString.
	/// </summary>
	public void updateGooglePlusText(int txtIndex)
	{
		if(null != this.mGooglePlusCell)
		{
		Debug.Log("WOW: ***************  updateGooglePlusText ************ text:  " + TALVENO.YEString(txtIndex));
		this.mGooglePlusCell.freshMenuViewCell(FriendCtrl.MENU_INDEX_GOOGLE_PLUS_LOGIN, TALVENO.YEString(txtIndex));
		}
	}
	
	/// <summary>
	/// Factory entry point: init must run here, because Start alone does not build the menu or
	/// register the response handler.
	/// </summary>
	static public FriendCtrl createFriendPanel()
	{
        var go = Instantiate(PrefabLoader.getPrefab("Pack/quavedex/FriendView/Panel_Friends", LoadType.GAMEOBJECT)) as GameObject;
		if(go != null)
		{
			var fdView = go.GetComponent<FriendCtrl>();
			fdView.init();
			return fdView;
		}
		
		return null;
	}

    public void onBack()
    {
        // Slide target is the center anchor's x and y with z forced to 0.
        Vector3 pos = this.center.transform.position;
        var target = new Vector3(pos.x, center.transform.position.y, 0);

        switch (this.status)
        {
            // Any main sub-view returns to the root; once the slide ends, animComplete parks the
            // list views at An_Hide.
            case BTN_FRIEND_ADD:
            case BTN_FRIEND_LIST:
            case BTN_FD_MAIL:
            case BTN_SYS_MAIL:
            case STATU_FB_LIST:
                this.status = FRIEND_VIEW;
                var myTween = MiniItween.MoveTo(this.gameObject, target, 0.3f);
                myTween.myDelegateFunc += this.animComplete;
                
                DeleteInfo.self.OnBtnDeleteReset();

                this.uiCtrl.Title_Cur2Super();
                this.uiCtrl.showRankButton(false);
                this.uiCtrl.freshCurrentSubTitleRank();
                this.uiCtrl.freshCurrentTitleWithHidde();
                
                break;
            case BTN_SELECT_FRIEND:

                // Leaving the friend picker sets status to the literal 2, the value of
                // BTN_FD_MAIL, and tells the picker to close.
                this.status = 2;

                if (GetFriendList.self != null)
                {
                    GetFriendList.self.OnBtnOther();
                }

                MiniItween.MoveTo(this.gameObject, target, 0.3f);

                this.uiCtrl.Title_Cur2Sub();
                this.uiCtrl.showRankButton(false);
                this.uiCtrl.freshCurrentSubTitleRank();
                this.uiCtrl.freshCurrentTitleWithHidde();
                
                break;

            // Leaving a single friend's detail goes back to the friend list and shows the rank
            // button again.
            case BTN_GET_ONE_FRIEND:
                this.status = BTN_FRIEND_LIST;
                MiniItween.MoveTo(this.gameObject, target, 0.3f);

                DeleteInfo.self.OnBtnDeleteReset();

                this.uiCtrl.showRankButton(true);
                this.uiCtrl.freshCurrentSubTitleRank();

                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Does nothing at the root; otherwise it moves the panel to the world origin, not to the
    /// center anchor, and closes any open friend picker.
    /// </summary>
    public void OnReset()
    {
        if (this.status != FRIEND_VIEW)
        {
            this.status = FRIEND_VIEW;

            MiniItween.MoveTo(this.gameObject, new Vector3(0, 0, 0), 0.3f);

            this.scrView.transform.position = this.An_Search.position;

            this.uiCtrl.Title_Cur2Super();
            this.uiCtrl.showRankButton(false);
            this.uiCtrl.freshCurrentSubTitleRank();
            this.uiCtrl.freshCurrentTitleWithHidde();

            if (GetFriendList.self != null)
            {
                GetFriendList.self.OnBtnOther();
            }
        }
    }
	
	

    /// <summary>
    /// Returns null for a status not listed here, such as BTN_GET_ONE_FRIEND (5).
    /// </summary>
    public string getTitle()
    {
        string title = null;

        if (this.status == FRIEND_VIEW)
        {
            title = StringsController.GetString(36);
        }
        else if (this.status == BTN_FRIEND_LIST)
        {
            title = StringsController.GetString(37);
        }
        else if (this.status == BTN_FRIEND_ADD)
        {
            title = StringsController.GetString(38);
        }
        else if (this.status == BTN_FD_MAIL)
        {
            title = StringsController.GetString(64);
        }
        else if (this.status == BTN_SYS_MAIL)
        {
            title = StringsController.GetString(65);
        }
        else if (this.status == BTN_SELECT_FRIEND) 
        {
            // 选择好友
            title = StringsController.GetString(82);
        }
        else if (this.status == STATU_FB_LIST)
        {
            title = StringsController.GetString(1259);
        }

        return title;
    }

    /// <summary>
    /// Called when the back slide ends, so the views are hidden only after the panel has moved
    /// away.
    /// </summary>
    private void animComplete()
    {
        if (this.scrView != null)
        {
            this.scrView.transform.position = An_Hide.transform.position;
        }
        
        if (this.facebookFriendView != null)
        {
            this.facebookFriendView.transform.position = An_Hide.transform.position;
        }
    }
	
	/// <summary>
	/// Uses the unread counts already cached on the mail controller; setMailCount recomputes them.
	/// Both need lstMenuCells, so init must have run.
	/// </summary>
	public void setMailCountSimple()
	{
        int unreadCountFd = onApplicationLaunched.mailController.unReadFd;
        this.lstMenuCells[FriendCtrl.MENU_INDEX_FD_MAIL].freshMenuNum(unreadCountFd);
        unreadCountFd = onApplicationLaunched.mailController.unReadSys;
        this.lstMenuCells[FriendCtrl.MENU_INDEX_SYS_MAIL].freshMenuNum(unreadCountFd);
	}

    public void setMailCount()
    {
        // Counts type 0 (friend) and type 1 (system) unread mail, stores each count on the mail
        // controller and shows it on its menu badge.
        int unreadCountFd = onApplicationLaunched.mailController.getUnreadMailCount(0);
        onApplicationLaunched.mailController.unReadFd = unreadCountFd;
        this.lstMenuCells[FriendCtrl.MENU_INDEX_FD_MAIL].freshMenuNum(unreadCountFd);
        unreadCountFd = onApplicationLaunched.mailController.getUnreadMailCount(1);
        onApplicationLaunched.mailController.unReadSys = unreadCountFd;
        this.lstMenuCells[FriendCtrl.MENU_INDEX_SYS_MAIL].freshMenuNum(unreadCountFd);
    }
	public void setFriendListInfo()
	{
		int userLookCount = onApplicationLaunched.playerController.ur_friendnum;
		this.lstMenuCells[FriendCtrl.MENU_INDEX_FD_LIST].freshMenuNum(userLookCount);
	}
	
	/// <summary>
	/// A negative count is shown on the badge but not stored in fdApplyCount.
	/// </summary>
	public void setFriendApplyListInfo(int count)
	{
        if (count >= 0)
        {
            onApplicationLaunched.playerController.fdApplyCount = count;
        }
        
        this.lstMenuCells[FriendCtrl.MENU_INDEX_FD_ADD].freshMenuNum(count);
	}

    /// <summary>
    /// Called by the detail popup; the status change lets showView know the friend list should come
    /// back with its rank button.
    /// </summary>
    private void hideView()
    {
        this.mClicked = false;
        HideView();
        status = BTN_GET_ONE_FRIEND;
    }
    
    private void showView()
    {
        this.mClicked = true;
        ShowView();
        if (this.scrView != null)
        {
            scrView.UpdataCells();
        }
		
        // The delete bar comes back only for the two mail views.
        if (status == FriendCtrl.BTN_FD_MAIL || status == FriendCtrl.BTN_SYS_MAIL)
        {
            Go_Delete.SetActiveRecursively(true);
        }
        else
        {
            Go_Delete.SetActiveRecursively(false);
        }
		
        if (status == FriendCtrl.BTN_GET_ONE_FRIEND)
        {
            status = FriendCtrl.BTN_FRIEND_LIST;
            uiCtrl.showRankButton(true);
            uiCtrl.freshCurrentSubTitleRank();
        }
    }
	
	public void HideView()
	{
		// Deactivates this panel and all of its children, including the menu and scrView.
		this.gameObject.SetActiveRecursively(false);
	}
	
	public void ShowView()
	{
		this.gameObject.SetActiveRecursively(true);
	}


    // 所有的 http请求 response 都放到了主线程中就行处理；
    private void http_OnReceive(Response response)
    {
        // The response is wrapped and queued, so the Unity calls below run in Update on the main
        // thread rather than on the caller's thread.
        Task newTask = new Task(() =>
        {
            Conntecting.HiddenView();

            // Each type check is independent, so a response matching more than one type runs every
            // matching handler in this order.
            ExceptionResponse commonResp = response as ExceptionResponse;
            if (commonResp != null)
            {
                handleException(commonResp);
            }

            CommonResponse friendResp = response as CommonResponse;
            if (friendResp != null)
            {
                handleResponse(friendResp);
            }

            RetrieveFriendListResponse frListResp = response as RetrieveFriendListResponse;
            if (frListResp != null)
            {
                handleFriendListResponse(frListResp);
            }

        });

        SheduleTask(newTask);
    }

    private void handleException(ExceptionResponse resp)
    {
        if (resp != null)
        {
            ShowNetworkError.showAlert(resp.exception);
        }
    }

    private void handleResponse(CommonResponse resp)
    {
        // A successful removal re-reads the friend list, closes the detail popup, updates the list
        // badge and reloads the view without re-sorting.
        if (resp != null && resp.status != Response.ERROR)
        {
            onApplicationLaunched.playerController.friendCtrl.getFriendList(out this.fdList);
            this.selectedFd.OnBtnCancel();
            this.selectedFd = null;
            this.setFriendListInfo();
            
            this.scrView.AllReset();
            this.scrView.reloadData();
            this.scrView.UpdateHeight(true);
        }
        else if (resp != null && resp.status == Response.ERROR)
        {
            ShowNetworkError.showAlert(resp.errorCode);
        }
    }

    private void handleFriendListResponse(RetrieveFriendListResponse friendResp)
    {
        if (friendResp != null && friendResp.status != Response.ERROR)
        {
            // A fresh list is sorted through OnButtonSort, which also reloads scrView and moves
            // the sort cycle one step on.
            onApplicationLaunched.playerController.friendCtrl.getFriendList(out this.fdList);

            OnButtonSort();
            this.setFriendListInfo();
        }
        else if (friendResp != null && friendResp.status == Response.ERROR)
        {
            ShowNetworkError.showAlert(friendResp.errorCode);
        }
    }

    // 任务调度
    private void SheduleTask(Task newTask)
    {
        // Shares _queueLock with Update, so adding and taking tasks never overlap.
        lock (_queueLock)
        {
            TaskQueue.Enqueue(newTask);
        }
    }

    void Update() 
    {
        lock (_queueLock)
        {
            // Runs at most one task per frame, so several queued responses are handled over as
            // many frames; the task runs while the lock is held.
            if (TaskQueue.Count > 0)
            {
                Task behindTask = TaskQueue.Dequeue();
                behindTask.Invoke();
            }
        }
    }
}
