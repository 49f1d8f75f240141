/*
 * Runs a multi-page menu screen. It builds a scrollable list of rows, slides sub-views between two
 * offsets from this object's position, and records the page on screen as a code in mGameState.
 * Awake parses two adventure data assets, each one JSON object per line, into lists and loads the
 * prefabs. Start fills the label arrays from string IDs, and uiWillShowPart builds the menu, whose
 * taps reach OnClickIndex. Pages opened by OnClickIndex, SelectRaiders and SelectHowStrongItem
 * store a state code: OnBack mostly steps back one level from it, uiResetPart goes straight to the
 * top menu, and getTitle turns it into a title. OnGUI runs touch-keyboard input for two text-entry
 * pages and sends requests whose replies reach http_OnReceive or ResponesTaobao, each of which
 * shows at most one alert at a time.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using JsonFx.Json;
using System.IO;

public class TALVENOPart6Controller : TALVENOPartBaseController
{
    #region  ////////////常规选择 1 //////////////// 
    /// <summary>
    /// Shared UI controller, copied from SQYUIController.uiCtrlInstance in Awake; every slide
    /// (ObjectEase, ObjectEaseDelay) and every title change in this class goes through it.
    /// </summary>
    public SQYUIController uiCtrl;
    /// <summary>
    /// Slot 0 holds the main menu's scroll view built by uiWillShowPart; its transform.parent is
    /// the instantiated PartItem that all the menu slides move, and ResetPos walks every slot,
    /// skipping nulls.
    /// </summary>
    private TALVENOScrollView[] menuList = new TALVENOScrollView[19];
    public GameObject Item;
    public GameObject TexItem;
    public GameObject RewardItem;
    public GameObject PartItem;
    public GameObject PartItem2;
    public GameObject IconItem;
    public GameObject MailItem;
    public GameObject HelpParentItem;
    public GameObject LootTitleItem;
    public GameObject BossItem;
    public GameObject BossChildItem;
    public GameObject AdventureItem;
    public GameObject CreditsItem;
    /// <summary>
    /// Start fills this array. uiWillShowPart then overwrites Name[0] with the notification label
    /// and builds menu rows from Name[0] to Name[Length - 2]. getTitle returns Name[state] for
    /// states 1-9 and Name[Length - 2] for state 0 with LoginType 0.
    /// </summary>
    public string[] Name = new string[11];
    /// <summary>
    /// Label tables filled in Start from runs of consecutive string IDs; getTitle reads InfoName,
    /// HelpName, RewardName and AdventureName by offset from the state code.
    /// </summary>
    public string[] InfoName = new string[4];
    public string[] HelpName = new string[7];
    public string[] RewardName = new string[2];
    public string[] RewardChildName = new string[4];
    public string[] RewardChildName2 = new string[1];
    public string[] AdventureName = new string[2];
    public string[] RarityName = new string[3];
    /// <summary>
    /// Filled by loadFromFile in file order. getTitle state 50 reads floorName from this list at
    /// Part6Index3's boss index, and state 51 reads AdventureCommonList at its common index.
    /// </summary>
    public List<InfoAdventure> AdventureBossList = new List<InfoAdventure>();
    public List<InfoAdventure> AdventureCommonList = new List<InfoAdventure>();
    /// <summary>
    /// Offsets added to this object's world position. v3_InPosition is where the visible panel
    /// sits, and v3_OutPosition is where hidden panels are parked, 14.5 along x. When this object
    /// sits at x 0, these are the values OnGUI's x == 0 and x == 14.5 tests match.
    /// </summary>
    private Vector3 v3_InPosition = new Vector3(0.0f, 0.0f, -0.5f);
    private Vector3 v3_OutPosition = new Vector3(14.5f, 0.0f, -0.5f);
    private string inputContent = string.Empty;
    /// <summary>
    /// Code of the page on screen. -1 is the top menu, 0-10 are pages opened from the menu, and
    /// 11-12, 30-36, 40-41 and 50-51 are sub-lists. 20 is the Part6Index6 input panel, 52-54 are
    /// raiders pages, and 10000 is a detail page below page 3.
    /// </summary>
    private int mGameState = -1;
    private SQYGRMainViewDes mGRmvDesView;
    private SQYGRHowToStrong mGRHowStrongView;
    private TALVENOGameRaidersView mGRView;
    public SQYGRStrongItemView mStrongItemView;
    /// <summary>
    /// True once a keyboard has been opened for the current input round. OnGUI opens one only while
    /// this is false, and SetkeyValue or a reset tap clears it.
    /// </summary>
    public bool bDone;
    /// <summary>
    /// True while a reply alert is on screen; the reply handlers open a new alert only while it is
    /// false, and the alert callbacks clear it after the view is destroyed.
    /// </summary>
    private bool bShowMessage;
    /// <summary>
    /// Set when a reply alert is dismissed; OnGUI's tap-to-retype reset works only while it is
    /// true, and it is cleared again by that reset or by SetkeyValue.
    /// </summary>
    private bool bInput;
    /// <summary>
    /// Set by HideOption and cleared by ShowOption and the hide handlers; while true, Func does not
    /// return to the menu and OnGUI ignores reset taps.
    /// </summary>
    private bool bShowTianfu;
    /// <summary>
    /// Slot 0 means the main menu is built. Slot 1 means the option view was opened from
    /// OnClickIndex case 5. Slot 2 is set once that view has returned to the menu. uiDidHiddenPart
    /// clears every slot.
    /// </summary>
    private bool[] bLoad = new bool[24];
    private GameObject TempAdventure;
    private int AdventureBossIndex;
    private int AdventureCommonIndex;
    /// <summary>
    /// True once OnGUI has raised the Part6Index6 object for typing; SetMoveMail and the Colloder
    /// reset tap clear it so the next round raises it again.
    /// </summary>
    private bool bMoveMail;
    /// <summary>
    /// True after a request was sent or while a page is being left; onBtnClick and OnGUI send
    /// nothing while it is set, until SetkeyValue or a reset tap clears it.
    /// </summary>
    private bool bBtnDown;
    /// <summary>
    /// Set by onBtnClick case 2 when leaving the Part6Index6 input panel, so a keyboard reporting
    /// done afterwards does not send RequestSendPresentWith; only SetkeyValue clears it.
    /// </summary>
    private bool bReturn;
    /// <summary>
    /// Touch keyboard opened by OnGUI; HideKeyboard deactivates it, while the hide handlers drop
    /// the reference.
    /// </summary>
    private TouchScreenKeyboard keyBoard;
    /// <summary>
    /// First argument of every RequestSendPresentWith call in this class.
    /// </summary>
    private int iWeID = 9;
    private EventCenter eventCenter;
    /// <summary>
    /// Assigned in Awake, so getInstance returns the most recently awakened instance.
    /// </summary>
    private static TALVENOPart6Controller me;
    /// <summary>
    /// BanOptionController singleton captured when the option view is opened; the back and hide
    /// paths call Out on it when it is set.
    /// </summary>
    private BanOptionController Option;
    public bool fromPart6;
    public GameObject backGround;
    #endregion

    #region ================= 推送开关 ================

    /// <summary>
    /// Row 0 of the main menu, stored only when the menu was built with taobaoFlag 0;
    /// switchNotificationFlag rewrites its label.
    /// </summary>
    private GameObject mNotificatoinObj;
    /// <summary>
    /// Preferences record for the notification switch, loaded in Start and saved back under key 102
    /// whenever the flag toggles.
    /// </summary>
    private AndroidPrefs mAndroidPrefs;
    #endregion

    /// <summary>
    /// Sets the static instance and the shared UI controller, parses the adventure data, then loads
    /// the prefabs that uiWillShowPart and the sub-views instantiate.
    /// </summary>
    void Awake()
    {
        uiCtrl = SQYUIController.uiCtrlInstance;
        me = this;
        loadFromFile();
        // Every prefab below is loaded from this folder; a missing prefab leaves its field null,
        // because of the as-cast.
        string path = ("Pack/QG/");
        this.Item = PrefabLoader.getPrefab(path + "Item", LoadType.GAMEOBJECT) as GameObject;
        this.TexItem = PrefabLoader.getPrefab(path + "TexObj", LoadType.GAMEOBJECT) as GameObject;
        this.RewardItem = PrefabLoader.getPrefab(path + "reward", LoadType.GAMEOBJECT) as GameObject;
        this.PartItem = PrefabLoader.getPrefab(path + "part", LoadType.GAMEOBJECT) as GameObject;
        this.PartItem2 = PrefabLoader.getPrefab(path + "part2", LoadType.GAMEOBJECT) as GameObject;
        this.IconItem = PrefabLoader.getPrefab(path + "Icon", LoadType.GAMEOBJECT) as GameObject;
        this.MailItem = PrefabLoader.getPrefab(path + "mail", LoadType.GAMEOBJECT) as GameObject;
        this.LootTitleItem = PrefabLoader.getPrefab(path + "LootTitle", LoadType.GAMEOBJECT) as GameObject;
        this.BossItem = PrefabLoader.getPrefab(path + "BossAward", LoadType.GAMEOBJECT) as GameObject;
        this.BossChildItem = PrefabLoader.getPrefab(path + "BossChildAward", LoadType.GAMEOBJECT) as GameObject;
        this.AdventureItem = PrefabLoader.getPrefab(path + "Adventure", LoadType.GAMEOBJECT) as GameObject;
        this.CreditsItem = PrefabLoader.getPrefab(path + "Credits", LoadType.GAMEOBJECT) as GameObject;
    }

    /// <summary>
    /// Loads the preferences record used by the notification switch, creating and saving new
    /// AndroidPrefs(1) under key 102 when none exists. It then fills every label array from the
    /// string table.
    /// </summary>
    void Start()
    {
        mAndroidPrefs = SharedPrefs.getInstance().loadAndroidPrefs(true);
        // After this block mAndroidPrefs is non-null, which switchNotificationFlag and
        // uiWillShowPart depend on to change anything.
        if (mAndroidPrefs == null)
        {
            mAndroidPrefs = new AndroidPrefs(1);
            SharedPrefs.getInstance().saveValue(mAndroidPrefs, 102, true);
        }
        // Name[0] reads ID 2068, Name[1] reads 2236, and Name[i] for i >= 2 reads 2068 + i - 1. So
        // IDs 2068-2077 fill Name[0] and Name[2..10] in order, with 2236 slotted in at Name[1];
        // for example, Name[6] reads 2073.
        int name = 2068;
        int Login = 2236;
        for (int i = 0; i < Name.Length; i++)
        {
            if (i == 0)
            {
                Name[i] = StringsController.GetString(name);
            }
            if (i == 1)
            {
                Name[i] = StringsController.GetString(Login);
            }
            if (i > 1)
            {
                Name[i] = StringsController.GetString(name + i - 1);
            }
        }

        // InfoName[0..3] read IDs 2079 to 2082.
        name = 2079;
        for (int i = 0; i < InfoName.Length; i++)
        {
            InfoName[i] = StringsController.GetString(name + i);
        }

        // HelpName[0..6] read IDs 2082 to 2088; getTitle maps states 30-36 onto them.
        name = 2082;
        for (int i = 0; i < HelpName.Length; i++)
        {
            HelpName[i] = StringsController.GetString(name + i);
        }

        // RewardName[0..1] read IDs 2089 and 2090.
        name = 2089;
        for (int i = 0; i < RewardName.Length; i++)
        {
            RewardName[i] = StringsController.GetString(name + i);
        }

        // RewardChildName[0..3] read IDs 2091 to 2094.
        name = 2091;
        for (int i = 0; i < RewardChildName.Length; i++)
        {
            RewardChildName[i] = StringsController.GetString(name + i);
        }

        // The single RewardChildName2 entry reads ID 2095.
        name = 2095;
        for (int i = 0; i < RewardChildName2.Length; i++)
        {
            RewardChildName2[i] = StringsController.GetString(name + i);
        }

        // AdventureName[0..1] read IDs 2096 and 2097 and serve as the titles for states 40 and 41.
        name = 2096;
        for (int i = 0; i < AdventureName.Length; i++)
        {
            AdventureName[i] = StringsController.GetString(name + i);
        }

        // RarityName[0..2] read IDs 2098 to 2100.
        name = 2098;
        for (int i = 0; i < RarityName.Length; i++)
        {
            RarityName[i] = StringsController.GetString(name + i);
        }
    }

    /// <summary>
    /// Lets other code set the page code directly. OnBtnClickIndex1_1, OnHelpBtnClickIndex and
    /// OnAdventureBtnClickIndex slide views without touching mGameState, so OnBack reverses them
    /// only once the matching code (11-12, 30-36, 40-41 or 50-51) has been stored.
    /// </summary>
    public void SetGameState(int value)
    {
        mGameState = value;
    }

    /// <summary>
    /// Returns the instance stored in Awake; it is null until an instance has awakened.
    /// </summary>
    public static TALVENOPart6Controller getInstance()
    {
        return me;
    }

    /// <summary>
    /// Setting false makes OnGUI raise the Part6Index6 object again on its next pass through the
    /// second branch.
    /// </summary>
    public void SetMoveMail(bool b)
    {
        bMoveMail = b;
    }

    /// <summary>
    /// Reads two TextAssets from InstanceOnce.St_Self, one JSON object per line, and appends the
    /// results to AdventureBossList and then to AdventureCommonList in file order. A line that
    /// fails to deserialize is logged and skipped, so every later entry moves up one position, and
    /// getTitle's index lookups see the shifted list.
    /// </summary>
    private void loadFromFile()
    {
        GeneralDebugger.ConsoleDebug("load AdventureBOSS data from document! ");
        Debug.LogError("load Adventure boss data");
        // When TUTORIAL_TEST_POINT is set on TALVENOPart1Controller.part1Instance, three tracking
        // events mark the points before, between and after the two loads; part1Instance must
        // already exist when this Awake runs.
        if(TALVENOPart1Controller.part1Instance.TUTORIAL_TEST_POINT){
			GooglePlusAccountManager.doSendPangeaEvent(GooglePlusAccountManager.PANGEA_EVENTS.DT_TUTORIAL_TEST_POINT1, null, null);
		}
        string line;
        // The asset bytes are wrapped in a MemoryStream so StreamReader can return them line by
        // line; the using block disposes the reader and with it the stream.
        StreamReader theReader = new StreamReader(new MemoryStream(InstanceOnce.St_Self.text_AdventureBOSS.bytes));
        using (theReader)
        {
            // Loops until ReadLine returns null at the end of the data; every non-null line, empty
            // ones included, goes to the deserializer.
            do
            {
                line = theReader.ReadLine();
                if (line != null)
                {
					// The catch is per line, so one bad line neither stops the loop nor leaves a
					// partial entry in the list.
					try{
                    InfoAdventure src = JsonReader.Deserialize<InfoAdventure>(line);
                    AdventureBossList.Add(src);
					}catch(Exception e){
						Debug.LogError("error "+e.ToString()+" \n"+line);
					}
                }
            }
            while (line != null);
            theReader.Close();
        }

		if(TALVENOPart1Controller.part1Instance.TUTORIAL_TEST_POINT){
			GooglePlusAccountManager.doSendPangeaEvent(GooglePlusAccountManager.PANGEA_EVENTS.DT_TUTORIAL_TEST_POINT2, null, null);
		}
		
        GeneralDebugger.ConsoleDebug("load AdventureOther data from document! ");
        // Same loop for the second asset; failures here log only the raw line, without the
        // exception text.
        StreamReader theReaderOther = new StreamReader(new MemoryStream(InstanceOnce.St_Self.text_AdventureOther.bytes));
        using (theReaderOther)
        {
            do
            {
                line = theReaderOther.ReadLine();
                if (line != null)
                {
					try{
                    InfoAdventure src = JsonReader.Deserialize<InfoAdventure>(line);
                    AdventureCommonList.Add(src);
					}catch(Exception){
						Debug.LogError(line);
					}
                }
            }
            while (line != null);
            theReaderOther.Close();
        }
		
		if(TALVENOPart1Controller.part1Instance.TUTORIAL_TEST_POINT){
			GooglePlusAccountManager.doSendPangeaEvent(GooglePlusAccountManager.PANGEA_EVENTS.DT_TUTORIAL_TEST_POINT3, null, null);
		}
    }

    /// <summary>
    /// Reply handler for RequestSendPresentWith, registered by onBtnClick case 1 and by OnGUI's
    /// second branch. It unregisters itself and hides the connecting view before looking at the
    /// reply.
    /// </summary>
    public void http_OnReceive(System.Object obj)
    {
        TALVENONetController.netCtrlInstance.DeleteRespondEventMethod(http_OnReceive);//删除处理方法
        Conntecting.HiddenView();
        Response response = obj as Response;
        // Only a Response produces an alert; an ExceptionResponse or any other object falls
        // through both branches with no alert, and bInput stays as it was.
        ExceptionResponse exceptionResponse = obj as ExceptionResponse;

        if (response != null)
        {
            if (response.status == Response.ERROR)
            {
                // An ERROR status shows string 2019 and any other status shows string 2020, both
                // with button text 22. While bShowMessage is set, a reply that arrives shows
                // nothing; OnBtnMail clears it.
                if (!bShowMessage)
                {
                    
                    string mailstatic = StringsController.GetString(2019);
                    string[] btnsTitle = new string[] {
                        mailstatic,
						StringsController.GetString(22),
                    };
                    TALVENOAlertView alertView = TALVENOAlertView.CreateAlertView(TALVENOAlertView.AlertViewType.SMALL, btnsTitle);
                    // OnBtnMail receives both the OK click and the later hidden event for this
                    // alert.
                    alertView.myAlertViewBehaviour += this.OnBtnMail;
                    alertView.showView();
                    bShowMessage = true;
                }
            }
            else
            {
                if (!bShowMessage)
                {
                    string showatr= StringsController.GetString(2020);
                   
                    string[] btnsTitle = new string[] 
                    {
                            showatr,
						    StringsController.GetString(22),
                    };
                    TALVENOAlertView alertView = TALVENOAlertView.CreateAlertView(TALVENOAlertView.AlertViewType.SMALL, btnsTitle);
                    alertView.myAlertViewBehaviour += this.OnBtnMail;
                    alertView.showView();
                    bShowMessage = true;
                }
            }
        }
        else if (exceptionResponse != null)
        {

        }
    }

    /// <summary>
    /// Alert callback in two steps. OK starts hiding the view, and only once the view reports it is
    /// hidden is its GameObject destroyed, bShowMessage cleared and bInput set.
    /// </summary>
    private void OnBtnMail(MDAlertBehaviour ab, MDBaseAlertView alertView)
    {
        if (ab == MDAlertBehaviour.CLICK_OK)
        {
            alertView.hiddenView();
        }
        else if (ab == MDAlertBehaviour.VIEW_DID_HIDDEN)
        {
            Destroy(alertView.gameObject);
            bShowMessage = false;
            // bInput arms OnGUI's reset tap, so the user can type again after dismissing the
            // reply.
            bInput = true;
        }
    }

    string pb_unReg = "Pack/unRegister";
    /// <summary>
    /// Instantiates the prefab at pb_unReg, waits two seconds of scaled game time, and then runs
    /// QuitAnimationFinished.
    /// </summary>
    IEnumerator QuitApplicationAnimation()
    {
        GameObject pb_Unreg = PrefabLoader.getPrefab(pb_unReg,
        LoadType.GAMEOBJECT) as GameObject;
        Instantiate(pb_Unreg);
        yield return new WaitForSeconds(2);
        QuitAnimationFinished();
    }
    /// <summary>
    /// Signals a pause to onApplicationLaunched first, then calls the native exit, then
    /// Application.Quit.
    /// </summary>
    void QuitAnimationFinished()
    {
        onApplicationLaunched.OnPause(false);
        Android_Native_Interface.Exit(0);
        Application.Quit();
    }

    /// <summary>
    /// Opens the Part6Index4 page as state 3 with no easing: the main menu and the new view are set
    /// straight to their final positions. OnBack case 10000 returns here by setting state 3 and
    /// easing Part6Index4 back in.
    /// </summary>
    public void ViewToTuJianWithOutEffect()
    {
        mGameState = 3;
        menuList[0].transform.parent.position = transform.position + v3_OutPosition;
        Part6Index4.getInstance().SetParent(gameObject.transform.gameObject);
        Part6Index4.getInstance().CreateView();
        Part6Index4.getInstance().GetObj().transform.position = transform.position + v3_InPosition;
        uiCtrl.Title_Cur2Sub();
        uiCtrl.showRankButton(false);
        uiCtrl.freshCurrentTitleWithHidde();
    }

    IEnumerator WillExit()
    {
        yield return new WaitForSeconds(2);
    }

    //点击方法
    void OnClickIndex(int index)
    {
        // The first test adds nothing, so every index above 1 moves up by one: index 2 runs case
        // 3, and index 8 runs case 9.
        if (index >= 0 && index > 1)
        {
            //优先级 跳过新手向导
            index = index + 1;
        }
        switch (index)
        {
            // A saved account with LoginType 0 opens the Part6Index1 page as state 0. Any other
            // login type is logged out of the third-party service and then the notification flag
            // is toggled. With no saved account only the toggle runs, so for those users the row
            // acts as the notification switch.
            case 0:
                AccountData account = AccountManager.getInstance().loadAccountInfo();
                if (account != null)
                {
                    if (account.LoginType == 0)
                    {
                        mGameState = index;
                        Part6Index1.getInstance().SetParent(gameObject.transform.gameObject);
                        Part6Index1.getInstance().CreateView();

                        uiCtrl.ObjectEase(menuList[0].transform.parent.gameObject, transform.position + v3_OutPosition);
                        uiCtrl.ObjectEaseDelay(Part6Index1.getInstance().GetScrollList(0).transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                        uiCtrl.Title_Cur2Sub();
                        uiCtrl.showRankButton(false);
                        uiCtrl.freshCurrentTitleWithHidde();
                    }
                    else
                    {
                        AccountManager.getInstance().LogoutThirdParty();
                        switchNotificationFlag();
                    }
                }
                else
                {
                    switchNotificationFlag();
                }
                break;
            // Leaves this part at the top state and runs TALVENOPart1Controller's monthly reward
            // check with ShowOnceADay cleared; fromPart6 is set, and backGround is looked up by
            // its clone name.
            case 1:
                //我的特权
                mGameState = -1;
                TALVENOPart1Controller.part1Instance.ShowOnceADay = false;
                TALVENOPart1Controller.part1Instance.CheckForMonthlyReward();
                fromPart6 = true;
                backGround = GameObject.Find("pbMenu2_background_nl(Clone)");
                break;
            case 2:
                //情报
                mGameState = index - 1;
                uiCtrl.ObjectEase(menuList[0].transform.parent.gameObject, transform.position + v3_OutPosition);
                Part6Index2.getInstance().SetParent(gameObject.transform.gameObject);
                Part6Index2.getInstance().CreateView();
                uiCtrl.ObjectEaseDelay(Part6Index2.getInstance().GetObj(), transform.position + v3_InPosition, 0.2f);
                uiCtrl.Title_Cur2Sub();
                uiCtrl.showRankButton(false);
                uiCtrl.freshCurrentTitleWithHidde();
                break;
            // Cases 2 and 3 open the same Part6Index2 view. Case 3 stores state 2, the value
            // OnBack and uiResetPart use to slide Part6Index2 out again.
            case 3:
                mGameState = index - 1;
                uiCtrl.ObjectEase(menuList[0].transform.parent.gameObject, transform.position + v3_OutPosition);
                Part6Index2.getInstance().SetParent(gameObject.transform.gameObject);
                Part6Index2.getInstance().CreateView();
                uiCtrl.ObjectEaseDelay(Part6Index2.getInstance().GetObj(), transform.position + v3_InPosition, 0.2f);
                uiCtrl.Title_Cur2Sub();
                uiCtrl.showRankButton(false);
                uiCtrl.freshCurrentTitleWithHidde();
                break;
            // State 4 tells OnBack to reactivate the background and delete ShowOne's content when
            // leaving Part6Index11.
            case 4:
                //推荐页面
                mGameState = index;
                uiCtrl.ObjectEase(menuList[0].transform.parent.gameObject, transform.position + v3_OutPosition);
                Part6Index11.getInstance().SetParent(gameObject.transform.gameObject);
                Part6Index11.getInstance().CreateView();

                uiCtrl.ObjectEaseDelay(Part6Index11.getInstance().GetObj(), transform.position + v3_InPosition, 0.2f);
                uiCtrl.Title_Cur2Sub();
                uiCtrl.showRankButton(false);
                uiCtrl.freshCurrentTitleWithHidde();
                break;
            // Opens the BanOptionController view. Func, subscribed to its end event, brings the
            // main menu back when that view finishes.
            case 5:
                //设置
                mGameState = index;
                uiCtrl.ObjectEase(menuList[0].transform.parent.gameObject, transform.position + v3_OutPosition);
                // bLoad[1] marks the option view as opened; while it is set, another tap neither
                // reopens it nor adds another Func handler.
                if (!bLoad[1])
                {
                    Option = BanOptionController.Instance;
                    Option.In(Option.go_OptionView);
                    Option.myEndFunction += Func;
                    bLoad[1] = true;

                    uiCtrl.Title_Cur2Sub();
                    uiCtrl.showRankButton(false);
                    uiCtrl.freshCurrentTitleWithHidde();
                }
                // Clearing bLoad[2] marks the option view as open and not yet returned; Func,
                // HideOption and OnBack case 5 act only while it is false.
                bLoad[2] = false;
                break;
            case 6:
                mGameState = index;
                uiCtrl.ObjectEase(menuList[0].transform.parent.gameObject, transform.position + v3_OutPosition);
                Part6Index6.getInstance().SetParent(gameObject.transform.gameObject);
                Part6Index6.getInstance().CreateView();

                uiCtrl.ObjectEaseDelay(Part6Index6.getInstance().GetScrollList(0).transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                uiCtrl.Title_Cur2Sub();
                uiCtrl.showRankButton(false);
                uiCtrl.freshCurrentTitleWithHidde();
                break;
            // The raiders list view is created once, parented here and parked at the out position;
            // later visits reuse it until uiDidHiddenPart destroys it.
            case 7:
                //挂包
                mGameState = index;
                if (mGRView == null)
                {
                    mGRView = TALVENOGameRaidersView.CreateGRView();
                    mGRView.transform.parent = transform;
                    mGRView.transform.localPosition = v3_OutPosition;
                }
                // The raiders view moves the title and hides the top info bar. OnBack case 7 and
                // uiResetPart case 7 restore both.
                uiCtrl.Title_Position(1);
                uiCtrl.SetTopInfoActive(false);
                uiCtrl.ObjectEase(menuList[0].transform.parent.gameObject, transform.position + v3_OutPosition);
                uiCtrl.ObjectEaseDelay(mGRView.gameObject, transform.position + v3_InPosition, 0.2f);
                uiCtrl.Title_Cur2Sub();
                uiCtrl.freshCurrentTitleWithHidde();
                break;
            case 8:
                //绑定账号
                uiCtrl.ObjectEase(menuList[0].transform.parent.gameObject, transform.position + v3_OutPosition);
                // With taobaoFlag 0 this row opens the Part6Index10 list and stores state 9. Any
                // other flag opens the Part6Index9 input page as state 8, and OnGUI's first branch
                // drives its keyboard once the page reaches x 0.
                if (onApplicationLaunched.playerController.taobaoFlag == 0)
                {
                    mGameState = index + 1;
                    Part6Index10.getInstance().SetParent(gameObject.transform.gameObject);
                    Part6Index10.getInstance().CreateView();

                    uiCtrl.ObjectEaseDelay(Part6Index10.getInstance().GetScrollList(0).transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                    uiCtrl.Title_Cur2Sub();
                    uiCtrl.showRankButton(false);
                    uiCtrl.freshCurrentTitleWithHidde();
                }
                else
                {
                    mGameState = index;
                    Part6Index9.getInstance().SetParent(gameObject.transform.gameObject);
                    Part6Index9.getInstance().CreateView();


                    uiCtrl.ObjectEaseDelay(Part6Index9.getInstance().GetObj(), transform.position + v3_InPosition, 0.2f);
                    // SetkeyValue clears the input flags after 0.2 seconds, so OnGUI opens a fresh
                    // keyboard for this page.
                    StartCoroutine(SetkeyValue());
                    uiCtrl.Title_Cur2Sub();
                    uiCtrl.showRankButton(false);
                    uiCtrl.freshCurrentTitleWithHidde();
                }
                break;
            // Same Part6Index10 list as case 8 with taobaoFlag 0, stored as state 9.
            case 9:
                mGameState = index;
                uiCtrl.ObjectEase(menuList[0].transform.parent.gameObject, transform.position + v3_OutPosition);
                Part6Index10.getInstance().SetParent(gameObject.transform.gameObject);
                Part6Index10.getInstance().CreateView();

                uiCtrl.ObjectEaseDelay(Part6Index10.getInstance().GetScrollList(0).transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                uiCtrl.Title_Cur2Sub();
                uiCtrl.showRankButton(false);
                uiCtrl.freshCurrentTitleWithHidde();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 更新推送消息文字
    /// </summary>
    private void switchNotificationFlag()
    {
        // Does nothing if mAndroidPrefs has not been loaded by Start yet.
        if (mAndroidPrefs != null)
        {
            // XOR with 1 flips the flag: 1 becomes 0 and 0 becomes 1.
            mAndroidPrefs.notificationStatus ^= 1;
            // Saved under key 102, the same key Start loads and creates it with.
            SharedPrefs.getInstance().saveValue(mAndroidPrefs, 102, true);

            // The label and the Java call depend on the menu row existing, but the new flag is
            // saved either way.
            if (mNotificatoinObj != null)
            {
                if (mAndroidPrefs.notificationStatus == 1)
                {
                    mNotificatoinObj.transform.GetChild(0).GetComponent<MDSQYText>().text = StringsController.GetString(2230);
                    // Any exception from the Java bridge is swallowed, so the label and the saved
                    // flag change even if the activity call fails.
                    try
                    {
                        AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                        AndroidJavaObject jo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
                        jo.Call("onSwitchOnNotification");
                    }
                    catch (System.Exception)
                    {
                    }
                }
                else
                {
                    mNotificatoinObj.transform.GetChild(0).GetComponent<MDSQYText>().text = StringsController.GetString(2231);

                    try
                    {
                        AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                        AndroidJavaObject jo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
                        jo.Call("onSwitchOffNotification");
                    }
                    catch (System.Exception)
                    {
                    }
                }
            }
        }
    }

    /// <summary>
    /// After 0.2 seconds clears bInput, bReturn, bBtnDown and bDone together, so the next OnGUI
    /// pass that finds an input panel at x 0 opens a new keyboard and may send again.
    /// </summary>
    IEnumerator SetkeyValue()
    {
        yield return new WaitForSeconds(0.2f);
        bInput = bReturn = bBtnDown = bDone = false;
    }

    #region ================================= 子菜单点击事件 ==================================
    /// <summary>
    /// Slides Part6Index1's list 0 out, then brings list 1 in for index 0 or list 2 in for index 1;
    /// any other index leaves nothing sliding in. mGameState is not changed here.
    /// </summary>
    public void OnBtnClickIndex1_1(int index)
    {
        uiCtrl.ObjectEase(Part6Index1.getInstance().GetScrollList(0).transform.parent.gameObject, transform.position + v3_OutPosition);
        switch (index)
        {
            case 0:
                //我有体力
                uiCtrl.ObjectEaseDelay(Part6Index1.getInstance().GetScrollList(1).transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                break;
            case 1:
                //如何获得
                uiCtrl.ObjectEaseDelay(Part6Index1.getInstance().GetScrollList(2).transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                break;
            default:
                break;
        }
        uiCtrl.Title_Cur2Sub();
        uiCtrl.showRankButton(false);
        uiCtrl.freshCurrentTitleWithHidde();
    }

    /// <summary>
    /// For index 0, swaps Part6Index6's list 0 for its input object and runs SetkeyValue, so
    /// OnGUI's second branch opens a keyboard once the object sits at x 0. OnBack case 20 reverses
    /// this, and other indexes only refresh the title.
    /// </summary>
    public void OnBtnClickIndex2(int index)
    {
        switch (index)
        {
            case 0:
                //积分转金币
                uiCtrl.ObjectEase(Part6Index6.getInstance().GetScrollList(0).transform.parent.gameObject, transform.position + v3_OutPosition);
                uiCtrl.ObjectEaseDelay(Part6Index6.getInstance().GetObj(), transform.position + v3_InPosition, 0.2f);
                StartCoroutine(SetkeyValue());
                break;
            default:
                break;
        }
        uiCtrl.Title_Cur2Sub();
        uiCtrl.showRankButton(false);
        uiCtrl.freshCurrentTitleWithHidde();
    }

    /// <summary>
    /// Handles the buttons of the two input pages: 0 sends the Part6Index9 text with RequestTaoBao,
    /// 1 sends the Part6Index6 text with RequestSendPresentWith, and 2 leaves the Part6Index6 input
    /// panel.
    /// </summary>
    private void onBtnClick(int num)
    {
        switch (num)
        {
            case 0:
                //连接淘宝
                if (bDone && !bBtnDown)
                {
                    inputContent = Part6Index9.getInstance().GetObj().transform.GetChild(1).GetComponent<MDSQYText>().text;
                    TALVENONetController.netCtrlInstance.RegisterRespondMethod(ResponesTaobao);
                    TALVENONetController.netCtrlInstance.RequestTaoBao(inputContent);
                    Conntecting.ShowView(2036);
                    bBtnDown = true;
                }
                HideKeyboard();
                break;
            case 1:
                //战友召唤
                if (bDone && !bBtnDown)
                {
					// Child 5 of the Part6Index6 object is the label OnGUI's second branch copies
					// the keyboard text into.
					inputContent = Part6Index6.getInstance().GetObj().transform.GetChild(5).GetComponent<MDSQYText>().text;
                    Conntecting.ShowView(2036);
                    TALVENONetController.netCtrlInstance.RegisterRespondMethod(http_OnReceive);

                    TALVENONetController.netCtrlInstance.RequestSendPresentWith( iWeID, inputContent);

                    // Returns the object to the in position, away from the raised position OnGUI's
                    // second branch moved it to while typing.
                    uiCtrl.ObjectEase(Part6Index6.getInstance().GetObj(), transform.position + v3_InPosition);
                    bBtnDown = true; 
                } 
                HideKeyboard();
                break;
            case 2:
                // bReturn blocks OnGUI's send on keyboard done, and bBtnDown blocks this method's
                // own sends, until SetkeyValue clears them.
                bReturn = true;
                HideKeyboard();
                bBtnDown = true;
                mGameState = 6;
                uiCtrl.freshCurrentTitleWithHidde();
                uiCtrl.Title_Cur2Sub();
                // The target's y offset is the object's current world y instead of 0, so when this
                // part sits at y 0 the object leaves sideways from its raised height.
                Vector3 v = v3_OutPosition;
                v.y = Part6Index6.getInstance().GetObj().transform.position.y;
                uiCtrl.ObjectEase(Part6Index6.getInstance().GetObj(), transform.position + v);
                uiCtrl.ObjectEaseDelay(Part6Index6.getInstance().GetScrollList(0).transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Slides Part6Index7's list 0 out and brings list index + 1 in, so index 4 shows list 5.
    /// OnBack case 30 + index reverses the slide, and getTitle shows HelpName[index] for that
    /// state. Indexes outside 0-6 only slide list 0 out.
    /// </summary>
    public void OnHelpBtnClickIndex(int index)
    {
        uiCtrl.ObjectEase(Part6Index7.getInstance().GetScrollList(0).transform.parent.gameObject, transform.position + v3_OutPosition);


        switch (index)
        {
            case 0:
                uiCtrl.ObjectEaseDelay(Part6Index7.getInstance().GetScrollList(1).transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);

                break;
            case 1:
                uiCtrl.ObjectEaseDelay(Part6Index7.getInstance().GetScrollList(2).transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                break;
            case 2:
                uiCtrl.ObjectEaseDelay(Part6Index7.getInstance().GetScrollList(3).transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                break;
            case 3:
                uiCtrl.ObjectEaseDelay(Part6Index7.getInstance().GetScrollList(4).transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                break;
            case 4:

                uiCtrl.ObjectEaseDelay(Part6Index7.getInstance().GetScrollList(5).transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                break;
            case 5:
                uiCtrl.ObjectEaseDelay(Part6Index7.getInstance().GetScrollList(6).transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                break;
            case 6:
                uiCtrl.ObjectEaseDelay(Part6Index7.getInstance().GetScrollList(7).transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                break;
            default:
                break;
        }
        uiCtrl.Title_Cur2Sub();
        uiCtrl.showRankButton(false);
        uiCtrl.freshCurrentTitleWithHidde();
    }

    /// <summary>
    /// Indexes 0 and 1 replace Part6Index3's list 0 with list 1 or 2. Indexes 2 and 3 go one level
    /// deeper, replacing list 1 or list 2 with list 3. OnBack cases 40, 41, 50 and 51 reverse these
    /// steps, and any other index only refreshes the title.
    /// </summary>
    public void OnAdventureBtnClickIndex(int index)
    {
        switch (index)
        {
            case 0:
                uiCtrl.ObjectEase(Part6Index3.getInstance().GetScrollList(0).transform.parent.gameObject, transform.position + v3_OutPosition);
                uiCtrl.ObjectEaseDelay(Part6Index3.getInstance().GetScrollList(1).transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                break;
            case 1:
                uiCtrl.ObjectEase(Part6Index3.getInstance().GetScrollList(0).transform.parent.gameObject, transform.position + v3_OutPosition);
                uiCtrl.ObjectEaseDelay(Part6Index3.getInstance().GetScrollList(2).transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                break;
            case 2:
                uiCtrl.ObjectEase(Part6Index3.getInstance().GetScrollList(1).transform.parent.gameObject, transform.position + v3_OutPosition);
                uiCtrl.ObjectEaseDelay(Part6Index3.getInstance().GetScrollList(3).transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                break;
            case 3:
                uiCtrl.ObjectEase(Part6Index3.getInstance().GetScrollList(2).transform.parent.gameObject, transform.position + v3_OutPosition);
                uiCtrl.ObjectEaseDelay(Part6Index3.getInstance().GetScrollList(3).transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                break;
        }
        uiCtrl.Title_Cur2Sub();
        uiCtrl.showRankButton(false);
        uiCtrl.freshCurrentTitleWithHidde();
    }
    #endregion

    /// <summary>
    /// Reopens the option view only if HideOption ran while it was opened (bShowTianfu and
    /// bLoad[1]), subscribing Func again. bShowTianfu is cleared either way.
    /// </summary>
    public void ShowOption()
    {
        if (bShowTianfu && bLoad[1])
        {
            Option = BanOptionController.Instance;
            Option.In(Option.go_OptionView);
            Option.myEndFunction += Func;
        }
        bShowTianfu = false;
    }

    /// <summary>
    /// Sets bShowTianfu, which also keeps Func from returning to the menu and OnGUI from taking
    /// reset taps. The option view slides out only when case 5 opened it and it has not yet
    /// returned (bLoad[1] set, bLoad[2] clear).
    /// </summary>
    public void HideOption()
    {
        bShowTianfu = true;
        if (Option != null && bLoad[1] && !bLoad[2])
        {
            Option.Out();
        }
    }

    /// <summary>
    /// Parks every built menu list at the out position and asks Part6Index1, 2, 6, 7, 8, 9, 10 and
    /// 11 to reset theirs; Part6Index3, Part6Index4 and the raiders views are not moved here.
    /// </summary>
    void ResetPos()
    {
        for (int i = 0; i < menuList.Length; i++)
        {
            if (menuList[i] != null)
            {
                menuList[i].transform.parent.position = transform.position + v3_OutPosition;
            }
        }
        Part6Index1.getInstance().ResetPos();
        Part6Index2.getInstance().ResetPos();
        Part6Index6.getInstance().ResetPos();
        Part6Index7.getInstance().ResetPos();
        Part6Index8.getInstance().ResetPos();
        Part6Index9.getInstance().ResetPos();
        Part6Index10.getInstance().ResetPos();
        Part6Index11.getInstance().ResetPos();
    }

    /// <summary>
    /// Handler for the option view's end event. It returns to the top menu only while the option
    /// view is open and not hidden by HideOption, then sets bLoad[2], so repeated subscriptions
    /// from later opens do nothing after the first call.
    /// </summary>
    void Func()
    {
        if (!bLoad[2] && !bShowTianfu)
        {
            bLoad[1] = false;
            mGameState = -1;
            uiCtrl.freshCurrentTitleWithHidde();
            uiCtrl.Title_Cur2Super();
            uiCtrl.ObjectEaseDelay(menuList[0].transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
            bLoad[2] = true;
        }
    }

    /// <summary>
    /// Only deactivates the keyboard and keeps the reference, so OnGUI goes on copying its last
    /// text into the label.
    /// </summary>
    public void HideKeyboard()
    {
        if (keyBoard != null)
        {
            keyBoard.active = false;
        }
    }

    /// <summary>
    /// Unity can call OnGUI several times per frame, once per GUI event. bDone, bBtnDown and
    /// bMoveMail are what keep the keyboard from opening, and a request from going out, more than
    /// once per round. Only one of the three branches runs, with the Part6Index9 page checked
    /// first.
    /// </summary>
    void OnGUI()
    {
        // The exact x == 0 test means this branch runs only with the page at its in position and
        // this object at x 0, not while it is elsewhere mid-slide.
        if (Part6Index9.getInstance().GetCreateState(0) && Part6Index9.getInstance().GetObj().transform.position.x == 0)
        {
            // Opens a number-pad keyboard with empty text once per round; bDone stays set until
            // SetkeyValue or the ShowKeyboard reset tap clears it.
            if (!bDone)
            {
                inputContent = string.Empty;
                keyBoard = TouchScreenKeyboard.Open(inputContent, TouchScreenKeyboardType.NumberPad);
                bDone = true;
            }

            if (keyBoard != null)
            {
                // Copies the keyboard text into child 1 on every pass, so the label follows
                // typing, and onBtnClick case 0 reads the same label.
                Part6Index9.getInstance().GetObj().transform.GetChild(1).GetComponent<MDSQYText>().text = keyBoard.text;
                if (keyBoard.done)
                {
                    // On keyboard done, sends RequestTaoBao once with the label text; setting
                    // bBtnDown stops later passes from sending again while done stays true.
                    if (bDone && !bBtnDown)
                    {
                        inputContent = Part6Index9.getInstance().GetObj().transform.GetChild(1).GetComponent<MDSQYText>().text;
                        TALVENONetController.netCtrlInstance.RegisterRespondMethod(ResponesTaobao);
                        TALVENONetController.netCtrlInstance.RequestTaoBao(inputContent);
                        Conntecting.ShowView(2036);
                        bBtnDown = true;
                    }
                }
            } 
            // After a send (bBtnDown) and once its reply alert has been dismissed (bInput), a
            // mouse press on an object whose name starts with ShowKeyboard clears the flags, so
            // the next pass opens a new keyboard. RaycastAll checks every collider along the ray.
            if (bBtnDown && Input.GetMouseButtonDown(0) && bInput && !bShowTianfu)
            {
                Ray ray = Camera.mainCamera.ScreenPointToRay(Input.mousePosition);
                RaycastHit[] hits = Physics.RaycastAll(ray);
                foreach (RaycastHit hit in hits)
                {
                    if (hit.transform.name.StartsWith("ShowKeyboard"))
                    {
                        bBtnDown = false;
                        bDone = false;
                        bInput = false;
                    }
                }
            }
        }
        else if (Part6Index6.getInstance().GetCreateState(1) && Part6Index6.getInstance().GetObj().transform.position.x == 0)
        {
            // Raises the input object once per round; bMoveMail stops later passes from easing it
            // again.
            if (!bMoveMail)
            {
				// x stays 0 in this target, so the raised object still passes this branch's x == 0
				// test while the user types.
				Vector3 temp_v3_position = new Vector3(0f,5.3f,-6.259684f);
                uiCtrl.ObjectEase(Part6Index6.getInstance().GetObj(), transform.position
					                                                                    + temp_v3_position);

                bMoveMail = true;
            }
            // Each new round clears the child 5 label before opening a default keyboard.
            if (!bDone)
            {
                inputContent = string.Empty;
                Part6Index6.getInstance().GetObj().transform.GetChild(5).GetComponent<MDSQYText>().text = string.Empty;
                keyBoard = TouchScreenKeyboard.Open(inputContent, TouchScreenKeyboardType.Default);
                bDone = true;
            }

            if (keyBoard != null)
            {
                Part6Index6.getInstance().GetObj().transform.GetChild(5).GetComponent<MDSQYText>().text = keyBoard.text;
                if (keyBoard.done)
                {

                    // Sends RequestSendPresentWith once on keyboard done, unless onBtnClick case 2
                    // set bReturn while leaving the panel.
                    if (bDone && !bBtnDown && !bReturn)
                    {
                        inputContent = Part6Index6.getInstance().GetObj().transform.GetChild(5).GetComponent<MDSQYText>().text;
                        TALVENONetController.netCtrlInstance.RegisterRespondMethod(http_OnReceive);
                        TALVENONetController.netCtrlInstance.RequestSendPresentWith( iWeID, inputContent);
                        Conntecting.ShowView(2036);
                        bBtnDown = true;


                        // Moves the object back down to the in position once the request is sent.
                        uiCtrl.ObjectEase(Part6Index6.getInstance().GetObj(), transform.position + v3_InPosition);
                    }
                }
            }
            // Same reset tap as the first branch, but on names starting with Colloder; it also
            // clears bMoveMail so the next round raises the object again.
            if (bBtnDown && Input.GetMouseButtonDown(0) && bInput && !bShowTianfu)
            {
                Ray ray = Camera.mainCamera.ScreenPointToRay(Input.mousePosition);
                RaycastHit[] hits = Physics.RaycastAll(ray);
                foreach (RaycastHit hit in hits)
                {
                    if (hit.transform.name.StartsWith("Colloder"))
                    {
                        bMoveMail = false;
                        bBtnDown = false;
                        bDone = false;
                        bInput = false;
                    }
                }
            }
        }
        else if (Part6Index6.getInstance().GetCreateState(1))
        {
            // While the Part6Index6 object is parked at x 14.5, the x of v3_OutPosition, its child
            // 5 label is cleared.
            if (Part6Index6.getInstance().GetObj().transform.position.x == 14.5f)
            {
                Part6Index6.getInstance().GetObj().transform.GetChild(5).GetComponent<MDSQYText>().text = string.Empty;
            }
        }
    }

    /// <summary>
    /// Reply handler for RequestTaoBao, registered by onBtnClick case 0 and by OnGUI's first
    /// branch. It unregisters itself and hides the connecting view before reading the reply; only a
    /// TaobaoResponse produces an alert.
    /// </summary>
    private void ResponesTaobao(System.Object obj)
    {
        TALVENONetController.netCtrlInstance.DeleteRespondEventMethod(ResponesTaobao);//删除处理方法
        Conntecting.HiddenView();
        TaobaoResponse taobaoResponse = obj as TaobaoResponse;
        ExceptionResponse exceptionResponse = obj as ExceptionResponse;
        if (taobaoResponse != null)
        {
            // An ERROR status shows string 2017 instead of the reward summary.
            if (taobaoResponse.status == Response.ERROR)
            {
                if (!bShowMessage)
                {
                    string phoneformat= StringsController.GetString(2017);
                    string[] btnsTitle = new string[] {
                         phoneformat,
						StringsController.GetString(22),
                    };
                    TALVENOAlertView alertView = TALVENOAlertView.CreateAlertView(TALVENOAlertView.AlertViewType.SMALL, btnsTitle);
                    alertView.myAlertViewBehaviour += this.onBtnOk;
                    alertView.showView();
                    bShowMessage = true;
                }
            }
            else
            {
                if (!bShowMessage)
                {
                    int friendship = 0;
                    int coin = 0;
                    int stone = 0;
                    // Zero or negative amounts are treated as none and add no line to the message.
                    if (taobaoResponse.data.friendship > 0)
                    {
                        friendship = taobaoResponse.data.friendship;
                    }
                    if (taobaoResponse.data.coin > 0)
                    {
                        coin = taobaoResponse.data.coin;
                    }
                    if (taobaoResponse.data.stone > 0)
                    {
                        stone = taobaoResponse.data.stone;
                    }
                    // 得到的技能或宠物名称
                    string skills = string.Empty;
                    string pets = string.Empty;
                    int pieceIndex = 0;
                    // Each element of data.pet is listed as a skill when pet_num is 3000-4999 and
                    // as a pet when it is any other positive number. Null and non-positive entries
                    // add no name.
                    if (taobaoResponse.data.pet != null && taobaoResponse.data.pet.Length > 0)
                    {
                        foreach (Gambling g in taobaoResponse.data.pet)
                        {
                            if (g != null)
                            {
                                if (g.pet_num >= 3000 && g.pet_num < 5000)
                                {
                                    // 技能
                                    if (pieceIndex < taobaoResponse.data.pet.Length - 1)
                                    {
                                        skills += onApplicationLaunched.skillController.getSkill(g.pet_num).name + ",";
                                    }
                                    else
                                    {
                                        skills += onApplicationLaunched.skillController.getSkill(g.pet_num).name;
                                    }
                                }
                                else if (g.pet_num > 0)
                                {
                                    // 宠物
                                    if (pieceIndex < taobaoResponse.data.pet.Length - 1)
                                    {
                                        pets += onApplicationLaunched.petController.getPetDataFromNum(g.pet_num).name + ",";
                                    }
                                    else
                                    {
                                        pets += onApplicationLaunched.petController.getPetDataFromNum(g.pet_num).name;
                                    }
                                }
                            }
                            // pieceIndex counts every element, nulls included, so a comma follows
                            // each name except one taken from the last element of data.pet; pet
                            // numbers 120 then 121 give their two names joined by one comma.
                            pieceIndex++;
                        }
                    }

                    // The message starts with string 2018 and adds one line per reward present, in
                    // this order: friendship (prefix 46), coin (48), stone (47), skills (50), pets
                    // (49). For coin 500 with everything else zero, it is 2018's text, then 48's
                    // text followed by 500 and a newline.
                    string mailstatic = StringsController.GetString(2018);

                    if (friendship > 0)
                    {
                        mailstatic += StringsController.GetString(46) + friendship + "\n";
                    }
                    if (coin > 0)
                    {
                        mailstatic += StringsController.GetString(48) + coin + "\n";
                    }
                    if (stone > 0)
                    {
                        mailstatic += StringsController.GetString(47) + stone + "\n";
                    }
                    if (skills != string.Empty)
                    {
                        mailstatic += StringsController.GetString(50) + skills + "\n";
                    }
                    if (pets != string.Empty)
                    {
                        mailstatic += StringsController.GetString(49) + pets + "\n";
                    }
                    string[] btnsTitle =  new string[] 
                    {
                            mailstatic,
						    StringsController.GetString(22),
                    };
                    
                    TALVENOAlertView alertView = TALVENOAlertView.CreateAlertView(TALVENOAlertView.AlertViewType.SMALL, btnsTitle);
                    // Both outcomes close through onBtnOk, which re-arms the alert guard and the
                    // reset tap.
                    alertView.myAlertViewBehaviour += this.onBtnOk;
                    alertView.showView();
                    bShowMessage = true;
                }
            }
        }
        else if (exceptionResponse != null)
        {

        }
    }

    // 挂包
    private Raiders mRaiders;
    /// <summary>
    /// Keeps the selection for getTitle, which shows mRaiders.King_Title in states 52 and 53.
    /// </summary>
    public void SelectRaiders(Raiders raiders)
    {
        mRaiders = raiders;
        // KingID 1 opens the description view and KingID 2 the how-to-strengthen list; each is
        // created once and parked at the out position before its first slide in.
        if (raiders.KingID == 1)
        {
            if (mGRmvDesView == null)
            {
                mGRmvDesView = SQYGRMainViewDes.CreateGRMainView();
                mGRmvDesView.transform.parent = transform;
                mGRmvDesView.transform.localPosition = v3_OutPosition;
            }

            // mGRView is created only in OnClickIndex case 7, so this expects that page to have
            // been opened first.
            uiCtrl.ObjectEase(mGRView.gameObject, transform.position + v3_OutPosition);
            uiCtrl.ObjectEaseDelay(mGRmvDesView.gameObject, transform.position + v3_InPosition, 0.2f);

            mGameState = 52;
        }
        else if (raiders.KingID == 2)
        {
            if (mGRHowStrongView == null)
            {
                mGRHowStrongView = SQYGRHowToStrong.CreateStrongView();
                mGRHowStrongView.transform.parent = transform;
                mGRHowStrongView.transform.localPosition = v3_OutPosition;
            }
            // The list is refreshed from King_Include on every selection, because the view is
            // reused across selections.
            mGRHowStrongView.FreshUI(raiders.King_Include);
            uiCtrl.ObjectEase(mGRView.gameObject, transform.position + v3_OutPosition);
            uiCtrl.ObjectEaseDelay(mGRHowStrongView.gameObject, transform.position + v3_InPosition, 0.2f);

            mGameState = 53;
        }
        // Any other KingID changes no view and leaves mGameState as it was; only the title is
        // refreshed.
        uiCtrl.Title_Cur2Sub();
        uiCtrl.freshCurrentTitleWithHidde();
    }

    /// <summary>
    /// Opens the detail view for one item as state 54; OnBack returns to state 53 and the
    /// how-to-strengthen list.
    /// </summary>
    public void SelectHowStrongItem(RaidersItem ri)
    {
        if (mStrongItemView == null)
        {
            mStrongItemView = SQYGRStrongItemView.CreateStrongItemView();
            mStrongItemView.transform.parent = transform;
        }
        // Parked at the out position on every call, even when reused, so each open slides in from
        // the same place.
        mStrongItemView.transform.localPosition = v3_OutPosition;
        mStrongItemView.FreshUIWithRaiderItem(ri);
        // mGRHowStrongView exists only after SelectRaiders with KingID 2, so this expects that
        // list to be on screen.
        uiCtrl.ObjectEase(mGRHowStrongView.gameObject, transform.position + v3_OutPosition);
        uiCtrl.ObjectEaseDelay(mStrongItemView.gameObject, transform.position + v3_InPosition, 0.2f);

        mGameState = 54;
        uiCtrl.Title_Cur2Sub();
        uiCtrl.freshCurrentTitleWithHidde();
    }
    #region ================================= 接口函数 ==================================

    // 通用回调函数
    private void onBtnOk(MDAlertBehaviour ab, MDBaseAlertView alertView)
    {
        // Same two-step close as OnBtnMail. Hiding starts on OK; once the view is hidden it is
        // destroyed, bShowMessage is cleared so the next reply can show an alert, and bInput arms
        // OnGUI's reset tap.
        if (ab == MDAlertBehaviour.CLICK_OK)
        {
            alertView.hiddenView();
        }
        else if (ab == MDAlertBehaviour.VIEW_DID_HIDDEN)
        {
            Destroy(alertView.gameObject);
            bShowMessage = false;
            bInput = true;
        }
    }

    // 返回上一级菜单目录
    public override int OnBack()
    {
        // Steps back from the page named by mGameState. First-level pages return to the top menu
        // (-1), and deeper pages go to a parent code: 11 and 12 to 0, 40 and 41 to 2, 50 to 40, 51
        // to 41, 54 to 53, 10000 to 3. Unlisted states, -1 included, do nothing.
        switch (mGameState)
        {
            // Rewrites the label and icon under menuList[0].transform.GetChild(1).GetChild(0) to
            // match the saved account. LoginType 0 gives Name[9] with mesh 30, other types give
            // Name[0] with mesh 10, and with no saved account they are left unchanged.
            case 0:
                AccountData a = AccountManager.getInstance().loadAccountInfo();
                if (a != null)
                {
                    if (a.LoginType == 0)
                    {
                        GameObject parent = menuList[0].transform.GetChild(1).GetChild(0).gameObject;
                        parent.transform.GetChild(0).GetComponent<MDSQYText>().text = Name[Name.Length - 2];
                        parent.transform.GetChild(1).GetChild(0).GetComponent<SQYFBXSprite>().SetMeshWithIndex(30);
                    }
                    else
                    {
                        GameObject parent = menuList[0].transform.GetChild(1).GetChild(0).gameObject;
                        parent.transform.GetChild(0).GetComponent<MDSQYText>().text = Name[0];
                        parent.transform.GetChild(1).GetChild(0).GetComponent<SQYFBXSprite>().SetMeshWithIndex(10);
                    }
                }

                mGameState = -1;
                uiCtrl.freshCurrentTitleWithHidde();
                uiCtrl.Title_Cur2Super();
                uiCtrl.ObjectEase(Part6Index1.getInstance().GetScrollList(0).transform.parent.gameObject, transform.position + v3_OutPosition);
                uiCtrl.ObjectEaseDelay(menuList[0].transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                break;
            case 2:
                mGameState = -1;
                uiCtrl.freshCurrentTitleWithHidde();
                uiCtrl.Title_Cur2Super();
                uiCtrl.ObjectEase(Part6Index2.getInstance().GetObj(), transform.position + v3_OutPosition);
                uiCtrl.ObjectEaseDelay(menuList[0].transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                break;
            case 3:
                mGameState = -1;
                uiCtrl.freshCurrentTitleWithHidde();
                uiCtrl.Title_Cur2Super();
                uiCtrl.ObjectEase(Part6Index3.getInstance().GetScrollList(0).transform.parent.gameObject, transform.position + v3_OutPosition);
                uiCtrl.ObjectEaseDelay(menuList[0].transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                break;
            case 4:
                mGameState = -1;
                uiCtrl.freshCurrentTitleWithHidde();
                uiCtrl.Title_Cur2Super();

                // The background is reactivated and ShowOne's content deleted before Part6Index11
                // slides out.
                SQYUIController.uiCtrlInstance.SetBackgroundActive(true, 0.3f);
                ShowOne.soInstance.DeleteShowOne();
                uiCtrl.ObjectEase(Part6Index11.getInstance().GetObj(), transform.position + v3_OutPosition);

                uiCtrl.ObjectEaseDelay(menuList[0].transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                break;
            case 5:
                // Acts only while the option view is open. bLoad[2] is set before Option.Out, so
                // any later Func call finds it set and does not ease the menu in a second time.
                if (!bLoad[2])
                {
                    mGameState = -1;
                    uiCtrl.freshCurrentTitleWithHidde();
                    uiCtrl.Title_Cur2Super();
                    bLoad[1] = false;
                    bLoad[2] = true;
                    if (Option != null)
                    {
                        Option.Out();
                    }
                    uiCtrl.ObjectEaseDelay(menuList[0].transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                }
                break;
            case 6:
                mGameState = -1;
                uiCtrl.freshCurrentTitleWithHidde();
                uiCtrl.Title_Cur2Super();
                uiCtrl.ObjectEase(Part6Index6.getInstance().GetScrollList(0).transform.parent.gameObject, transform.position + v3_OutPosition);
                uiCtrl.ObjectEaseDelay(menuList[0].transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                break;
            // Restores the title position and top info bar that OnClickIndex case 7 changed.
            case 7:
                mGameState = -1;
                uiCtrl.Title_Position(0);
                uiCtrl.SetTopInfoActive(true);
                uiCtrl.freshCurrentTitleWithHidde();
                uiCtrl.Title_Cur2Super();
                uiCtrl.ObjectEase(mGRView.gameObject, transform.position + v3_OutPosition);
                uiCtrl.ObjectEaseDelay(menuList[0].transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                break;
            case 8:
                if (onApplicationLaunched.playerController.taobaoFlag == 0)
                {
                    mGameState = -1;
                    uiCtrl.freshCurrentTitleWithHidde();
                    uiCtrl.Title_Cur2Super();
                    uiCtrl.ObjectEase(Part6Index8.getInstance().GetObj(), transform.position + v3_OutPosition);
                    uiCtrl.ObjectEaseDelay(menuList[0].transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                }
                else
                {
                    mGameState = -1;
                    uiCtrl.freshCurrentTitleWithHidde();
                    uiCtrl.Title_Cur2Super();
                    // bBtnDown stops OnGUI from sending if the keyboard reports done while the
                    // page slides away.
                    bBtnDown = true;
                    HideKeyboard();

                    uiCtrl.ObjectEase(Part6Index9.getInstance().GetObj(), transform.position + v3_OutPosition);
                    uiCtrl.ObjectEaseDelay(menuList[0].transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                }
                break;
            case 9:
                if (onApplicationLaunched.playerController.taobaoFlag == 0)
                {
                    mGameState = -1;
                    uiCtrl.freshCurrentTitleWithHidde();
                    uiCtrl.Title_Cur2Super();
                    uiCtrl.ObjectEase(Part6Index10.getInstance().GetScrollList(0).transform.parent.gameObject, transform.position + v3_OutPosition);
                    uiCtrl.ObjectEaseDelay(menuList[0].transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                }
                else
                {
                    mGameState = -1;
                    uiCtrl.freshCurrentTitleWithHidde();
                    uiCtrl.Title_Cur2Super();
                    uiCtrl.ObjectEase(Part6Index10.getInstance().GetScrollList(0).transform.parent.gameObject, transform.position + v3_OutPosition);
                    uiCtrl.ObjectEaseDelay(menuList[0].transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                }
                break;
            case 10:
                mGameState = -1;
                uiCtrl.freshCurrentTitleWithHidde();
                uiCtrl.Title_Cur2Super();
                uiCtrl.ObjectEase(Part6Index10.getInstance().GetScrollList(0).transform.parent.gameObject, transform.position + v3_OutPosition);
                uiCtrl.ObjectEaseDelay(menuList[0].transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                break;
            case 11:
                //我有体力
                mGameState = 0;
                uiCtrl.freshCurrentTitleWithHidde();
                uiCtrl.Title_Cur2Sub();
                uiCtrl.ObjectEase(Part6Index1.getInstance().GetScrollList(1).transform.parent.gameObject, transform.position + v3_OutPosition);
                uiCtrl.ObjectEaseDelay(Part6Index1.getInstance().GetScrollList(0).transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                break;
            case 12:
                //如何获得
                mGameState = 0;
                uiCtrl.freshCurrentTitleWithHidde();
                uiCtrl.Title_Cur2Sub();
                uiCtrl.ObjectEase(Part6Index1.getInstance().GetScrollList(2).transform.parent.gameObject, transform.position + v3_OutPosition);
                uiCtrl.ObjectEaseDelay(Part6Index1.getInstance().GetScrollList(0).transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                break;
            // Returns from the Part6Index6 input object to its list 0, hiding the keyboard and
            // blocking sends as onBtnClick case 2 does; y again comes from the object's current
            // height.
            case 20:
                //积分转金币
                mGameState = 6;
                uiCtrl.freshCurrentTitleWithHidde();
                uiCtrl.Title_Cur2Sub();
                Vector3 pos = v3_OutPosition;
                bBtnDown = true;
                HideKeyboard();
                pos.y = Part6Index6.getInstance().GetObj().transform.position.y;
                uiCtrl.ObjectEase(Part6Index6.getInstance().GetObj(), transform.position + pos);
                uiCtrl.ObjectEaseDelay(Part6Index6.getInstance().GetScrollList(0).transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                break;
            case 30:
                mGameState = 6;
                uiCtrl.freshCurrentTitleWithHidde();
                uiCtrl.Title_Cur2Sub();
                uiCtrl.ObjectEase(Part6Index7.getInstance().GetScrollList(1).transform.parent.gameObject, transform.position + v3_OutPosition);
                uiCtrl.ObjectEaseDelay(Part6Index7.getInstance().GetScrollList(0).transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                break;
            case 31:
                mGameState = 6;
                uiCtrl.freshCurrentTitleWithHidde();
                uiCtrl.Title_Cur2Sub();
                uiCtrl.ObjectEase(Part6Index7.getInstance().GetScrollList(2).transform.parent.gameObject, transform.position + v3_OutPosition);
                uiCtrl.ObjectEaseDelay(Part6Index7.getInstance().GetScrollList(0).transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                break;
            case 32:
                mGameState = 6;
                uiCtrl.Title_Cur2Sub();
                uiCtrl.ObjectEase(Part6Index7.getInstance().GetScrollList(3).transform.parent.gameObject, transform.position + v3_OutPosition);
                uiCtrl.ObjectEaseDelay(Part6Index7.getInstance().GetScrollList(0).transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                break;
            case 33:
                mGameState = 6;
                uiCtrl.freshCurrentTitleWithHidde();
                uiCtrl.Title_Cur2Sub();
                uiCtrl.ObjectEase(Part6Index7.getInstance().GetScrollList(4).transform.parent.gameObject, transform.position + v3_OutPosition);
                uiCtrl.ObjectEaseDelay(Part6Index7.getInstance().GetScrollList(0).transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                break;
            case 34:
                mGameState = 6;
                uiCtrl.freshCurrentTitleWithHidde();
                uiCtrl.Title_Cur2Sub();
                uiCtrl.ObjectEase(Part6Index7.getInstance().GetScrollList(5).transform.parent.gameObject, transform.position + v3_OutPosition);
                uiCtrl.ObjectEaseDelay(Part6Index7.getInstance().GetScrollList(0).transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                break;
            case 35:
                mGameState = 6;
                uiCtrl.freshCurrentTitleWithHidde();
                uiCtrl.Title_Cur2Sub();
                uiCtrl.ObjectEase(Part6Index7.getInstance().GetScrollList(6).transform.parent.gameObject, transform.position + v3_OutPosition);
                uiCtrl.ObjectEaseDelay(Part6Index7.getInstance().GetScrollList(0).transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                break;
            case 36:
                mGameState = 6;
                uiCtrl.freshCurrentTitleWithHidde();
                uiCtrl.Title_Cur2Sub();
                uiCtrl.ObjectEase(Part6Index7.getInstance().GetScrollList(7).transform.parent.gameObject, transform.position + v3_OutPosition);
                uiCtrl.ObjectEaseDelay(Part6Index7.getInstance().GetScrollList(0).transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                break;
            // 40 and 41 undo OnAdventureBtnClickIndex 0 and 1, bringing Part6Index3's list 0 back
            // as state 2.
            case 40:
                mGameState = 2;
                uiCtrl.freshCurrentTitleWithHidde();
                uiCtrl.Title_Cur2Sub();
                uiCtrl.ObjectEase(Part6Index3.getInstance().GetScrollList(1).transform.parent.gameObject, transform.position + v3_OutPosition);
                uiCtrl.ObjectEaseDelay(Part6Index3.getInstance().GetScrollList(0).transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                break;
            case 41:
                mGameState = 2;
                uiCtrl.freshCurrentTitleWithHidde();
                uiCtrl.Title_Cur2Sub();
                uiCtrl.ObjectEase(Part6Index3.getInstance().GetScrollList(2).transform.parent.gameObject, transform.position + v3_OutPosition);
                uiCtrl.ObjectEaseDelay(Part6Index3.getInstance().GetScrollList(0).transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                break;
            // 50 and 51 undo OnAdventureBtnClickIndex 2 and 3, moving list 3 out and bringing back
            // list 1 (state 40) or list 2 (state 41).
            case 50:
                mGameState = 40;
                uiCtrl.freshCurrentTitleWithHidde();
                uiCtrl.Title_Cur2Sub();
                uiCtrl.ObjectEase(Part6Index3.getInstance().GetScrollList(3).transform.parent.gameObject, transform.position + v3_OutPosition);
                uiCtrl.ObjectEaseDelay(Part6Index3.getInstance().GetScrollList(1).transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                break;
            case 51:
                mGameState = 41;
                uiCtrl.freshCurrentTitleWithHidde();
                uiCtrl.Title_Cur2Sub();
                uiCtrl.ObjectEase(Part6Index3.getInstance().GetScrollList(3).transform.parent.gameObject, transform.position + v3_OutPosition);
                uiCtrl.ObjectEaseDelay(Part6Index3.getInstance().GetScrollList(2).transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                break;
            // Leaves the raiders description or strengthen view and brings the raiders list back
            // in.
            case 52:
                mGameState = 6;
                uiCtrl.freshCurrentTitleWithHidde();
                uiCtrl.Title_Cur2Sub();
                uiCtrl.ObjectEase(mGRmvDesView.gameObject, transform.position + v3_OutPosition);
                uiCtrl.ObjectEaseDelay(mGRView.gameObject, transform.position + v3_InPosition, 0.2f);
                break;
            case 53:
                mGameState = 6;
                uiCtrl.freshCurrentTitleWithHidde();
                uiCtrl.Title_Cur2Sub();
                uiCtrl.ObjectEase(mGRHowStrongView.gameObject, transform.position + v3_OutPosition);
                uiCtrl.ObjectEaseDelay(mGRView.gameObject, transform.position + v3_InPosition, 0.2f);
                break;
            // Returns from the item detail to the strengthen list, the state SelectRaiders set for
            // KingID 2.
            case 54:
                mGameState = 53;
                uiCtrl.freshCurrentTitleWithHidde();
                uiCtrl.Title_Cur2Sub();
                uiCtrl.ObjectEase(mStrongItemView.gameObject, transform.position + v3_OutPosition);
                uiCtrl.ObjectEaseDelay(mGRHowStrongView.gameObject, transform.position + v3_InPosition, 0.2f);
                break;
            // Closes the detail page below page 3: the bottom bar and background come back,
            // Part6Index4.bShow is cleared, any QGPetInformation is destroyed, and Part6Index4
            // eases back in as state 3.
            case 10000:
                //小精灵介绍界面退回到上一级菜单图鉴
                //设置底部菜单栏
                uiCtrl.SetBottomActive(true);
                Part6Index4.getInstance().bShow = false;
                SQYUIController.uiCtrlInstance.SetBackgroundActive(true, 0.3f);
                ShowOne.soInstance.ClearShowOne();
                if (QGPetInformation.me != null)
                {
                    QGPetInformation.me.destory();
                }
                mGameState = 3;
                uiCtrl.freshCurrentTitleWithHidde();
                uiCtrl.Title_Cur2Sub();
                uiCtrl.ObjectEaseDelay(Part6Index4.getInstance().GetObj(), transform.position + v3_InPosition, 0.2f);
                break;
            default:
                break;
        }
        // OnBack returns 0 for every state; uiResetPart returns 1.
        return 0;
    }

    // 获得当前菜单目录的标题名称
    public override string getTitle()
    {
        // States 0-9 map to Name. For state 0, LoginType 0 gives Name[Name.Length - 2], i.e.
        // Name[9], and any other login type gives Name[0]; with no saved account nothing is
        // returned here and the fallback string 1276 is used. State 6, for example, returns
        // Name[6], loaded from ID 2073.
        if (mGameState > -1 && mGameState < 10)
        {
            if (mGameState == 0)
            {
                AccountData a = AccountManager.getInstance().loadAccountInfo();
                if (a != null)
                {
                    if (a.LoginType == 0)
                    {
                        return Name[Name.Length - 2];
                    }
                    else
                    {
                        return Name[mGameState];
                    }
                }
            }
            else
            {
                return Name[mGameState];
            }
        }
        else if (mGameState > 9 && mGameState < 20)
        {
            //体力进阶品
            return RewardName[mGameState - 10];
        }
        else if (mGameState == 20)
        {
            // State 20, the Part6Index6 input panel, uses InfoName[2], loaded from ID 2081.
            return InfoName[2];
        }
        else if (mGameState >= 30 && mGameState < 37)
        {
            // States 30-36 map onto HelpName by offset; state 34 returns HelpName[4], loaded from
            // ID 2086.
            return HelpName[mGameState - 30];
        }
        else if (mGameState >= 40 && mGameState < 42)
        {
            //活动
            return AdventureName[mGameState - 40];
        }
        else if (mGameState == 50)
        {
            //stage BOSS
            return AdventureBossList[Part6Index3.getInstance().GetBossIndex()].floorName;
        }
        else if (mGameState == 51)
        {
            //stage Event
            return AdventureCommonList[Part6Index3.getInstance().GetCommonIndex()].floorName;
        }
        else if (mGameState == 52 || mGameState == 53)
        {
            // mRaiders is the selection stored by SelectRaiders, so this expects SelectRaiders to
            // have run.
            return mRaiders.King_Title;
        }
        else if (mGameState == 54)
        {
            // The item view supplies its own title after FreshUIWithRaiderItem.
            return mStrongItemView.TitleName();
        }
        else if (mGameState == 10000)
        {
            // State 10000 shows the name of the Part6Index4 instance.
            return Part6Index4.getInstance().name;
        }
        // The top menu (-1) and any code without a case fall back to string 1276.
        return StringsController.GetString(1276);
    }

    // 菜单将要显示时的处理函数
    public override void uiWillShowPart()
    {
        // On a show with the menu already built, every child of this object is destroyed. Unity
        // defers Destroy to the end of the frame, so the child count and indexes stay valid while
        // this loop runs.
        if (menuList[0] != null)
        {
            for (int i = 0; i < gameObject.transform.GetChildCount(); i++)
            {
                Destroy(gameObject.transform.GetChild(i).gameObject);
            }
        }

        gameObject.SetActiveRecursively(true);
        // bLoad[0] is cleared only in uiDidHiddenPart, so after a full hide the menu is rebuilt
        // with the current taobaoFlag, account and notification label.
        if (!bLoad[0])
        {
            GameObject prefabtemp = (GameObject)Instantiate(PartItem);
            prefabtemp.transform.parent = gameObject.transform;
            // The scroll view is the first child of the PartItem instance, so
            // menuList[0].transform.parent is the object every menu slide moves.
            TALVENOScrollView sls = prefabtemp.transform.GetChild(0).GetComponent<TALVENOScrollView>();
            menuList[0] = sls;
            int i;
            // Row 0's label follows the saved notification flag, 1 giving string 2230 and any
            // other value 2231; these are the strings switchNotificationFlag writes.
            if (mAndroidPrefs != null)
            {
                if (mAndroidPrefs.notificationStatus == 1)
                {
                    Name[0] = StringsController.GetString(2230);
                }
                else
                {
                    Name[0] = StringsController.GetString(2231);
                }
            }
            // Builds rows for Name[0] to Name[Name.Length - 2], 0 to 9 with 11 names; row 3 is
            // never built, and each row's GameObject is named after its index.
            for (i = 0; i < Name.Length - 1; i++)
            {
                //优先级 跳过"新人导航"
                if (i == 3)
                {
                    continue;
                }
                // With taobaoFlag 0 row Name.Length - 3, row 8, is also left out, leaving rows 0,
                // 1, 2, 4, 5, 6, 7 and 9.
                if (onApplicationLaunched.playerController.taobaoFlag == 0)
                {
                    //屏蔽积分转金币
                    if (i == Name.Length - 3)
                    { continue; }
                    GameObject pObj = (GameObject)Instantiate(Item);
                    pObj.name = i.ToString();
                    if (i == 0)
                    {
                        // Only this branch stores row 0 in mNotificatoinObj, so
                        // switchNotificationFlag relabels it only when the menu was built with
                        // taobaoFlag 0.
                        mNotificatoinObj = pObj;
                        pObj.transform.GetChild(0).GetComponent<MDSQYText>().text = Name[i];
                        AccountData account = AccountManager.getInstance().loadAccountInfo();
                        if (account != null)
                        {
                            if (account.LoginType != 0)
                            {
                                pObj.transform.GetChild(0).GetComponent<MDSQYText>().text = Name[i];
                            }
                        }
                    }
                    else
                    {
                        pObj.transform.GetChild(0).GetComponent<MDSQYText>().text = Name[i];
                    }
                    // Rows 1-7 use mesh index i and row 9 uses mesh 10. Row 0 uses mesh 30 for
                    // LoginType 0 and 10 for other types, and keeps the prefab's icon when no
                    // account is saved.
                    if (i != 0)
                    {
                        if (i < 8)
                        {
                            pObj.transform.GetChild(1).GetChild(0).GetComponent<SQYFBXSprite>().SetMeshWithIndex(i);
                        }
                        else
                        {
                            pObj.transform.GetChild(1).GetChild(0).GetComponent<SQYFBXSprite>().SetMeshWithIndex(i + 1);
                        }
                    }
                    else
                    {
                        AccountData account = AccountManager.getInstance().loadAccountInfo();
                        if (account != null)
                        {
                            if (account.LoginType == 0)
                            {
                                pObj.transform.GetChild(1).GetChild(0).GetComponent<SQYFBXSprite>().SetMeshWithIndex(30);
                            }
                            else
                            {
                                pObj.transform.GetChild(1).GetChild(0).GetComponent<SQYFBXSprite>().SetMeshWithIndex(10);
                            }
                        }
                    }
                    menuList[0].AddScrollItem(pObj);
                    // Slot index: c is i, minus one for rows past 2, minus one more for rows past
                    // 8. Row 4 goes to slot 3, row 7 to slot 6 and row 9 to slot 7, so the eight
                    // rows fill slots 0-7 with no gap.
                    int c = i;
                    if (i > 2) c--;
                    if (i < Name.Length - 3)
                    {
                        pObj.transform.position = menuList[0].GetPos(c);
                    }
                    else if (i > Name.Length - 3)
                    {
                        pObj.transform.position = menuList[0].GetPos(c - 1);
                    }
                }
                else
                {
                    // With any other taobaoFlag, rows 0-9 except 3 are built. Row 0's label is set
                    // only for a saved account with a LoginType other than 0; otherwise it keeps
                    // the prefab's text.
                    GameObject pObj = (GameObject)Instantiate(Item);
                    pObj.name = i.ToString();
                    if (i == 0)
                    {
                        AccountData account = AccountManager.getInstance().loadAccountInfo();
                        if (account != null)
                        {
                            if (account.LoginType != 0)
                            {
                                pObj.transform.GetChild(0).GetComponent<MDSQYText>().text = Name[i];
                            }
                        }
                    }
                    else
                    {
                        pObj.transform.GetChild(0).GetComponent<MDSQYText>().text = Name[i];
                    }
                    if (i != 0)
                    {
                        // Rows 1-6 use mesh index i and rows 7-9 use i + 1, so row 7 shows mesh 8
                        // and row 9 shows mesh 10.
                        if (i < 7)
                        {
                            pObj.transform.GetChild(1).GetChild(0).GetComponent<SQYFBXSprite>().SetMeshWithIndex(i);
                        }
                        else
                        {
                            pObj.transform.GetChild(1).GetChild(0).GetComponent<SQYFBXSprite>().SetMeshWithIndex(i + 1);
                        }
                    }
                    else
                    {
                        AccountData account = AccountManager.getInstance().loadAccountInfo();
                        if (account != null)
                        {
                            if (account.LoginType == 0)
                            {
                                pObj.transform.GetChild(1).GetChild(0).GetComponent<SQYFBXSprite>().SetMeshWithIndex(30);
                            }
                            else
                            {
                                pObj.transform.GetChild(1).GetChild(0).GetComponent<SQYFBXSprite>().SetMeshWithIndex(10);
                            }
                        }
                    }
                    menuList[0].AddScrollItem(pObj);
                    int c = i;
                    // Slots close the gap left by skipped row 3: rows past 2 use i - 1 (row 9 uses
                    // slot 8).
                    if (i > 2) c--;
                    pObj.transform.position = menuList[0].GetPos(c);
                }
            }
            // Marks the menu as built so later shows skip this block until uiDidHiddenPart clears
            // the flag.
            bLoad[0] = true;
        }
        // Runs on every show, built or not: the menu is placed at the in position and the scroll
        // view's first child is hidden. OnClickIndex is subscribed to taps and the height
        // refreshed before the title switches to the top level.
        menuList[0].transform.parent.localPosition = v3_InPosition;
        menuList[0].transform.transform.transform.gameObject.transform.GetChild(0).transform.gameObject.SetActiveRecursively(false);

        menuList[0].myOnTapDeletate += OnClickIndex;
        menuList[0].UpdateHeight(true);
        uiCtrl.Title_Cur2Super();
    }

    // 菜单在退出时的处理函数
    public override void uiWillHiddenPart()
    {
        // Undoes the title position and hidden top bar set by OnClickIndex case 7, in case the
        // part is left from a raiders page.
        uiCtrl.Title_Position(0);
        uiCtrl.SetTopInfoActive(true);
        uiCtrl.Title_Cur2Super();
        HideKeyboard();
        // Marks the option view as closed before Out, so Func, HideOption and OnBack case 5 treat
        // it as returned.
        bLoad[1] = false;
        bLoad[2] = true;
        bShowTianfu = false;
        keyBoard = null;
        if (Option != null)
        {
            Option.Out();
        }
    }

    // 菜单完全退出时的处理函数
    public override void uiDidHiddenPart()
    {
        // Full teardown after the part has finished hiding: the state goes back to -1, and every
        // sub-view list is parked before the children are destroyed further down.
        mGameState = -1;
        ResetPos();
        bLoad[1] = false;
        bShowTianfu = false;
        keyBoard = null;
        if (Option != null)
        {
            Option.Out();
        }
        SQYUIController.uiCtrlInstance.SetBackgroundActive(true, 0.3f);
        ShowOne.soInstance.DeleteShowOne();
        gameObject.SetActiveRecursively(false);
        TALVENOMemoryManager.Shared().ReleaseObjects(6666);
        if (QGPetInformation.me != null)
        {
            QGPetInformation.me.destory();
        }
        // Clearing every bLoad slot lets the next uiWillShowPart rebuild the menu and OnClickIndex
        // case 5 reopen the option view.
        for (int i = 0; i < bLoad.Length; i++)
        {
            bLoad[i] = false;
        }
        // After this frame menuList[0] compares equal to null under Unity's overloaded ==, so the
        // next uiWillShowPart skips its destroy loop and, with bLoad[0] cleared, builds a fresh
        // menu.
        if (menuList[0] != null)
        {
            menuList[0].transform.parent.localPosition = v3_InPosition;
            for (int i = 0; i < gameObject.transform.GetChildCount(); i++)
            {
                Destroy(gameObject.transform.GetChild(i).gameObject);
            }
        }

        // Each raiders view is parked and then destroyed. Its field then compares equal to null,
        // so OnClickIndex case 7, SelectRaiders and SelectHowStrongItem create new ones on next
        // use.
        if (mGRmvDesView != null)
        {
            mGRmvDesView.transform.localPosition = v3_OutPosition;
            SafeDestroyComponentGO(mGRmvDesView);
        }
        if (mGRHowStrongView != null)
        {
            mGRHowStrongView.transform.localPosition = v3_OutPosition;
            SafeDestroyComponentGO(mGRHowStrongView);
        }
        if (mGRView != null)
        {
            mGRView.transform.localPosition = v3_OutPosition;
            SafeDestroyComponentGO(mGRView);
        }
        if (mStrongItemView != null)
        {
            mStrongItemView.transform.localPosition = v3_OutPosition;
            SafeDestroyComponentGO(mStrongItemView);
        }
    }

    /// <summary>
    /// Destroys the GameObject and the component for each argument that is a Component; other
    /// objects and nulls are skipped.
    /// </summary>
    private void SafeDestroyComponentGO(params System.Object[] css)
    {
        foreach (System.Object cs in css)
        {
            UnityEngine.Component gcs = cs as Component;
            if (gcs != null)
            {
                Destroy(gcs.gameObject);
                Destroy(gcs);
                // Clearing gcs changes only the loop variable, not the caller's field; the field
                // is left to Unity's destroyed-object null comparison.
                gcs = null;
            }
        }
    }

    // 菜单已经显示时的处理函数
    public override void uiDidShowPart()
    {
    }

    // 复位动作
    public void RestMenuState()
    {
        // Runs one OnBack step, so from a deep page this moves up one level and not all the way to
        // the top menu.
        OnBack();
    }

    // 重置函数
    public override int uiResetPart()
    {
        // Unlike OnBack, every handled state returns straight to the top menu (-1), easing the
        // current panel out and the main menu in without passing through parent pages. Unlisted
        // states do nothing.
        switch (mGameState)
        {
            // Same row relabel as OnBack case 0: Name[9] with mesh 30 for LoginType 0, Name[0]
            // with mesh 10 for other types, and nothing with no saved account.
            case 0:
                AccountData a = AccountManager.getInstance().loadAccountInfo();
                if (a != null)
                {
                    if (a.LoginType == 0)
                    {
                        GameObject parent = menuList[0].transform.GetChild(1).GetChild(0).gameObject;
                        parent.transform.GetChild(0).GetComponent<MDSQYText>().text = Name[Name.Length - 2];
                        parent.transform.GetChild(1).GetChild(0).GetComponent<SQYFBXSprite>().SetMeshWithIndex(30);
                    }
                    else
                    {
                        GameObject parent = menuList[0].transform.GetChild(1).GetChild(0).gameObject;
                        parent.transform.GetChild(0).GetComponent<MDSQYText>().text = Name[0];
                        parent.transform.GetChild(1).GetChild(0).GetComponent<SQYFBXSprite>().SetMeshWithIndex(10);
                    }
                }

                mGameState = -1;
                uiCtrl.freshCurrentTitleWithHidde();
                uiCtrl.Title_Cur2Super();
                uiCtrl.ObjectEase(Part6Index1.getInstance().GetScrollList(0).transform.parent.gameObject, transform.position + v3_OutPosition);
                uiCtrl.ObjectEaseDelay(menuList[0].transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                break;
            case 2:
                mGameState = -1;
                uiCtrl.freshCurrentTitleWithHidde();
                uiCtrl.Title_Cur2Super();
                uiCtrl.ObjectEase(Part6Index2.getInstance().GetObj(), transform.position + v3_OutPosition);
                uiCtrl.ObjectEaseDelay(menuList[0].transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                break;
            case 3:
                mGameState = -1;
                uiCtrl.freshCurrentTitleWithHidde();
                uiCtrl.Title_Cur2Super();
                uiCtrl.ObjectEase(Part6Index3.getInstance().GetScrollList(0).transform.parent.gameObject, transform.position + v3_OutPosition);
                uiCtrl.ObjectEaseDelay(menuList[0].transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                break;
            case 4:
                mGameState = -1;
                uiCtrl.freshCurrentTitleWithHidde();
                uiCtrl.Title_Cur2Super();

                SQYUIController.uiCtrlInstance.SetBackgroundActive(true, 0.3f);
                ShowOne.soInstance.DeleteShowOne();
                uiCtrl.ObjectEase(Part6Index11.getInstance().GetObj(), transform.position + v3_OutPosition);

                uiCtrl.ObjectEaseDelay(menuList[0].transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                break;
            // As in OnBack, acts only while the option view is open, setting bLoad[2] before Out.
            case 5:
                if (!bLoad[2])
                {
                    mGameState = -1;
                    uiCtrl.freshCurrentTitleWithHidde();
                    uiCtrl.Title_Cur2Super();
                    bLoad[1] = false;
                    bLoad[2] = true;
                    if (Option != null)
                    {
                        Option.Out();
                    }
                    uiCtrl.ObjectEaseDelay(menuList[0].transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                }
                break;
            case 6:
                mGameState = -1;
                uiCtrl.freshCurrentTitleWithHidde();
                uiCtrl.Title_Cur2Super();
                uiCtrl.ObjectEase(Part6Index6.getInstance().GetScrollList(0).transform.parent.gameObject, transform.position + v3_OutPosition);
                uiCtrl.ObjectEaseDelay(menuList[0].transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                break;
            // Restores the title position and top info bar changed by OnClickIndex case 7, as
            // OnBack case 7 does.
            case 7:
                mGameState = -1;
                uiCtrl.Title_Position(0);
                uiCtrl.SetTopInfoActive(true);
                uiCtrl.freshCurrentTitleWithHidde();
                uiCtrl.Title_Cur2Super();
                uiCtrl.ObjectEase(mGRView.gameObject, transform.position + v3_OutPosition);
                uiCtrl.ObjectEaseDelay(menuList[0].transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                break;
            case 8:
                if (onApplicationLaunched.playerController.taobaoFlag == 0)
                {
                    mGameState = -1;
                    uiCtrl.freshCurrentTitleWithHidde();
                    uiCtrl.Title_Cur2Super();
                    uiCtrl.ObjectEase(Part6Index8.getInstance().GetObj(), transform.position + v3_OutPosition);
                    uiCtrl.ObjectEaseDelay(menuList[0].transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                }
                else
                {
                    mGameState = -1;
                    uiCtrl.freshCurrentTitleWithHidde();
                    uiCtrl.Title_Cur2Super();
                    bBtnDown = true;
                    HideKeyboard();

                    uiCtrl.ObjectEase(Part6Index9.getInstance().GetObj(), transform.position + v3_OutPosition);
                    uiCtrl.ObjectEaseDelay(menuList[0].transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                }
                break;
            case 9:
                if (onApplicationLaunched.playerController.taobaoFlag == 0)
                {
                    mGameState = -1;
                    uiCtrl.freshCurrentTitleWithHidde();
                    uiCtrl.Title_Cur2Super();
                    uiCtrl.ObjectEase(Part6Index10.getInstance().GetScrollList(0).transform.parent.gameObject, transform.position + v3_OutPosition);
                    uiCtrl.ObjectEaseDelay(menuList[0].transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                }
                else
                {
                    mGameState = -1;
                    uiCtrl.freshCurrentTitleWithHidde();
                    uiCtrl.Title_Cur2Super();
                    uiCtrl.ObjectEase(Part6Index10.getInstance().GetScrollList(0).transform.parent.gameObject, transform.position + v3_OutPosition);
                    uiCtrl.ObjectEaseDelay(menuList[0].transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                }
                break;
            case 10:
                mGameState = -1;
                uiCtrl.freshCurrentTitleWithHidde();
                uiCtrl.Title_Cur2Super();
                uiCtrl.ObjectEase(Part6Index10.getInstance().GetScrollList(0).transform.parent.gameObject, transform.position + v3_OutPosition);
                uiCtrl.ObjectEaseDelay(menuList[0].transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                break;
            case 11:
                //我有体力
                mGameState = -1;
                uiCtrl.freshCurrentTitleWithHidde();
                uiCtrl.Title_Cur2Sub();
                uiCtrl.ObjectEase(Part6Index1.getInstance().GetScrollList(1).transform.parent.gameObject, transform.position + v3_OutPosition);
                uiCtrl.ObjectEaseDelay(menuList[0].transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                break;
            case 12:
                //如何获得
                mGameState = -1;
                uiCtrl.freshCurrentTitleWithHidde();
                uiCtrl.Title_Cur2Sub();
                uiCtrl.ObjectEase(Part6Index1.getInstance().GetScrollList(2).transform.parent.gameObject, transform.position + v3_OutPosition);
                uiCtrl.ObjectEaseDelay(menuList[0].transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                break;
            // Leaves the Part6Index6 input object with sends blocked and the keyboard hidden,
            // keeping the object's current height as OnBack case 20 does, but brings the main menu
            // in instead of list 0.
            case 20:
                //积分转金币
                mGameState = -1;
                uiCtrl.freshCurrentTitleWithHidde();
                uiCtrl.Title_Cur2Sub();
                Vector3 pos = v3_OutPosition;
                bBtnDown = true;
                HideKeyboard();
                pos.y = Part6Index6.getInstance().GetObj().transform.position.y;
                uiCtrl.ObjectEase(Part6Index6.getInstance().GetObj(), transform.position + pos);
                uiCtrl.ObjectEaseDelay(menuList[0].transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                break;
            case 30:
                mGameState = -1;
                uiCtrl.freshCurrentTitleWithHidde();
                uiCtrl.Title_Cur2Sub();
                uiCtrl.ObjectEase(Part6Index7.getInstance().GetScrollList(1).transform.parent.gameObject, transform.position + v3_OutPosition);
                uiCtrl.ObjectEaseDelay(menuList[0].transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                break;
            case 31:
                mGameState = -1;
                uiCtrl.freshCurrentTitleWithHidde();
                uiCtrl.Title_Cur2Sub();
                uiCtrl.ObjectEase(Part6Index7.getInstance().GetScrollList(2).transform.parent.gameObject, transform.position + v3_OutPosition);
                uiCtrl.ObjectEaseDelay(menuList[0].transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                break;
            case 32:
                mGameState = -1;
                uiCtrl.Title_Cur2Sub();
                uiCtrl.ObjectEase(Part6Index7.getInstance().GetScrollList(3).transform.parent.gameObject, transform.position + v3_OutPosition);
                uiCtrl.ObjectEaseDelay(menuList[0].transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                break;
            case 33:
                mGameState = -1;
                uiCtrl.freshCurrentTitleWithHidde();
                uiCtrl.Title_Cur2Sub();
                uiCtrl.ObjectEase(Part6Index7.getInstance().GetScrollList(4).transform.parent.gameObject, transform.position + v3_OutPosition);
                uiCtrl.ObjectEaseDelay(menuList[0].transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                break;
            case 34:
                mGameState = -1;
                uiCtrl.freshCurrentTitleWithHidde();
                uiCtrl.Title_Cur2Sub();
                uiCtrl.ObjectEase(Part6Index7.getInstance().GetScrollList(5).transform.parent.gameObject, transform.position + v3_OutPosition);
                uiCtrl.ObjectEaseDelay(menuList[0].transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                break;
            case 35:
                mGameState = -1;
                uiCtrl.freshCurrentTitleWithHidde();
                uiCtrl.Title_Cur2Sub();
                uiCtrl.ObjectEase(Part6Index7.getInstance().GetScrollList(6).transform.parent.gameObject, transform.position + v3_OutPosition);
                uiCtrl.ObjectEaseDelay(menuList[0].transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                break;
            case 36:
                mGameState = -1;
                uiCtrl.freshCurrentTitleWithHidde();
                uiCtrl.Title_Cur2Sub();
                uiCtrl.ObjectEase(Part6Index7.getInstance().GetScrollList(7).transform.parent.gameObject, transform.position + v3_OutPosition);
                uiCtrl.ObjectEaseDelay(menuList[0].transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                break;
            case 40:
                mGameState = -1;
                uiCtrl.freshCurrentTitleWithHidde();
                uiCtrl.Title_Cur2Sub();
                uiCtrl.ObjectEase(Part6Index3.getInstance().GetScrollList(1).transform.parent.gameObject, transform.position + v3_OutPosition);
                uiCtrl.ObjectEaseDelay(menuList[0].transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                break;
            case 41:
                mGameState = -1;
                uiCtrl.freshCurrentTitleWithHidde();
                uiCtrl.Title_Cur2Sub();
                uiCtrl.ObjectEase(Part6Index3.getInstance().GetScrollList(2).transform.parent.gameObject, transform.position + v3_OutPosition);
                uiCtrl.ObjectEaseDelay(menuList[0].transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                break;
            case 50:
                mGameState = -1;
                uiCtrl.freshCurrentTitleWithHidde();
                uiCtrl.Title_Cur2Sub();
                uiCtrl.ObjectEase(Part6Index3.getInstance().GetScrollList(3).transform.parent.gameObject, transform.position + v3_OutPosition);
                uiCtrl.ObjectEaseDelay(menuList[0].transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                break;
            case 51:
                mGameState = -1;
                uiCtrl.freshCurrentTitleWithHidde();
                uiCtrl.Title_Cur2Sub();
                uiCtrl.ObjectEase(Part6Index3.getInstance().GetScrollList(3).transform.parent.gameObject, transform.position + v3_OutPosition);
                uiCtrl.ObjectEaseDelay(menuList[0].transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                break;
            // States 52-54 sit under the raiders list, so they also restore the title position and
            // top info bar before the main menu comes back.
            case 52:
                mGameState = -1;
                uiCtrl.Title_Position(0);
                uiCtrl.SetTopInfoActive(true);
                uiCtrl.freshCurrentTitleWithHidde();
                uiCtrl.Title_Cur2Sub();
                uiCtrl.ObjectEase(mGRmvDesView.gameObject, transform.position + v3_OutPosition);
                uiCtrl.ObjectEaseDelay(menuList[0].transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                break;
            case 53:
                mGameState = -1;
                uiCtrl.Title_Position(0);
                uiCtrl.SetTopInfoActive(true);
                uiCtrl.freshCurrentTitleWithHidde();
                uiCtrl.Title_Cur2Sub();
                uiCtrl.ObjectEase(mGRHowStrongView.gameObject, transform.position + v3_OutPosition);
                uiCtrl.ObjectEaseDelay(menuList[0].transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                break;
            case 54:
                mGameState = -1;
                uiCtrl.Title_Position(0);
                uiCtrl.SetTopInfoActive(true);
                uiCtrl.freshCurrentTitleWithHidde();
                uiCtrl.Title_Cur2Sub();
                uiCtrl.ObjectEase(mStrongItemView.gameObject, transform.position + v3_OutPosition);
                uiCtrl.ObjectEaseDelay(menuList[0].transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                break;
            // Runs the same cleanup as OnBack case 10000 but returns to the main menu instead of
            // easing Part6Index4 back in.
            case 10000:
                //小精灵介绍界面退回到上一级菜单图鉴
                //设置底部菜单栏
                uiCtrl.SetBottomActive(true);
                Part6Index4.getInstance().bShow = false;
                SQYUIController.uiCtrlInstance.SetBackgroundActive(true, 0.3f);
                ShowOne.soInstance.ClearShowOne();
                if (QGPetInformation.me != null)
                {
                    QGPetInformation.me.destory();
                }
                mGameState = -1;
                uiCtrl.freshCurrentTitleWithHidde();
                uiCtrl.Title_Cur2Sub();
                uiCtrl.ObjectEaseDelay(menuList[0].transform.parent.gameObject, transform.position + v3_InPosition, 0.2f);
                break;
            default:
                break;
        }
        // Returns 1 where OnBack returns 0.
        return 1;
    }
    void OnClickPart6WithIndex(int index)
    {
    }
    #endregion
}
