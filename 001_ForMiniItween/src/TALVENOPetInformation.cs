/*
 * Builds and fills a pet detail panel: attribute name and tint, level, max level, overload, type
 * name and number, experience bar, rarity stars, a pet icon, two single skill views and one skill
 * cell per slot in a horizontal panel. CreatePetInfo instantiates the panel from a named resource
 * and runs InitPetInformation once. That method creates the child views and captures the full bar
 * width, and updateInfoWithPet then depends on them, passing the stat labels to
 * TALVENOPetInfoCtrl. Buttons forward to SQYUIController or to myBtnEvent. Closing either hides
 * the view through TALVENOPart2Controller or raises OneSpoilsShowOver, depending on the flag given
 * at creation.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class TALVENOPetInformation : MonoBehaviour
{
    #region Public
    [HideInInspector]
    public delegate void DelegateFunc();
    public delegate void BtnEvent(int param);
    #endregion
    /// <summary>
    /// Offset added to the pet's type to form the string id of its type name; for example, type 3
    /// reads string 50003.
    /// </summary>
    private const int BaseType = 50000;

    #region Private
    [SerializeField]
    private MDSQYText	lab_PetType;
    [SerializeField]
    private TALVENOPetStarInfo          cs_petStar;
    [SerializeField]
    private TALVENOPetInfoCtrl     cs_petInfo;
    [SerializeField]
    private MDSQYText lab_Type;
    [SerializeField]
    private MDSQYText               lab_Level;
    [SerializeField]
    private MDSQYText               lab_MaxLevel;
    [SerializeField]
    private EzSpriteText            lab_NextLVExp;
    [SerializeField]
    private MDSQYText               lab_OverLoad;
    [SerializeField]
    private GameObject              go_LSkillPanel;
    /// <summary>
    /// The two single skill views are created in InitPetInformation and parented under
    /// go_LSkillPanel and go_SkillPanel.
    /// </summary>
    private TALVENOSkillView            cs_LSkillView;
    [SerializeField]
    private GameObject              go_SkillPanel;
    private TALVENOSkillView            cs_SkillView;
    [SerializeField]
    private GameObject              goPetView;
    [SerializeField]
    private MDSQYText               lab_AttackRanking;
    [SerializeField]
    private MDSQYText               lab_TechnologyRanking;
    [SerializeField]
    private GameObject              AttackRankingObj;
    [SerializeField]
    private GameObject              TechnologyRankingObj;
    [SerializeField]
    private GameObject              btn_buy;
    [SerializeField]
    private GameObject              btn_black;
    [SerializeField]
    private GameObject              btn;
    [SerializeField]
    private MDSQYText               btn_name;
    [SerializeField]
    private GameObject              go_NextExp;

    [SerializeField]
    private GameObject              go_TeamInfo;
    [SerializeField]
    private MDSQYText               lab_TeamActNum;
    [SerializeField]
    private MDSQYText               lab_TeamRankNum;

    [SerializeField]
    private GameObject              go_PetInfo;
    [SerializeField]
    private MDSQYText               lab_PetActNum;

    [SerializeField]
    private MDSQYText               lab_lSkillName;
    [SerializeField]
    private MDSQYText               lab_BSkillName;
    [SerializeField]
    private MDSQYText               lab_PSkillName;

    [SerializeField]
    private MDSQYText               lab_overLoadTitle;
    [SerializeField]
    private MDSQYText               lab_PetActTitle;
    [SerializeField]
    private MDSQYText               lab_TeamActTitle;
    [SerializeField]
    private MDSQYText               lab_TeamRankTitle;

    [SerializeField]
    private MDSQYText               lab_BackBtnName;

    [SerializeField]
    private MDSQYButton             btn_Next;

    [SerializeField]
    private GameObject              go_backPanel;
    private bool                    bVisable;
    /**
    * PVP上阵界面特殊处理
    */
    public MDSQYText pvp_lab_BackBtnName;

    /// <summary>
    /// Stored Next-button visibility, applied through ShowBtnNext; InitPetInformation re-applies it
    /// once the panel is set up.
    /// </summary>
    private bool _showBtnNext = false;

    /// <summary>
    /// Per-slot skill views; updateInfoWithPet destroys and rebuilds them on every call.
    /// </summary>
    private List<TALVENOSkillView>      List_SkillCS;
    private TALVENOPetView              cs_PetView;
    private Pet currentPet;
    public MDPanelView csPanelView;
    /// <summary>
    /// Full x scale of the experience bar, read once in InitPetInformation; the displayed fill is
    /// this value times the progress ratio.
    /// </summary>
    private float fTotalScale;
    private bool bInitView = false;

    private int AttackRanking;
    private int TechnologyRanking;

    /// <summary>
    /// Local positions for the back-button label: v3_pos1 while the Next button is shown, v3_pos2
    /// otherwise.
    /// </summary>
    Vector3 v3_pos1 = new Vector3(-0.1522902f,0.1220093f,-0.1099997f);
    Vector3 v3_pos2 = new Vector3(0.6948965f,0.1220093f,-0.1099997f);
    /// <summary>
    /// True makes OnBtnClose hide the view through TALVENOPart2Controller, and false raises
    /// OneSpoilsShowOver; the value is set by CreatePetInfo(bool).
    /// </summary>
    private bool status_close = true;
    #endregion

    #region Public  Property
    /// <summary>
    /// Besides storing the value, the setter toggles the Next button and moves the back label, so
    /// btn_Next and lab_BackBtnName must be assigned.
    /// </summary>
    public bool                     ShowBtnNext
    {
        get{ return _showBtnNext;}
        set{
            _showBtnNext = value;
            btn_Next.gameObject.SetActiveRecursively(value);
            if(value)
            {
                lab_BackBtnName.transform.localPosition = v3_pos1;
            }
            else
            {
                lab_BackBtnName.transform.localPosition = v3_pos2;
            }
        }
    }
    public Pet getCurrentPet()
    {  
        return currentPet;
    }
    public void SetBtnValue(int num)
    {
        // Requires a TALVENOButton component on the buy button, which receives the number.
        btn_buy.GetComponent<TALVENOButton>().value = num;
    }
    public bool ActivateBuy
    {
        set
        {
            btn_buy.SetActiveRecursively(value);
        }
    }

    public bool ActivateBlack
    {
        set
        {
            btn_black.SetActiveRecursively(value);
        }
    }

    /// <summary>
    /// Forwards a button index to myBtnEvent subscribers; with no subscriber the press is ignored.
    /// </summary>
    public void OnBtnDown(int index)
    {
        if (myBtnEvent != null)
        {
            myBtnEvent(index);
        }
    }
    #endregion

    #region Private Function
    private void InitPetInformation()
    {
        if(bInitView)
        {
            return;
        }
        // The flag is set before any work, so a second call, such as Start after CreatePetInfo,
        // returns at once.
        bInitView = true;

        bVisable = false;
        UI.SetLabelText(lab_lSkillName, 1098 );
        UI.SetLabelText(lab_PSkillName, 1099 );
        UI.SetLabelText(lab_BSkillName, 1100);                   //技能的相关名称
        UI.SetLabelText(lab_overLoadTitle, 1171 );
        UI.SetLabelText(lab_TeamActTitle, 1172 );
        UI.SetLabelText(lab_TeamRankTitle, 1173 );
        this.setNextBtnName(StringsController.GetString(40));
        this.btn_name.text = StringsController.GetString(2119);

        ActivateBuy = false;
        AttackRankingObj.SetActiveRecursively(false);
        TechnologyRankingObj.SetActiveRecursively(false);
        // Captured before any update scales the bar, so later fills are fractions of the full
        // width.
        fTotalScale = go_NextExp.transform.localScale.x;

        // Re-applies the stored value through the setter, so the Next button and label position
        // match it.
        ShowBtnNext = _showBtnNext;

        cs_PetView = TALVENOPetView.CreatePetView();
        cs_PetView.transform.position = goPetView.transform.position;
        cs_PetView.transform.parent = goPetView.transform;
        cs_PetView.transform.localScale = new Vector3(0.8f,0.8f,1.0f);

        List_SkillCS = new List<TALVENOSkillView>();

        cs_LSkillView = TALVENOSkillView.CreateSkillView();
        cs_LSkillView.transform.position = go_LSkillPanel.transform.position;
        cs_LSkillView.transform.parent = go_LSkillPanel.transform;
        // Icon -1 with stars off is the same value empty slots get in updateInfoWithPet; the first
        // update replaces it.
        cs_LSkillView.iconID = -1;
        cs_LSkillView.bStarActive = false;

        cs_SkillView = TALVENOSkillView.CreateSkillView();
        cs_SkillView.transform.position = go_SkillPanel.transform.position;
        cs_SkillView.transform.parent = go_SkillPanel.transform;
        cs_SkillView.iconID = -1;
        cs_SkillView.bStarActive = false;
        // Initialised here, before updateInfoWithPet adds cells to it.
        csPanelView.InitPanelView();
    }
    
    private void OnBtnBack()
    {
        SQYUIController.uiCtrlInstance.OnBtnBack();
    }
    
    private void OnBtnNext()
    {
        SQYUIController.uiCtrlInstance.OnBtnRank();
    }
    #endregion

    #region Public Function

    public void setNextBtnName(string title)
    {
        UI.SetLabelText(btn_Next.title, title);
    }

    public void ShowBackBtn(bool show)
    {
        go_backPanel.SetActiveRecursively(show);
    }
    #endregion

    /// <summary>
    /// Covers instances not made through CreatePetInfo; otherwise the guard makes this call do
    /// nothing.
    /// </summary>
    void Start()
    {
        InitPetInformation();
    }

    /// <summary>
    /// Needs InitPetInformation to have run, because it uses cs_PetView, the skill views and
    /// List_SkillCS; apet must not be null.
    /// </summary>
    public void updateInfoWithPet(Pet apet)
    {
        string tempStr = string.Empty;
        Color tempColor = new Color(0,0,0,0);
        // Attributes 1 to 5 each get a localized name and a tint. Any other value leaves empty
        // text and a fully transparent colour, because tempColor starts at zero.
        switch (onApplicationLaunched.petController.getPetDataFromNum (apet.number).attribute) {
		case 1:
			tempStr		=	StringsController.GetString(2193);
			tempColor.r =	255.0f/255.0f;
			tempColor.g = 	184.0f/255.0f;
			tempColor.b = 	184.0f/255.0f;
			tempColor.a	=	255.0f/255.0f;
			break;
		case 2:
			tempStr		=	StringsController.GetString(2194);
			tempColor.r	=	171.0f/255.0f;
			tempColor.g	=	255.0f/255.0f;
			tempColor.b	=	254.0f/255.0f;
			tempColor.a	=	255.0f/255.0f;
			break;
		case 3:
			tempStr		=	StringsController.GetString(2195);
			tempColor.r	=	197.0f/255.0f;
			tempColor.g	=	255.0f/255.0f;
			tempColor.b	=	156.0f/255.0f;
			tempColor.a	=	255.0f/255.0f;
			break;
		case 4:
			tempStr		=	StringsController.GetString(2196);
			tempColor.r	=	255.0f/255.0f;
			tempColor.g	=	249.0f/255.0f;
			tempColor.b	=	168.0f/255.0f;
			tempColor.a	=	255.0f/255.0f;
			break;
		case 5:
			tempStr		=	StringsController.GetString(2197);
			tempColor.r	=	210.0f/255.0f;
			tempColor.g	=	201.0f/255.0f;
			tempColor.b	=	255.0f/255.0f;
			tempColor.a =	255.0f/255.0f;
			break;
		default:
			break;
		}
		lab_Type.text = tempStr;
		lab_Type.textColor = tempColor;

        // Kept for OnBtnShowSkill and getCurrentPet.
        currentPet = apet;
        cs_petInfo.UpdateInformationWithPet(apet);

        UI.SetLabelText(lab_BackBtnName, apet.name);

        if (pvp_lab_BackBtnName != null)
        {
            UI.SetLabelText(pvp_lab_BackBtnName, apet.name);
        }

        lab_Level.text  = "LV." + apet.level;
        lab_MaxLevel.text = TALVENO.YEString(1084, string.Empty + apet.maxLevel);
        lab_OverLoad.text = string.Empty + apet.teamOverload;	
        lab_PetType.text = StringsController.GetString(BaseType+apet.type) + " NO." + apet.number;
        // At max level the label keeps the pet's total experience and the bar stays at full width;
        // below max both are overwritten.
        lab_NextLVExp.Text = string.Empty + apet.totalExp;
        Vector3 vv = go_NextExp.transform.localScale;
        vv.x = fTotalScale;
        go_NextExp.transform.localScale = vv;
        PetData tempData = onApplicationLaunched.petController.getPetDataFromNum(apet.number);
        AttackRankingObj.SetActiveRecursively(false);
        TechnologyRankingObj.SetActiveRecursively(false);
        if(apet.level < apet.maxLevel)
        {
            // The level's span is the gap between two experience thresholds. For example,
            // thresholds 100 and 250 with currentExp 60 give a span of 150, 90 remaining and a 0.4
            // fill.
            int totalExp = tempData.getPrivotExp(apet.level + 1) - tempData.getPrivotExp(apet.level);
            int nextLevelExp = totalExp - apet.currentExp;
            lab_NextLVExp.Text = string.Empty + nextLevelExp;

            float scale = 0;
            // Zero remaining gives a full bar, which also keeps a zero-span level with no
            // experience from dividing 0 by 0. The clamp keeps the ratio within 0 to 1 when
            // currentExp lies outside the span.
            if(nextLevelExp != 0)
            {
                scale = ((apet.currentExp) * 1.0f) / totalExp;
                if(scale > 1.0f)
                {
                    scale = 1.0f;
                }
                if(scale < 0)
                {
                    scale = 0;
                }
            }
            else
            {
                scale = 1.0f;
            }
            vv = go_NextExp.transform.localScale;
            vv.x = fTotalScale * scale;
            go_NextExp.transform.localScale = vv;
        }
        cs_petStar.star = apet.rarity;

        //  update pet information ui
        cs_PetView.AddNum = apet.additionalAtt + apet.additionalCure + apet.additionalHP + apet.additionalSpeed;
        cs_PetView.addNumActive = true;
        cs_PetView.IconID = apet.number;
        cs_PetView.iconActive = true;
        cs_PetView.blackState = 0;
        cs_PetView.levelActive = false;
        cs_PetView.specialActive = false;
        cs_PetView.IsPreference = false;
        cs_PetView.addNumActive = false;
        cs_PetView.selectNumIndex = 0;

        // Either lookup may return null; that view then shows icon 0 with its name hidden.
        skill tempLSkill = onApplicationLaunched.skillController.getSkill(apet.lSkill);
        skill tempSkill = onApplicationLaunched.skillController.getSkill(apet.pSkill);
		cs_LSkillView.bStarActive = false;
        cs_SkillView.bStarActive = false;
        if(tempLSkill != null)
        {
            cs_LSkillView.iconID = tempLSkill.id;
            cs_LSkillView.bSkillNameActive = true;
            cs_LSkillView.skillName = tempLSkill.name;
            cs_LSkillView.skillType = 0;
        }
        else
        {
            cs_LSkillView.iconID = 0;
            cs_LSkillView.bSkillNameActive = false;
            cs_LSkillView.skillName = string.Empty;
            cs_LSkillView.skillType = 0;
        }

        if(tempSkill != null)
        {
            cs_SkillView.iconID = tempSkill.id;
            cs_SkillView.bSkillNameActive = true;
            cs_SkillView.skillName = tempSkill.name;
            cs_SkillView.skillType = 0;
        }
        else
        {
            cs_SkillView.iconID = 0;
            cs_SkillView.bSkillNameActive = false;
            cs_SkillView.skillName = string.Empty;
            cs_SkillView.skillType = 0;
        }

        //  initialize skill controller
        if(List_SkillCS.Count > 0)
        {
            // Views from the previous call are destroyed and the panel's cells cleared before
            // rebuilding, so repeated updates do not stack cells.
            foreach(TALVENOSkillView tempView in List_SkillCS)
            {
                GameObject.Destroy(tempView.gameObject);
            }
            csPanelView.clearHorizontalCell();
            List_SkillCS.Clear();
        }

        // One cell per slot. A slot beyond the skill list, or with an id of zero or less, gets the
        // empty -1 icon; a positive id whose lookup fails leaves the view as created.
        for(int i = 0; i < apet.slot; ++i)
        {
            TALVENOSkillView tempSkillView = TALVENOSkillView.CreateSkillView();
            csPanelView.addHorizontalCell(tempSkillView);
            tempSkillView.transform.position = csPanelView.transform.position;

            List_SkillCS.Add(tempSkillView);
            if(i < apet.skills.Count && apet.skills[i].d > 0)
            {
                skill tempPSkill = onApplicationLaunched.skillController.getSkill(apet.skills[i].d);
                if(tempPSkill != null)
                {
                    // Slot skills use needid for the icon and booktype as the type, unlike the two
                    // single views, which use id and type 0.
                    tempSkillView.iconID = tempPSkill.needid;
                    tempSkillView.bSkillNameActive = true;
                    tempSkillView.skillName = tempPSkill.name;
                    tempSkillView.skillType = tempPSkill.booktype;
                }
            }
            else
            {
                tempSkillView.iconID = -1;
                tempSkillView.bStarActive = false;
            }
        }
        // Lays out the cells once all of them have been added.
        csPanelView.updateUIWithHorizontal();
    }


    /// <summary>
    /// Hides both the team and pet panels.
    /// </summary>
    public void TeanAbdPet()
    {
        go_TeamInfo.SetActiveRecursively (false);
        go_PetInfo.SetActiveRecursively (false);
    }

    public void ShowTeamInfo(int actNum, int rankNum)
    {
        go_TeamInfo.SetActiveRecursively (true);
        go_PetInfo.SetActiveRecursively (false);

        lab_TeamActNum.text = string.Empty + actNum;
        lab_TeamRankNum.text = string.Empty + rankNum;
    }


    /// <summary>
    /// Only the two team number labels change; the team panel keeps its own state.
    /// </summary>
    public void Activate(bool b)
    {
        lab_TeamActNum.gameObject.SetActiveRecursively(b);
        lab_TeamRankNum.gameObject.SetActiveRecursively(b);

    }

    /// <summary>
    /// Exactly one of the two panels is shown: team for true, pet for false.
    /// </summary>
    public void ShowTeamInfo(bool value)
    {
        if(value)
        {
            go_TeamInfo.SetActiveRecursively(true);
            go_PetInfo.SetActiveRecursively(false);
        }
        else
        {
            go_TeamInfo.SetActiveRecursively(false);
            go_PetInfo.SetActiveRecursively(true);
        }
    }

    public void ShowPetInfo(int actNum)
    {
        go_TeamInfo.SetActiveRecursively (false);
        go_PetInfo.SetActiveRecursively (true);

        // The prefix is string 1172, the same id InitPetInformation gives lab_TeamActTitle.
        lab_PetActNum.text = StringsController.GetString(1172) + " " +actNum;
    }
    [HideInInspector]
    public event DelegateFunc OneSpoilsShowOver;
    /// <summary>
    /// Which path runs is fixed at creation through status_close.
    /// </summary>
    public void OnBtnClose()
    {
        if (status_close)
        {
            TALVENOPart2Controller.part2Ctrl.HiddenPetInfoView();
        }
        else
        {
            OneSpoilsShowOver();
        }
    }
    private void OnBtnShowSkill()
    {
        // A new all-skills view is created on each call, parented under this panel and filled from
        // currentPet, so updateInfoWithPet must have run first.
        TALVENOShowPetAllSkillView csShowSkill = TALVENOShowPetAllSkillView.CreatePetAllSkillView();

        csShowSkill.transform.parent = transform;
        csShowSkill.FreshUIWithPet(currentPet);
        csShowSkill.ShowView();
    }

    public void HiddenPetInfoView()
    {
        // Shrinks the panel to zero over 0.3 seconds and destroys it through the tween's
        // myDelegateFunc callback instead of at once.
        MiniItween tempItween = MiniItween.ScaleTo(this.gameObject,Vector3.zero,0.3f,MiniItween.EasingType.EaseOutQuad);
        tempItween.myDelegateFunc += destory;
    }

    public void destory()
    {
        Destroy(gameObject);
    }

    public event BtnEvent myBtnEvent;
    /// <summary>
    /// Default creation makes closing go through TALVENOPart2Controller.
    /// </summary>
    public static TALVENOPetInformation     CreatePetInfo()
    {
        return CreatePetInfo(true);
    }
    
    public static TALVENOPetInformation     CreatePetInfo(bool status)
    {
        // Returns null when the named prefab cannot be loaded. Otherwise the instance is
        // initialised at once, so it is ready for updateInfoWithPet before its Start runs.
        UnityEngine.Object tempObject = TALVENO.YEObject("TALVENOPetInformation");
        if(tempObject != null)
        {
            GameObject tempGO = GameObject.Instantiate(tempObject) as GameObject;
            TALVENOPetInformation csPetInfo = tempGO.GetComponent<TALVENOPetInformation>();
            csPetInfo.status_close = status;
            csPetInfo.InitPetInformation();
            return csPetInfo;
        }
        return null;
    }
}
