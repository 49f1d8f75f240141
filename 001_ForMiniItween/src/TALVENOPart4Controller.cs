/*
 * Runs the egg-drawing screen of a part-based UI. Awake loads the prefab templates, the menu of
 * draw options is built once per showing, and the screen moves between a menu, a selected draw
 * panel, an auction pet view and a dragon-soul shop view. StateID, with mViewStatus inside the
 * dragon-soul view, records where the screen is. OnBack, uiResetPart, getTitle and the click
 * handlers all branch on it, so a new screen needs matching cases in each. Panels swap by easing
 * one out to a side offset and another in after 0.2 seconds, and the dragon-soul shop reply is
 * queued and run from Update.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TALVENOPart4Controller : TALVENOPartBaseController {
    /// <summary>
    /// Alert tags read back in AlertViewWithBehaviour to choose what follows a button press;
    /// CheckPacksack sets BOX_NOT_ENOUGH on the box-full alert.
    /// </summary>
    const int BOX_NOT_ENOUGH = 1;
    const int STONE_NOT_ENOUGH = 200;
    
    /// <summary>
    /// Loaded in Awake and handed to the lottery through SetColliderGameObj each time OnClickIndex
    /// opens a draw panel.
    /// </summary>
    GameObject TempCollider;
    #region elements
    /// <summary>
    /// Scroll view of draw options, assigned when createLotteryUI or ShowMenuToLotterWindow
    /// instantiates PartItem; the ease calls slide its parent object, which is the PartItem
    /// instance.
    /// </summary>
    public TALVENOScrollView menuList = null;
    public SQYUIController uiCtrl = null;

    /// <summary>
    /// Set in Awake, so a later Awake replaces it; SetState reaches this screen's children through
    /// it.
    /// </summary>
    public static TALVENOPart4Controller Instance;

    GameObject PartItem = null;     //part 40 item

    /// <summary> prefab template of egg animation </summary>
    private GameObject testpart = null;
    /// <summary> prefab template of egg animation </summary>
    private GameObject testpart2 = null;

    /// <summary> friend egg UI prefab template </summary>
    GameObject FriendItem = null;
    /// <summary> friend egg x12 UI prefab template </summary>
    GameObject Friend12Item = null;

    /// <summary> Egg UI prefab template </summary>
    GameObject EggItem = null;
    /// <summary> Eggx12 UI prefab template </summary>
    GameObject Egg12Item = null;

    /// <summary> book UI prefab template </summary>
    GameObject BookItem = null;

    GameObject FestivalItem = null;

    GameObject DraggonSoulExchange = null;

    [HideInInspector]
    public GameObject ShopListItem = null;  //part 41 item

    GameObject PetAndBook = null;   //part 41-2 item
    GameObject PetAndBook2 = null;  //part 41-3 item

    GameObject AucionBuy = null;        //part 42 item
    [HideInInspector]
    public GameObject AuctionItem = null;

    #endregion

    /// <summary> animation template array </summary>
    public GameObject[] AnimationObj;   //0:R 1:SR 2:SSR 3:Superman 4:Yamcha
    public GameObject LotterMessage;

    /// <summary>
    /// Guards createLotteryUI so the menu is built only once per showing; both hide callbacks clear
    /// it so the next uiWillShowPart builds a fresh one.
    /// </summary>
    public bool bCraete;
    /// <summary>
    /// Label inside the twelve-friend-draw item, found by createLotteryUI; uiDidHiddenPart sets it
    /// to null, and ResetPos checks for that before writing to it.
    /// </summary>
    public MDSQYText count;

    /// <summary>
    /// 0 is the menu, 2 the auction pet shown by SetState, 3 a draw panel opened from the menu and
    /// 10 the dragon-soul view; OnBack turns 2 into 1, which none of the branches single out.
    /// </summary>
    public int StateID;
    TALVENOPetInformation mPetInformation;
    TALVENODraggonSoulView draggonSoulView;
    PetDataController pdCtrl;
    PlayerController playCtrl;
    /// <summary>
    /// Sub-state within StateID 10: DragonSoul for the shop list, DS_PetInfo for a pet opened from
    /// it; OnBack uses it to step back one level at a time.
    /// </summary>
    P4_STATUS mViewStatus;
    string PetName;
    PetData willPost;

    /// <summary>
    /// Offsets from this object's position: In is where the shown panel sits and Out, 14.5 units to
    /// the right, is where panels are parked while not shown.
    /// </summary>
    Vector3 v3_InPosition = new Vector3(0, 0, -0.5f);
    Vector3 v3_OutPosition = new Vector3(14.5f, 0, -0.5f);

    /// <summary>
    /// Holds work from the dragon-soul reply callback; Update runs at most one item per frame, and
    /// the lock keeps Enqueue and Dequeue from overlapping if they run on different threads.
    /// </summary>
    Queue<Task> TaskQueue = new Queue<Task>();
    object _queueLock = new object();

    /// <summary>
    /// Menu kind for each scroll item, in the order createLotteryUI adds them, so a tap index from
    /// the scroll view maps straight to a P4_Menus value.
    /// </summary>
    List<P4_Menus> szStatus = new List<P4_Menus>(); //scroll list menu status
    String _titleName = string.Empty;

    string mTitleName
    {
        get { return _titleName; }
        set { _titleName = value; }
    }
    void Awake()
    {
        Debug.LogError(" Awake...........");
        Instance = this;

        pdCtrl = onApplicationLaunched.petController;
        playCtrl = onApplicationLaunched.playerController;

		// All draw-screen templates come from this prefab folder; a missing prefab leaves its
		// field null, and the matching Instantiate call later throws.
		string lotterRoute = "Pack/QG/";

		TempCollider = PrefabLoader.getPrefab(lotterRoute+"TempCollider",LoadType.GAMEOBJECT) as GameObject;
		PartItem = PrefabLoader.getPrefab(lotterRoute+"lotterparent",LoadType.GAMEOBJECT) as GameObject; // For 二期  

		FriendItem = PrefabLoader.getPrefab(lotterRoute+"FriendPoint", LoadType.GAMEOBJECT) as GameObject;
		Friend12Item = PrefabLoader.getPrefab(lotterRoute+"FriendPoint12", LoadType.GAMEOBJECT) as GameObject;
		
		EggItem = PrefabLoader.getPrefab(lotterRoute+"Stone", LoadType.GAMEOBJECT) as GameObject;
		Egg12Item = PrefabLoader.getPrefab(lotterRoute+"Stone12", LoadType.GAMEOBJECT) as GameObject;
		
		BookItem = PrefabLoader.getPrefab(lotterRoute+"Book", LoadType.GAMEOBJECT) as GameObject;
		
		ShopListItem = PrefabLoader.getPrefab(lotterRoute+"shoplist", LoadType.GAMEOBJECT) as GameObject; // For 二期
		PetAndBook = PrefabLoader.getPrefab(lotterRoute+"Shop_Pet", LoadType.GAMEOBJECT) as GameObject; // For 二期
		PetAndBook2 = PrefabLoader.getPrefab(lotterRoute+"Shop_Book", LoadType.GAMEOBJECT) as GameObject; // For 二期
		
		AucionBuy = PrefabLoader.getPrefab(lotterRoute+"buy", LoadType.GAMEOBJECT) as GameObject; // For 二期
		AuctionItem = PrefabLoader.getPrefab(lotterRoute+"AuctionChild", LoadType.GAMEOBJECT) as GameObject; // For 二期

		LotterMessage = PrefabLoader.getPrefab(lotterRoute+"lotterMessage", LoadType.GAMEOBJECT) as GameObject;
		
		FestivalItem = PrefabLoader.getPrefab(lotterRoute+"FestivalEggItem", LoadType.GAMEOBJECT) as GameObject;
		
		// The dragon-soul item comes through TALVENO.YENotLanguageObj instead of the Pack/QG
		// folder.
		DraggonSoulExchange = TALVENO.YENotLanguageObj("DraggonSoulItem") as GameObject;
		
		// AnimationObj must already hold at least five slots from the inspector; the enum-indexed
		// slots are cleared here, then slots 0 to 4 are refilled below.
		AnimationObj[(int)E_STONE_ID.A_P1_R] = null;
        AnimationObj[(int)E_STONE_ID.A_P2_VERY_R] = null;
        AnimationObj[(int)E_STONE_ID.A_P3_SUPER_R] = null;
        AnimationObj[(int)E_STONE_ID.A_P4_SUPER_R_MAN] = null;
        AnimationObj[(int)E_STONE_ID.A_P5_SUPER_R_YAM] = null;
		
		// Rarity effect prefabs under Resources/Rare; Resources.Load returns null for a missing
		// path, which leaves that slot empty.
		UnityEngine.Object circle = Resources.Load("Rare/pb11Rare") as GameObject;
		UnityEngine.Object fireworkR = Resources.Load("Rare/pb12VeryRare") as GameObject;
		UnityEngine.Object fireworkSR = Resources.Load("Rare/pb13SuperRare") as GameObject;
		UnityEngine.Object superSaiyan = Resources.Load("Rare/pb14SuperRare") as GameObject;
		UnityEngine.Object Yamcha = Resources.Load("Rare/pb15SuperRare") as GameObject;
		
		AnimationObj[0] = circle as GameObject;
		AnimationObj[1] = fireworkR as GameObject;
		AnimationObj[2] = fireworkSR as GameObject;
		AnimationObj[3] = superSaiyan as GameObject;
		AnimationObj[4] = Yamcha as GameObject;

    }
    /// <summary>
    /// Activates the whole hierarchy, then runs OnBack so the state steps back one level and the
    /// friend count label is refreshed.
    /// </summary>
    public void ShowUI()
    {
        gameObject.SetActiveRecursively(true);
        OnBack();
    }
    /// <summary>
    /// Shows the pet of an auction entry. StateID takes the caller's index and every child of this
    /// screen is hidden. ShowOne spawns a model of detail.pet_num, and a new QGPetInformation panel
    /// starts at x 14.5, z -5.2 and eases to x 0 after 0.2 seconds. OnBack and uiResetPart undo
    /// this for StateID 2.
    /// </summary>
    public void SetState(int index, AuctionDetail AuctionData)
    {
        StateID = index;
        uiCtrl.freshCurrentTitleWithHidde();
        uiCtrl.Title_Cur2Sub();
        
        SQYUIController.uiCtrlInstance.SetBackgroundActive(false, 0.3f);
        
        for (int i = 0; i < Instance.gameObject.transform.GetChildCount(); i++)
        {
            Instance.gameObject.transform.GetChild(i).gameObject.SetActiveRecursively(false);
        }

        ShowOne.soInstance.GenerateEnemy(AuctionData.detail.pet_num);
        uiCtrl.SetBottomActive(false);

        // Only one info panel may exist, so any earlier one is destroyed before CreatePetInfo.
        if (QGPetInformation.me != null)
        {
        	QGPetInformation.me.destory();
        }
        QGPetInformation.CreatePetInfo().updateInfoWithPet(AuctionData);
        QGPetInformation.me.transform.position = new Vector3(14.5f, 0, -5.2f);
        uiCtrl.ObjectEaseDelay(QGPetInformation.me.gameObject, new Vector3(0, 0, -5.2f), 0.2f);
    }

    void SetPetName(string name)
    {
        PetName = name;
    }
    /// <summary>
    /// States 2 and 3 show the name set through SetPetName, which is the menu label for state 3.
    /// State 10 shows mTitleName from the dragon-soul code, and every other state shows string
    /// 1274.
    /// </summary>
    public override string getTitle()
    {
        if (StateID == 2)
        {
            return PetName;

        }
        else if (StateID == 3)
        {
            return PetName;
        }
        else if (StateID == 10)
           return mTitleName;
        else
        {
            return StringsController.GetString(1274);
        }
    }

    public override string getRankTitle()
    {
        return StringsController.GetString((int)eStringTable.eStr_Othere_40);
    }

    /// <summary>
    /// Advances the lottery spoils display, then checks 0.2 seconds later whether the tutorial
    /// should move on.
    /// </summary>
    public override void OnBtnRank()
    {
    	Debug.LogError(" onBtnRank");
        if (scriptLottery != null)
            scriptLottery.spoils.showNext();
        StartCoroutine(showGuideHelp2());
    }
    
    Lottery scriptLottery = null;
    public Lottery scriptLottery1 = null;

    /// <summary>
    /// Steps back one level and returns 0. It writes to count first, so it needs createLotteryUI to
    /// have found that label after the last uiDidHiddenPart. Leaving StateID 2 returns early and
    /// skips the Hidden_Free call at the end.
    /// </summary>
    public override int OnBack()
    {
    	Debug.LogError(" onBack ");
         count.text = (onApplicationLaunched.playerController.ur_fvalue / GameUtils.getSuperFriendLottery()).ToString();
    	TALVENO.Log("Onback======" + StateID + "===" + mViewStatus);
        // Leaving the auction pet view: StateID becomes 1, every child is shown again, and the
        // model and info panel are removed.
        if (StateID == 2)
        {
            StateID = 1;
            uiCtrl.freshCurrentTitleWithHidde();
             uiCtrl.Title_Cur2Sub();
             uiCtrl.SetBottomActive(true);
            SQYUIController.uiCtrlInstance.SetBackgroundActive(true, 0.3f);
             for (int i = 0; i < gameObject.transform.GetChildCount(); i++)
             {
                 gameObject.transform.GetChild(i).gameObject.SetActiveRecursively(true);
             }
            
            ShowOne.soInstance.DeleteShowOne();
             if (QGPetInformation.me != null)
             {
             	QGPetInformation.me.destory();
             }
            return 0;
        }
        // Leaving a draw panel: StateID becomes 0, the menu list slides back in and the
        // LotterBtnIndex panel slides out, then the tutorial is checked.
        if (StateID == 3)
        {
            StateID = 0;
            uiCtrl.freshCurrentTitleWithHidde();
             uiCtrl.Title_Cur2Sub();
            if (LotterBtnIndex.me != null)
            {
            	ObjectEaseInOut(menuList.transform.parent.gameObject, LotterBtnIndex.me.transform.gameObject);
            }
            StartCoroutine(showGuideHelp2());
        }
        else if (StateID == 10)
        {
        	// From the shop list this returns to the menu with StateID 0; from a pet opened in the
        	// shop it stays at 10 and reverses what FreshPart4StatusWithData did for DS_PetInfo.
        	if (mViewStatus == P4_STATUS.DragonSoul)
        	{
        		StateID = 0;
	            uiCtrl.freshCurrentTitleWithHidde();
	            uiCtrl.Title_Cur2Sub();
	            
	            if (draggonSoulView != null)
	            {
	            	ObjectEaseInOut(menuList.transform.parent.gameObject, draggonSoulView.gameObject);
	            }
        	}
        	else if (mViewStatus == P4_STATUS.DS_PetInfo)
        	{
        		mViewStatus = P4_STATUS.DragonSoul;
        		mTitleName = StringsController.GetString(1351);
        		ShowOne.soInstance.DeleteShowOne();
        		ObjectEaseInOut(draggonSoulView.gameObject, mPetInformation.gameObject);
        		uiCtrl.SetBackgroundActive(true, 0.3f);
        		uiCtrl.SetBottomActive(true);
        		uiCtrl.SetTopInfoActive(true);
        		uiCtrl.Title_Position(0);
        		uiCtrl.Title_Cur2Sub();
        		uiCtrl.freshCurrentTitleWithHidde();
        	}
        }
        
        
       // In any state other than the dragon-soul view, the lottery view and its egg panel are
       // shown again.
       if (StateID != 10)
       {
            Debug.LogError(" onBtnRank222");
            if (scriptLottery != null)
            {
                scriptLottery.showLottery();
                scriptLottery.spoils.resumeEggPanel();
            }
        }
        // Needs a child named pbStone(Clone) under ScrollParent that carries LotterTime; if either
        // child is absent, FindChild returns null and this line throws.
        menuList.transform.FindChild("ScrollParent").FindChild("pbStone(Clone)").GetComponent<LotterTime>().Hidden_Free();
        return 0;
    }

    /// <summary>
    /// createLotteryUI builds the menu on the first show and does nothing while bCraete is true.
    /// </summary>
    public override void uiWillShowPart()
    {
        uiCtrl.Title_Cur2Super();
        uiCtrl.showRankButton(false);
        uiCtrl.freshCurrentSubTitleRank();
        createLotteryUI();
    }
    public override void uiWillHiddenPart()
    {
        // Reset before hiding so a later show starts in the menu state with a new build.
        bCraete = false;
        StateID = 0;
        
        SQYUIController.uiCtrlInstance.SetBackgroundActive(true, 0.3f);
        ShowOne.soInstance.DeleteShowOne();
    }
    /// <summary>
    /// Tears the screen down after it is hidden: the lottery releases its memory group and deletes
    /// itself, every child of this object is destroyed, and the dragon-soul and pet info views are
    /// destroyed as well.
    /// </summary>
    public override void uiDidHiddenPart()
    {
        bCraete = false;
        StateID = 0;
        if (scriptLottery != null)
        {
            Debug.LogError(" onBtnRank333");
            TALVENOMemoryManager.Shared().ReleaseObjects((int)E_SQYMEMORY_COMMENTS.E_LOTTERY);
            scriptLottery.spoils.onQuit();
            scriptLottery.DeleteMe();
            scriptLottery = null;
        }

        if (menuList != null ) 
        {
            // Destroy takes effect only at the end of the frame, so the child count and indices
            // stay fixed while this loop runs.
            for (int i = 0; i < gameObject.transform.GetChildCount(); i++)
            {
                TALVENOMemoryManager.Shared().ReleaseObjects((int)E_SQYMEMORY_COMMENTS.E_STORE);
                Destroy(gameObject.transform.GetChild(i).gameObject);
            }
            
        }

        if (draggonSoulView != null ) 
        {
            Destroy(draggonSoulView.gameObject);
        }
        if (mPetInformation != null) 
        {
            Destroy(mPetInformation.gameObject);
        }
        // Cleared so ResetPos skips the label until createLotteryUI finds it again.
        count = null;
    }
    
    public override void uiDidShowPart()
    {
        // First tutorial step for drawing eggs: scrolling is locked, the step moves to
        // HS_GetEgg_Start2 and the menu is highlighted. OnClickIndex moves the tutorial on when
        // StoneEgg1 is tapped; outside that step scrolling is allowed.
        if (TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_GetEgg_Start)
        {
            if (menuList != null)
            {
                menuList.b_MoveEnable = false;
            }
            TALVENOHelpManager.self.helpIndex = TALVENO_HELP_STATE.HS_GetEgg_Start2;
            TALVENOHelpManager.self.showTargetWithKey(GUIDE_TARGET.GT_GetEgg_Menu, false, 1.0f);
        }
        else
        {
            if (menuList != null)
            {
                menuList.b_MoveEnable = true;
            }
        }
    }

    #region 外部交互
    /// <summary>
    /// Works like OnBack but returns straight to StateID 0, uses Title_Cur2Super, and ends by
    /// returning the base class result.
    /// </summary>
    public override int uiResetPart()
    {
        count.text = (onApplicationLaunched.playerController.ur_fvalue / GameUtils.getSuperFriendLottery()).ToString();
        if (StateID == 2)
        {
            StateID = 0;
            uiCtrl.freshCurrentTitleWithHidde();
             uiCtrl.Title_Cur2Super();
             uiCtrl.SetBottomActive(true);
            SQYUIController.uiCtrlInstance.SetBackgroundActive(true, 0.3f);
             for (int i = 0; i < gameObject.transform.GetChildCount(); i++)
             {
                 gameObject.transform.GetChild(i).gameObject.SetActiveRecursively(true);
             }
            
            ShowOne.soInstance.DeleteShowOne();
             if (QGPetInformation.me != null)
             {
                 QGPetInformation.me.destory();
             }

            return 0;
        }
        if (StateID == 3)
        {
            StateID = 0;
            uiCtrl.freshCurrentTitleWithHidde();
            uiCtrl.Title_Cur2Super(); 
             if (LotterBtnIndex.me != null)
             {
                // The panels are moved directly here instead of through ObjectEaseInOut, using the
                // same pattern of out at once and in after 0.2 seconds.
                uiCtrl.ObjectEase(LotterBtnIndex.me.transform.gameObject, transform.position+v3_OutPosition);
             }
             uiCtrl.ObjectEaseDelay(menuList.transform.parent.gameObject, transform.position+v3_InPosition, 0.2f);
        }
        else if (StateID == 10)
        {
            StateID = 0;
            uiCtrl.freshCurrentTitleWithHidde();
            uiCtrl.Title_Cur2Super(); 
            if (draggonSoulView != null)
            {
            	ObjectEaseInOut(menuList.transform.parent.gameObject, draggonSoulView.gameObject);
            }
        }
        
        // Runs only when StateID came in as a value other than 0, 2, 3 or 10, because those
        // branches have already set it to 0 or returned.
        if (StateID != 0)
        {
            Debug.LogError(" onBtnRank4444");
            if (scriptLottery != null)
            {
                scriptLottery.showLottery();
                scriptLottery.spoils.resumeEggPanel();
            }
        }
        menuList.transform.FindChild("ScrollParent").FindChild("pbStone(Clone)").GetComponent<LotterTime>().Hidden_Free();
        return base.uiResetPart();
    }


    /// <summary>
    /// After 0.2 seconds, a tutorial at H2S_Lottery_End moves to H2S_PlayCG and shows help button
    /// 0; any other step is left alone.
    /// </summary>
    IEnumerator showGuideHelp2()
    {
        
        yield return new WaitForSeconds(0.2f);
        TALVENO.Log("showguiehelp2=="+TALVENOHelpManager.self.helpIndex);
        if (TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.H2S_Lottery_End)
        {
            TALVENOHelpManager.self.helpIndex = TALVENO_HELP_STATE.H2S_PlayCG;
            SQYUIController.uiCtrlInstance.showButtonHelp(0);
        }
    }

    public void showGuideHelp()                 //刷礼包完成回调
    {
        StartCoroutine(showGuideIE());
    }

    /// <summary>
    /// Called from OnClickIndex for StoneEgg1 during the tutorial; highlights the confirm target
    /// 0.5 seconds later.
    /// </summary>
    IEnumerator showGuideIE()
    {
        yield return new WaitForSeconds(0.5f);
        TALVENOHelpManager.self.showTargetWithKey(GUIDE_TARGET.GT_GetEgg_ConfirmBegin, false, 1.0f);
    }

    #endregion

    #region 内部交互
    /// <summary>
    /// Builds the menu once. It instantiates PartItem under this object and attaches Lottery and
    /// ShowSpoils to its scroll view. It adds one item per draw option while recording each kind in
    /// szStatus, parks the panel at the out offset and wires taps to OnClickIndex.
    /// </summary>
    void createLotteryUI()
    {
        if (!bCraete)
        {
            GameObject obj = (GameObject)Instantiate(PartItem);
            menuList = obj.transform.GetChild(0).GetComponent<TALVENOScrollView>();
            // The PartItem instance, which is the scroll view's parent, goes under this screen, so
            // the child loops in OnBack and uiDidHiddenPart reach it.
            menuList.transform.parent.parent = gameObject.transform;
            Debug.LogError(" onBtnRank555");
            scriptLottery = menuList.gameObject.AddComponent<Lottery>();
            menuList.gameObject.AddComponent<ShowSpoils>();

            PlayerController player = onApplicationLaunched.playerController;
            // A festival flag of 1 adds a festival item; fname[0] and fname[1] give its title and
            // subtitle, which stay empty when the array is null or too short.
            bool hasFestival = player.festival == 1;
            string festivalTitle = string.Empty;
            string festivalSubTitle = string.Empty;
            if (player.fname != null && player.fname.Length > 0)
            {
                festivalTitle = player.fname[0];
            }
            if (player.fname != null && player.fname.Length > 1)
            {
                festivalSubTitle = player.fname[1];
            }

            // The order below must match szStatus. Without a festival the indices are 0
            // FriendEgg1, 1 FriendEgg12, 2 StoneEgg1, 3 StoneEgg12 and 4 DragonSoul; with a
            // festival, FestivalEgg takes 4 and DragonSoul moves to 5.
            GameObject item = null;
            szStatus.Clear();
            int pos = 0;

            szStatus.Add(P4_Menus.FriendEgg1);
            item = (GameObject)Instantiate(FriendItem);
            Debug.LogError(" onBtnRank6666");
            // The lottery writes the single friend draw count into this label.
            scriptLottery.FriendCount = item.GetComponent<FriendPoint>().lab_Count;
            menuList.AddScrollItem(item);
            item.transform.position = menuList.GetPos(pos);
            pos++;

            szStatus.Add(P4_Menus.FriendEgg12);
            item = (GameObject)Instantiate(Friend12Item);
            count = item.transform.FindChild("CountText12").GetComponent<MDSQYText>();
            // For example, a friend value of 2500 and getSuperFriendLottery() of 250 shows 10.
            count.text = (onApplicationLaunched.playerController.ur_fvalue / GameUtils.getSuperFriendLottery()).ToString();
            menuList.AddScrollItem(item);
            item.transform.position = menuList.GetPos(pos);
            pos++;

            szStatus.Add(P4_Menus.StoneEgg1);
            item = (GameObject)Instantiate(EggItem);
            menuList.AddScrollItem(item);
            item.transform.position = menuList.GetPos(pos);
            pos++;

            szStatus.Add(P4_Menus.StoneEgg12);
            item = (GameObject)Instantiate(Egg12Item);
            menuList.AddScrollItem(item);
            item.transform.position = menuList.GetPos(pos);
            pos++;

            if (hasFestival)
            {
                szStatus.Add(P4_Menus.FestivalEgg);
                item = (GameObject)Instantiate(FestivalItem);
                FestivalEggItem festival = item.GetComponent<FestivalEggItem>();
                if (festival != null)
                {
                    UI.SetLabelText(festival.lab_Title, festivalTitle);
                    UI.SetLabelText(festival.lab_subTitle, festivalSubTitle);
                }
                menuList.AddScrollItem(item);
                item.transform.position = menuList.GetPos(pos);
                pos++;
            }

            szStatus.Add(P4_Menus.DragonSoul);
            item = Instantiate(DraggonSoulExchange) as GameObject;
            menuList.AddScrollItem(item);
            item.transform.position = menuList.GetPos(pos);
            pos++;

            // Starts parked at the out offset; ResetPos eases it to the in offset.
            menuList.transform.parent.parent.position = gameObject.transform.position + v3_OutPosition;
            // Subscribed once per build, because bCraete blocks a second pass.
            menuList.myOnTapDeletate += OnClickIndex;
            menuList.UpdateHeight(true);
            Debug.LogError(" onBtnRank777");
            scriptLottery.init();
            scriptLottery.showFriendLottery();
            bCraete = true;
        }
    }

    /// <summary>
    /// Returns true and opens the box-full alert when owned pets plus skill books exceed ur_petBox;
    /// for example, 48 pets and 5 books against a box of 50 triggers it, while equal counts pass.
    /// AlertViewWithBehaviour handles the alert's buttons under tag BOX_NOT_ENOUGH.
    /// </summary>
    bool CheckPacksack()
    {
        int unPackCount = pdCtrl.ownedPetsArray.Count + pdCtrl.ownedSkillBookArray.Count;
        if (unPackCount > playCtrl.ur_petBox)
        {
            TALVENOBoxNotEnoughView boxNotView = TALVENOBoxNotEnoughView.CreateBoxNotView();
            boxNotView.myAlertViewBehaviour += AlertViewWithBehaviour;
            boxNotView.alertTag = BOX_NOT_ENOUGH;
            boxNotView.showView();
            return true;
        }
        return false;
    }


    /// <summary>
    /// Maps a tap index through szStatus; indices past the list and taps before scriptLottery
    /// exists are ignored. Draw options set StateID 3, label the title and replace any existing
    /// LotterBtnIndex with a new one for that option under this screen. They then slide it in over
    /// the menu and give the lottery TempCollider.
    /// </summary>
    public void OnClickIndex(int index)
    {
        if (scriptLottery != null)
        {
            if (index < szStatus.Count)
            {
                P4_Menus menu = szStatus[index];
                Debug.Log("OnClickIndex==="+menu );
                switch(menu)
                {
                    case P4_Menus.DailyEgg:
                        StateID = 3;
                        SetPetName(StringsController.GetString(2051));
                        if (LotterBtnIndex.me != null)
                        {
                            LotterBtnIndex.me.DeleteMe();
                        }
                        LotterBtnIndex.Create(menu);
                        LotterBtnIndex.me.transform.parent = gameObject.transform;
                        
                        uiCtrl.freshCurrentTitleWithHidde();
                        uiCtrl.Title_Cur2Sub();
                        uiCtrl.showRankButton(false);
                        ObjectEaseInOut(LotterBtnIndex.me.gameObject, menuList.transform.parent.gameObject);
                        scriptLottery.SetColliderGameObj(TempCollider);
                    break;
                    
                    case P4_Menus.FriendEgg1:
                        StateID = 3;
                        SetPetName(StringsController.GetString(2051));
                        if (LotterBtnIndex.me != null)
                        {
                            LotterBtnIndex.me.DeleteMe();
                        }
                        LotterBtnIndex.Create(menu);
                        LotterBtnIndex.me.transform.parent = gameObject.transform;
                        
                        uiCtrl.freshCurrentTitleWithHidde();
                        uiCtrl.Title_Cur2Sub();
                        uiCtrl.showRankButton(false);
                        ObjectEaseInOut(LotterBtnIndex.me.gameObject, menuList.transform.parent.gameObject);
                        scriptLottery.SetColliderGameObj(TempCollider);
                    break;
                    
                    case P4_Menus.FriendEgg12:
                        StateID = 3;
                        SetPetName(StringsController.GetString(2052));
                        if (LotterBtnIndex.me != null)
                        {
                            LotterBtnIndex.me.DeleteMe();
                        }
                        LotterBtnIndex.Create(menu);
                        LotterBtnIndex.me.transform.parent = gameObject.transform;
                        
                        uiCtrl.freshCurrentTitleWithHidde();
                        uiCtrl.Title_Cur2Sub();
                        uiCtrl.showRankButton(false);
                        ObjectEaseInOut(LotterBtnIndex.me.gameObject, menuList.transform.parent.gameObject);
                        scriptLottery.SetColliderGameObj(TempCollider);
                    break;
                    
                    case P4_Menus.StoneEgg1:
                        StateID = 3;
                        SetPetName(StringsController.GetString(2053));
                        if (LotterBtnIndex.me != null)
                        {
                            LotterBtnIndex.me.DeleteMe();
                        }
                        LotterBtnIndex.Create(menu);
                        LotterBtnIndex.me.transform.parent = gameObject.transform;
                        
                        uiCtrl.freshCurrentTitleWithHidde();
                        uiCtrl.Title_Cur2Sub();
                        uiCtrl.showRankButton(false);
                        ObjectEaseInOut(LotterBtnIndex.me.gameObject, menuList.transform.parent.gameObject);
                        // Tutorial: tapping the single stone draw during HS_GetEgg_Start2 moves to
                        // HS_GetEgg_ConfirmBegin and highlights the confirm button.
                        if (TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_GetEgg_Start2)
                        {
                            TALVENOHelpManager.self.helpIndex = TALVENO_HELP_STATE.HS_GetEgg_ConfirmBegin;
                            showGuideHelp();
                        }
                        scriptLottery.SetColliderGameObj(TempCollider);
                    break;
                    
                    case P4_Menus.StoneEgg12:
                        StateID = 3;
                        SetPetName(StringsController.GetString(2054));
                        if (LotterBtnIndex.me != null)
                        {
                            LotterBtnIndex.me.DeleteMe();
                        }
                        LotterBtnIndex.Create(menu);
                        LotterBtnIndex.me.transform.parent = gameObject.transform;
                        
                        uiCtrl.freshCurrentTitleWithHidde();
                        uiCtrl.Title_Cur2Sub();
                        uiCtrl.showRankButton(false);
                        ObjectEaseInOut(LotterBtnIndex.me.gameObject, menuList.transform.parent.gameObject);
                        scriptLottery.SetColliderGameObj(TempCollider);
                    break;

                    case P4_Menus.DragonSoul:
                        // DragonSoul subscribes before requesting the shop list so the reply is
                        // not missed, and shows the connecting view until ResponseDragonSoul runs;
                        // that handler removes the subscription.
                        DragonSoulManager.getInstance().isComing += ResponseDragonSoul;
                        DragonSoulManager.getInstance().getDragonSoulShopList();
                        Conntecting.ShowView(2036);
                    break;

                    case P4_Menus.FestivalEgg:
                        StateID = 3;
                        SetPetName(StringsController.GetString(1305));
                        if (LotterBtnIndex.me != null)
                        {
                            LotterBtnIndex.me.DeleteMe();
                        }
                        LotterBtnIndex.Create(menu);
                        LotterBtnIndex.me.transform.parent = gameObject.transform;
                        
                        uiCtrl.freshCurrentTitleWithHidde();
                        uiCtrl.Title_Cur2Sub();
                        uiCtrl.showRankButton(false);
                        ObjectEaseInOut(LotterBtnIndex.me.gameObject, menuList.transform.parent.gameObject);
                        scriptLottery.SetColliderGameObj(TempCollider);
                    break;
                    
                   
                }
            }
        }
    }


 #region 交互刷礼包改变UI
    /// <summary>
    /// Unsubscribes at once so each request is handled by one reply, then defers the screen change
    /// to Update through the task queue.
    /// </summary>
    private void ResponseDragonSoul()
    {
    	DragonSoulManager.getInstance().isComing -= ResponseDragonSoul;
    	Task task = new Task( delegate() {
			UIResponseDragonSoul();
		} );
		
		SheduleTask(task);
    }
    
    void SheduleTask (Task newTask) 
    {
	    lock(_queueLock)
	    {
	      TaskQueue.Enqueue(newTask);
	    }
	}

	/// <summary>
	/// Runs at most one queued task per frame; any further tasks wait for later frames.
	/// </summary>
	void Update()
    {
	    lock(_queueLock)
	    {
      	if (TaskQueue.Count > 0)
        TaskQueue.Dequeue()();
    	}
  	}
    
    /// <summary>
    /// Enters the dragon-soul shop: StateID 10 with sub-state DragonSoul. It hides the connecting
    /// view, creates the shop view once under this screen at the out offset, refreshes it and swaps
    /// it in for the menu.
    /// </summary>
    void UIResponseDragonSoul()
    {
    	StateID = 10;
		mViewStatus = P4_STATUS.DragonSoul;
        Conntecting.HiddenView();
		
		mTitleName = StringsController.GetString(1351);
		if (draggonSoulView == null)
		{
			draggonSoulView = TALVENODraggonSoulView.CreateDraggonSoulView();
			draggonSoulView.transform.parent = transform;
			draggonSoulView.transform.localPosition = v3_OutPosition;
		}
		draggonSoulView.FreshDraggonSoulUI(null);
		ObjectEaseInOut(draggonSoulView.gameObject, menuList.transform.parent.gameObject);
		uiCtrl.freshCurrentTitleWithHidde();
       uiCtrl.Title_Cur2Sub();
       uiCtrl.showRankButton(false);
    }
 #endregion 交互刷DragonSoul改变UI
    
 #region 刷新界面状态数据
    /// <summary>
    /// DS_PetInfo treats data as a pet id. It builds the pet info view once, shows the pet and its
    /// model, swaps it in for the shop view and hides the background, bottom and top bars, and
    /// OnBack reverses each step. This needs draggonSoulView from UIResponseDragonSoul.
    /// DragonSoul_Eidtor only records the status, and StateID stays at 10.
    /// </summary>
    public void FreshPart4StatusWithData(P4_STATUS status, int data)
    {
    	mViewStatus = status;
    	switch(status)
    	{
    		case P4_STATUS.DragonSoul_Eidtor:
    			break;
    		case P4_STATUS.DS_PetInfo:
    			Pet pet = onApplicationLaunched.petController.converToPetUnSafe(data);
    			mTitleName = pet.name;
    			if (mPetInformation == null)
    			{
    				mPetInformation = TALVENOPetInformation.CreatePetInfo();
    				mPetInformation.transform.parent = transform;
    				mPetInformation.transform.localPosition = v3_OutPosition;
    			}
    			
    			mPetInformation.updateInfoWithPet(pet);
    			mPetInformation.ShowPetInfo(pet.getGs());
    			ShowOne.soInstance.GenerateEnemy(pet.number);
    			ObjectEaseInOut(mPetInformation.gameObject, draggonSoulView.gameObject);
    			uiCtrl.SetBackgroundActive(false, 0.3f);
    			uiCtrl.SetBottomActive(false);
    			uiCtrl.SetTopInfoActive(false);
    			uiCtrl.Title_Position(1);
    			uiCtrl.Title_Cur2None();
    			uiCtrl.freshCurrentTitleWithHidde();
    			break;
    	}	
    }
    
 #endregion
 
 #region UIMove
    /// <summary>
    /// Pushes outObj to the out offset at once and brings inObj to the in offset after 0.2 seconds;
    /// both targets are relative to this object's current position.
    /// </summary>
    void ObjectEaseInOut(GameObject inObj, GameObject outObj)
    {
    	Debug.LogError(" move shit");
       uiCtrl.ObjectEase(outObj, transform.position+v3_OutPosition);
       uiCtrl.ObjectEaseDelay(inObj, transform.position+v3_InPosition, 0.2f);
    }
	
	/// <summary>
	/// Starts a draw straight from a menu kind by passing the lottery its button code. DailyEgg
	/// first builds a new PartItem panel with its own Lottery. The other kinds need scriptLottery
	/// to exist already, and DragonSoul has no case here.
	/// </summary>
	public void ShowMenuToLotterWindow(P4_Menus index)
	{
		P4_Menus menu = index ;
	           switch(menu)
	            {
	                case P4_Menus.DailyEgg:
	                     Debug.LogError("lottery onclick");
				        GameObject  obj = (GameObject) Instantiate( PartItem);
				        // To TALVENOScrollView Part Button
				        menuList = obj.transform.GetChild(0).GetComponent<TALVENOScrollView>();
				        menuList.transform.parent.parent = gameObject.transform;
				        Debug.LogError(" onBtnRank555");
				        scriptLottery = menuList.gameObject.AddComponent<Lottery>();
				        menuList.gameObject.AddComponent<ShowSpoils>();
				        scriptLottery.init();
				        scriptLottery.OnButtonClick(7);
	                    break;
	                    
	                    case P4_Menus.FriendEgg1:
				        scriptLottery.OnButtonClick(1);
	                    break;
	                    
	                    case P4_Menus.FriendEgg12:
				       scriptLottery.OnButtonClick(5);
	                    break;
	                    
	                    case P4_Menus.StoneEgg1:
				        scriptLottery.OnButtonClick(0);
	                    break;
	                    
	                    case P4_Menus.StoneEgg12:
				        scriptLottery.OnButtonClick(2);
	                    break;

	                    case P4_Menus.FestivalEgg:
				        scriptLottery.OnButtonClick(6);
	                    break;
	                    
	                   
	            }
	}
 #endregion
    #endregion

    /// <summary>
    /// For BOX_NOT_ENOUGH, OK opens the sell view, cancel opens the merge view and the other button
    /// opens the box extension view; for STONE_NOT_ENOUGH, OK opens the stone shop. Each click
    /// hides the alert, and the alert object is destroyed once it reports VIEW_DID_HIDDEN.
    /// </summary>
    private void AlertViewWithBehaviour(MDAlertBehaviour ab, MDBaseAlertView alertView)
    {
        int tag = alertView.alertTag;
        switch (ab)
        {
            case MDAlertBehaviour.CLICK_OK:
                alertView.hiddenView();
                if (tag == BOX_NOT_ENOUGH)
                {
                    ///////TO SELL SHOP
                    SQYUIController.uiCtrlInstance.ViewToSellPet();
                }
                else if (tag == STONE_NOT_ENOUGH)
                {
                    //TO STONE SHOP
                    SQYUIController.uiCtrlInstance.ViewToStoneShop();
                    // This path also destroys the alert at once, not only on VIEW_DID_HIDDEN.
                    Destroy(alertView.gameObject);
				}
                break;
            case MDAlertBehaviour.CLICK_CANCEL:
                alertView.hiddenView();
                if (tag == BOX_NOT_ENOUGH)
                {
                    //To Merge Shop
                    SQYUIController.uiCtrlInstance.ViewToMergePet();
                }
                break;
            case MDAlertBehaviour.CLICK_OTHER:
                alertView.hiddenView();
                if (tag == BOX_NOT_ENOUGH)
                {
                    //Pack Extend
                    TALVENOExtendPetBoxNumberView extendView = TALVENOExtendPetBoxNumberView.CreateExtendView();
                    extendView.ShowAlertView();
                }

                break;
            case MDAlertBehaviour.VIEW_DID_HIDDEN:
                //delete
                Destroy(alertView.gameObject);
                break;
        }
    }
	/// <summary>
	/// Returns to the menu from outside: calls Hidden_Free on the pbStone item's LotterTime,
	/// refreshes the friend count while the label exists and eases the menu list back in. It does
	/// nothing before the menu is built.
	/// </summary>
	public void ResetPos()
	{
		if(menuList != null)
		{
			menuList.transform.FindChild("ScrollParent").FindChild("pbStone(Clone)").GetComponent<LotterTime>().Hidden_Free();
            if (count != null)
            {
                count.text = (onApplicationLaunched.playerController.ur_fvalue / GameUtils.getSuperFriendLottery()).ToString();
            }
			uiCtrl.ObjectEaseDelay(menuList.transform.parent.gameObject, transform.position+v3_InPosition, 0.2f);
		}
	}
    public void Post5StarPetDataOnWall(int petID)
    {
    }
}
