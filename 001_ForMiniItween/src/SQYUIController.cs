using UnityEngine;

/// <summary>
/// Hub of the main menu ("Menu2_"): holds the six Part controllers (Part 1 home, 2 pets, 3 shop,
/// 4 eggs, 5 friends, 6 others) and the bars around them (background, title with back and rank
/// buttons, top information, bottom buttons, adventure button). One part is on show at a time;
/// ViewToPartWithIndex switches: uiWillHiddenPart on the old part and uiWillShowPart on the new
/// one, the old part slides out and the new one in, then uiDidHiddenPart and uiDidShowPart. Until
/// the switch ends the bottom buttons do nothing.
/// The parts are reached through their common base; the entries special to one part (the team of
/// Part 2, the shop pages of Part 3, the egg menu of Part 4) are sent to it by message, as the
/// scene's buttons do.
/// </summary>
public class SQYUIController : MonoBehaviour
{
    /// <summary>
    /// How the part on show was entered: NONE from the bottom bar; P1_P2 the team of Part 2 from
    /// the home screen; pvp_P2 the team of Part 2 from the PVP screen of Part 1 (Part 1 keeps that
    /// screen while the team is shown). P and pvp_P are the plain moves of the same two ways.
    /// </summary>
    public enum UIMOVE
    {
        NONE = 0,
        P = 1,
        P1_P2 = 2,
        pvp_P = 3,
        pvp_P2 = 4,
    }

    /// <summary>
    /// Buttons of the top bar.
    /// </summary>
    public enum TAP_BTN
    {
        TB_AddPower = 0,
    }

    public delegate void OnBtnRankDelegate();

    public const int PART_COUNT = 6;
    const float EASE_TIME = 0.4f;
    const float TITLE_FLIP_TIME = 0.2f;

    public static SQYUIController uiCtrlInstance;
    /// <summary>
    /// False while a popup or an animation must not be interrupted by a tap.
    /// </summary>
    public static bool CanTouch = true;
    /// <summary>
    /// True while the menu is being left (battle loading, a locked animation).
    /// </summary>
    public static bool LockTouch = false;
    /// <summary>
    /// The daily slot machine object Part 1 created, if any.
    /// </summary>
    public static GameObject dailyslot;

    /// <summary>
    /// The six parts in bottom-bar order; taken from the children when the scene leaves it empty.
    /// </summary>
    public TALVENOPartBaseController[] parts;

    public GameObject go_Background;
    public GameObject go_Bottom;
    public GameObject go_TopInfo;
    /// <summary>
    /// The part's own title (no back button) and a sub view's title (with the back button).
    /// </summary>
    public TALVENOBaseTitle cs_SuperTitle;
    public TALVENOBaseTitle cs_SubTitle;
    public GameObject go_Adventure;
    public GameObject go_NewAdventure;
    public GameObject go_XQButton;
    public GameObject[] go_PartButtons;

    /// <summary>
    /// Where the title sits: 0 under the top bar, 1 in its place when the top bar is hidden.
    /// </summary>
    public Vector3[] v3_TitlePositions = new Vector3[] { new Vector3(0f, 3.6f, -1f), new Vector3(0f, 4.4f, -1f) };
    /// <summary>
    /// Local place of a part that is not on show.
    /// </summary>
    public Vector3 v3_PartOutLocalPos = new Vector3(14.5f, 0f, 0f);

    public UIMOVE mUIMoveStatus = UIMOVE.NONE;
    public bool bCanClickButtons = true;
    /// <summary>
    /// Which adventure list Part 1 shows: 0 dungeons, 1 time dungeons, 2 TJP, 3 YXP. It is the
    /// player's prefs' adventureType, where Part 1 keeps a fight's list across the scene loads (the
    /// failed view's raiders button reopens the fight's city from its list).
    /// </summary>
    public int AdventureType
    {
        get { return onApplicationLaunched.playerController.prefs.adventureType; }
        set { onApplicationLaunched.playerController.prefs.adventureType = value; }
    }
    /// <summary>
    /// While set, the rank button calls this instead of the part (the egg results use it as "next").
    /// </summary>
    public OnBtnRankDelegate myOnBtnRank;

    int curPartIndex = -1;
    int nextPartIndex = -1;
    /// <summary>
    /// The title bar on show; null on the home screen, which has none.
    /// </summary>
    TALVENOBaseTitle Title_Cur;
    string titleName = string.Empty;
    string rankName = string.Empty;
    bool rankShown;
    bool curTitleActive = true;
    int titlePosition = 0;

    public int CurrentPartIndex
    {
        get { return curPartIndex; }
    }

    public TALVENOPartBaseController CurrentPart
    {
        get { return curPartIndex < 0 ? null : parts[curPartIndex]; }
    }

    public bool IsSwitching
    {
        get { return nextPartIndex >= 0; }
    }

    public string TitleName
    {
        get { return titleName; }
    }

    public string RankName
    {
        get { return rankName; }
    }

    public bool RankShown
    {
        get { return rankShown; }
    }

    public TALVENOBaseTitle CurrentTitle
    {
        get { return Title_Cur; }
    }

    public int TitlePosition
    {
        get { return titlePosition; }
    }

    void Awake()
    {
        uiCtrlInstance = this;
        CanTouch = true;
        LockTouch = false;
        go_Background = Bar(go_Background, "Background");
        go_Bottom = Bar(go_Bottom, "Bottom");
        go_TopInfo = Bar(go_TopInfo, "TopInfo");
        cs_SuperTitle = TitleBar(cs_SuperTitle, "SuperTitle");
        cs_SubTitle = TitleBar(cs_SubTitle, "SubTitle");
        go_Adventure = Bar(go_Adventure, "Adventure");
        go_NewAdventure = Bar(go_NewAdventure, "NewAdventure", go_Adventure);
        go_XQButton = Bar(go_XQButton, "XQButton", go_TopInfo);
        if (go_PartButtons == null || go_PartButtons.Length == 0)
        {
            go_PartButtons = new GameObject[PART_COUNT];
        }
        for (int i = 0; i < go_PartButtons.Length; i++)
        {
            go_PartButtons[i] = Bar(go_PartButtons[i], "PartButton" + (i + 1), go_Bottom);
        }
        showRankButton(false);
        showAdventure(false);
        haveNewAdventure(false);
        Title_Cur2None();
        Title_Position(0);
    }

    /// <summary>
    /// An object of the bar the scene did not give, made under the hub (or under its bar).
    /// </summary>
    GameObject Bar(GameObject go, string name)
    {
        return Bar(go, name, gameObject);
    }

    TALVENOBaseTitle TitleBar(TALVENOBaseTitle title, string name)
    {
        if (title != null)
        {
            return title;
        }
        return Bar(null, name).AddComponent<TALVENOBaseTitle>();
    }

    GameObject Bar(GameObject go, string name, GameObject parent)
    {
        if (go != null)
        {
            return go;
        }
        GameObject bar = new GameObject(name);
        bar.transform.parent = parent.transform;
        bar.transform.localPosition = Vector3.zero;
        return bar;
    }

    /// <summary>
    /// Every part has run its Awake by now: park them all and open the home screen.
    /// </summary>
    void Start()
    {
        if (parts == null || parts.Length == 0)
        {
            parts = gameObject.GetComponentsInChildren<TALVENOPartBaseController>(true);
        }
        for (int i = 0; i < parts.Length; i++)
        {
            parts[i].transform.localPosition = v3_PartOutLocalPos;
            parts[i].creatUI();
        }
        if (parts.Length > 0)
        {
            ShowPart(0, false);
        }
    }

    void OnDestroy()
    {
        if (uiCtrlInstance == this)
        {
            uiCtrlInstance = null;
        }
    }

    #region part switch
    /// <summary>
    /// A bottom button: the part on show goes back to its top view, another part is switched to.
    /// Ignored while a switch or a locked animation runs.
    /// </summary>
    public void OnBtnPartWithIndex(int index)
    {
        if (!bCanClickButtons || !CanTouch || LockTouch || IsSwitching)
        {
            return;
        }
        if (index < 0 || index >= parts.Length)
        {
            return;
        }
        if (index == curPartIndex)
        {
            parts[index].uiResetPart();
            freshCurrentTitleWithHidde();
            return;
        }
        mUIMoveStatus = UIMOVE.NONE;
        ViewToPartWithIndex(index);
    }

    /// <summary>
    /// Switches to the part, keeping mUIMoveStatus as the caller set it.
    /// </summary>
    public void ViewToPartWithIndex(int index)
    {
        if (index < 0 || index >= parts.Length || index == curPartIndex)
        {
            return;
        }
        ShowPart(index, true);
    }

    void ShowPart(int index, bool ease)
    {
        if (IsSwitching)
        {
            FinishSwitch();
        }
        TALVENOPartBaseController oldPart = CurrentPart;
        TALVENOPartBaseController newPart = parts[index];
        nextPartIndex = index;
        bCanClickButtons = false;
        if (oldPart != null)
        {
            oldPart.uiWillHiddenPart();
        }
        newPart.uiWillShowPart();
        freshCurrentTitleWithHidde();
        freshCurrentSubTitleRank();
        Vector3 inPos = transform.position;
        if (!ease)
        {
            newPart.transform.position = inPos;
            FinishSwitch();
            return;
        }
        if (oldPart != null)
        {
            MiniItween.MoveTo(oldPart.gameObject, transform.position + v3_PartOutLocalPos, EASE_TIME, MiniItween.EasingType.EaseOutQuart, true);
        }
        MiniItween mi = MiniItween.MoveTo(newPart.gameObject, inPos, EASE_TIME, MiniItween.EasingType.EaseOutQuart, true);
        mi.myDelegateFunc += FinishSwitch;
    }

    /// <summary>
    /// The slide is over: the old part has gone, the new one is the part on show.
    /// </summary>
    void FinishSwitch()
    {
        if (!IsSwitching)
        {
            return;
        }
        TALVENOPartBaseController oldPart = CurrentPart;
        int index = nextPartIndex;
        curPartIndex = index;
        nextPartIndex = -1;
        if (oldPart != null)
        {
            MiniItween.DeleteType(oldPart.gameObject, MiniItween.Type.Move);
            oldPart.transform.localPosition = v3_PartOutLocalPos;
            oldPart.uiDidHiddenPart();
        }
        MiniItween.DeleteType(parts[index].gameObject, MiniItween.Type.Move);
        parts[index].transform.position = transform.position;
        bCanClickButtons = true;
        parts[index].uiDidShowPart();
    }

    /// <summary>
    /// The team of Part 2 from the home screen; its back leads home again.
    /// </summary>
    public void ViewToTeam()
    {
        mUIMoveStatus = UIMOVE.P1_P2;
        ViewToPartEntry(1, "ViewToTeamWithOutEffect", null);
    }

    /// <summary>
    /// The team of Part 2 from the PVP screen, which Part 1 keeps meanwhile.
    /// </summary>
    public void PVPViewToTeam()
    {
        mUIMoveStatus = UIMOVE.pvp_P2;
        ViewToPartEntry(1, "ViewToTeamWithOutEffect", null);
    }

    public void ViewToSellPet()
    {
        mUIMoveStatus = UIMOVE.NONE;
        ViewToPartEntry(1, "ViewToSellPetWithOutEffect", null);
    }

    public void ViewToMergePet()
    {
        mUIMoveStatus = UIMOVE.NONE;
        ViewToPartEntry(1, "ViewToMergePetWithOutEffect", null);
    }

    /// <summary>
    /// The shop: -1 its first page; 0 buy stones, 1 use stones, 2 auction, 3 merchant.
    /// </summary>
    public void ViewToShop(int index)
    {
        mUIMoveStatus = UIMOVE.NONE;
        if (index < 0)
        {
            ViewToPartEntry(2, null, null);
            return;
        }
        ViewToPartEntry(2, "ViewToShowNoEffect", index);
    }

    public void ViewToStoneShop()
    {
        ViewToShop(0);
    }

    /// <summary>
    /// The eggs: -1 the egg menu; otherwise the entry of that row of the menu is opened.
    /// </summary>
    public void ViewToEgg(int index)
    {
        mUIMoveStatus = UIMOVE.NONE;
        if (index < 0)
        {
            ViewToPartEntry(3, null, null);
            return;
        }
        ViewToPartEntry(3, "OnClickIndex", index);
    }

    public void ViewToFriend()
    {
        mUIMoveStatus = UIMOVE.NONE;
        ViewToPartEntry(4, null, null);
    }

    public void ViewToPartOther()
    {
        mUIMoveStatus = UIMOVE.NONE;
        ViewToPartEntry(5, null, null);
    }

    /// <summary>
    /// Shows the part at once (a jump, no slide) and hands the entry to it. The shop's pages are
    /// opened from its menu, so the shop is first brought back to it.
    /// </summary>
    void ViewToPartEntry(int index, string entry, object value)
    {
        if (index >= parts.Length)
        {
            return;
        }
        if (index != curPartIndex)
        {
            ShowPart(index, false);
        }
        else if (IsSwitching)
        {
            FinishSwitch();
        }
        if (entry == null)
        {
            return;
        }
        if (index == 2)
        {
            parts[index].gameObject.SendMessage("ChangeState", 1, SendMessageOptions.RequireReceiver);
        }
        parts[index].gameObject.SendMessage(entry, value, SendMessageOptions.RequireReceiver);
    }

    /// <summary>
    /// The back button of the title bar: one step back in the part on show. A back asked for while
    /// the part handles one is that same back (ShowSpoils.close, which a part's OnBack calls to
    /// close an egg's prize, asks for one).
    /// </summary>
    public void OnBtnBack()
    {
        if (CurrentPart == null || IsSwitching || backing)
        {
            return;
        }
        backing = true;
        try
        {
            CurrentPart.OnBack();
        }
        finally
        {
            backing = false;
        }
    }

    bool backing;

    public void OnBtnRank()
    {
        if (myOnBtnRank != null)
        {
            myOnBtnRank();
            return;
        }
        if (CurrentPart != null)
        {
            CurrentPart.OnBtnRank();
        }
    }

    public void OnBtnAdventure()
    {
        if (CurrentPart != null)
        {
            CurrentPart.OnBtnAdventure();
        }
    }

    /// <summary>
    /// The top bar's XQ button: the talent screen (made once, then shown again) in place of the
    /// bottom bar. In the tutorial the hand goes on to a gift.
    /// </summary>
    public void OnBtnXQ()
    {
        if (TALVENOTalentController.talentCtrl == null)
        {
            GameObject talent = (GameObject)Instantiate(TALVENO.YEObject("TALVENOTalentController"));
            talent.transform.parent = transform;
        }
        TALVENOTalentController.talentCtrl.gameObject.SetActive(true);
        SetBottomActive(false);
        if (TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_Talent_Start)
        {
            TALVENOHelpManager.self.helpIndex = TALVENO_HELP_STATE.HS_Talent_Talent;
            TALVENOHelpManager.self.showTargetWithKey(GUIDE_TARGET.GT_Talent_Talent, false, 0.5f);
        }
    }

    /// <summary>
    /// A button of the top bar, handed to the bar (TALVENOTopInfoController opens what it asks for).
    /// </summary>
    public void ReceiveTapButton(TAP_BTN btn)
    {
        switch (btn)
        {
            case TAP_BTN.TB_AddPower:
                go_TopInfo.SendMessage("OnBtnAddPower", SendMessageOptions.RequireReceiver);
                break;
        }
    }
    #endregion

    #region bars
    public void SetBackgroundActive(bool active)
    {
        SetBackgroundActive(active, 0f);
    }

    /// <summary>
    /// The background behind the parts (hidden while a 3-D pet is shown). The fade time is the
    /// art's; the object is switched at once.
    /// </summary>
    public void SetBackgroundActive(bool active, float fadeTime)
    {
        go_Background.SetActive(active);
    }

    public void SetBottomActive(bool active)
    {
        go_Bottom.SetActive(active);
    }

    public void SetTopInfoActive(bool active)
    {
        go_TopInfo.SetActive(active);
    }

    public void showAdventure(bool show)
    {
        go_Adventure.SetActive(show);
    }

    public void haveNewAdventure(bool have)
    {
        go_NewAdventure.SetActive(have);
    }

    /// <summary>
    /// The tutorial's hand on the bottom button of a part.
    /// </summary>
    public void showButtonHelp(int index)
    {
        BanHelpTool.Instance.SetTarget(go_PartButtons[index], false);
    }

    /// <summary>
    /// The tutorial's hand on the talent button of the top bar.
    /// </summary>
    public void showXQButtonHelp()
    {
        BanHelpTool.Instance.SetTarget(go_XQButton, false);
    }
    #endregion

    #region title
    public void Title_Cur2None()
    {
        SetCurTitle(null);
    }

    public void Title_Cur2Super()
    {
        SetCurTitle(cs_SuperTitle);
    }

    public void Title_Cur2Sub()
    {
        SetCurTitle(cs_SubTitle);
    }

    /// <summary>
    /// The other bar goes; the new one takes the title, the rank button and the place.
    /// </summary>
    void SetCurTitle(TALVENOBaseTitle title)
    {
        Title_Cur = title;
        cs_SuperTitle.bActive = title == cs_SuperTitle && curTitleActive;
        cs_SubTitle.bActive = title == cs_SubTitle && curTitleActive;
        if (title != null)
        {
            title.TitleName = titleName;
            title.RankName = rankName;
            title.bRankActive = rankShown;
            title.transform.localPosition = v3_TitlePositions[titlePosition];
        }
    }

    /// <summary>
    /// Hides the title bar on show (a full-screen view) or shows it again.
    /// </summary>
    public void SetCurTitleActive(bool active)
    {
        curTitleActive = active;
        if (Title_Cur != null)
        {
            Title_Cur.bActive = active;
        }
    }

    public void Title_Position(int index)
    {
        titlePosition = index;
        cs_SuperTitle.transform.localPosition = v3_TitlePositions[index];
        cs_SubTitle.transform.localPosition = v3_TitlePositions[index];
    }

    /// <summary>
    /// The title of the part on show (of the part coming in, during a switch), with the flip of
    /// the bar.
    /// </summary>
    public void freshCurrentTitleWithHidde()
    {
        TALVENOPartBaseController part = nextPartIndex >= 0 ? parts[nextPartIndex] : CurrentPart;
        if (part != null)
        {
            SetTitleName(part.getTitle(), true);
        }
    }

    public void freshCurrentSubTitleRank()
    {
        TALVENOPartBaseController part = nextPartIndex >= 0 ? parts[nextPartIndex] : CurrentPart;
        if (part != null)
        {
            SetRankName(part.getRankTitle(), false);
        }
    }

    public void SetTitleName(string name, bool withHidde)
    {
        titleName = name == null ? string.Empty : name;
        if (Title_Cur != null)
        {
            Title_Cur.TitleName = titleName;
            if (withHidde)
            {
                Flip(Title_Cur.gameObject);
            }
        }
    }

    public void SetRankName(string name, bool withHidde)
    {
        rankName = name == null ? string.Empty : name;
        if (Title_Cur != null)
        {
            Title_Cur.RankName = rankName;
            if (withHidde)
            {
                Flip(Title_Cur.gameObject);
            }
        }
    }

    public void showRankButton(bool show)
    {
        rankShown = show;
        if (Title_Cur != null)
        {
            Title_Cur.bRankActive = show;
        }
    }

    /// <summary>
    /// Folds the bar flat and opens it again, so a new text shows as a turn of the bar.
    /// </summary>
    void Flip(GameObject go)
    {
        MiniItween.DeleteType(go, MiniItween.Type.Scale);
        go.transform.localScale = new Vector3(1f, 0f, 1f);
        MiniItween.ScaleTo(go, Vector3.one, TITLE_FLIP_TIME);
    }
    #endregion

    #region ease
    /// <summary>
    /// Slides a view to a world position.
    /// </summary>
    public void ObjectEase(GameObject go, Vector3 position)
    {
        MiniItween.MoveTo(go, position, EASE_TIME, MiniItween.EasingType.EaseOutQuart, true);
    }

    /// <summary>
    /// Slides a view to a world position after a delay; taps wait until it has arrived.
    /// </summary>
    public void ObjectEaseDelay(GameObject go, Vector3 position, float delay)
    {
        CanTouch = false;
        MiniItween mi = MiniItween.MoveTo(go, position, EASE_TIME, MiniItween.EasingType.EaseOutQuart, true);
        mi.f_DelayTime = delay;
        mi.myDelegateFunc += ObjectEaseDelayEnd;
    }

    void ObjectEaseDelayEnd()
    {
        CanTouch = true;
    }
    #endregion
}
