/*
 * Drives the pre-battle confirmation panel: it shows the dungeon, the wave count, the power cost,
 * the player's team, the helper pet and both leader skills, and it starts the fight. Init must run
 * first, through CreateFightConfirmation; it builds the pet and skill views and caches the
 * original positions of the button and labels. freshView then fills the panel for one sub-dungeon
 * and selects team 0. OnBtnChangeTeam, checkTeamColor and the red-alert tween loop keep the team
 * display and the colour check in step. Confirmation goes through load, colour and fee checks.
 * Alerts come back to handlers that switch on the alert tag.
 */
using UnityEngine;
using System.Collections.Generic;

public class TALVENOFightConfirmation : MonoBehaviour
{
    /// <summary>
    /// Alert tags for the team-extension flow. onBtnOk sends the extension request only for the
    /// first tag; the result window only closes.
    /// </summary>
    const int TRY_TO_EXTENDTEAM_WINDOW = 1;
    const int EXTENDTEAM_RESULT_WINDOW = 2;
    [SerializeField]
    GameObject go_HelpImage1;
    /// <summary>
    /// One view per go_Pets anchor. Indexes 0 to 4 show team members and index 5 shows the helper
    /// pet, so the prefab needs at least six anchors.
    /// </summary>
    List<TALVENOPetView> cs_Pets;
    [SerializeField]
    List<GameObject> go_Pets;
    public MDSQYText lab_DungeonsName;
    public MDSQYText lab_SubDungeonsName;
    public MDSQYText lab_Number;
    public MDSQYText lab_Power;
    public MDSQYText lab_YourSkill;
    public MDSQYText lab_HelperSkill;
    public MDSQYText lab_Helper;
    public MDSQYText lab_YourSkillDes;
    public MDSQYText lab_HelperSkillDes;
    [SerializeField]
    GameObject go_RedAlert;
    [SerializeField]
    MDSQYText lab_Lv80;
    [SerializeField]
    GameObject go_Lv80;

    [SerializeField]
    public MDSQYText lab_AutoFightCount;
    [SerializeField]
    public MDSQYText lab_AutoFightDes;

    [SerializeField]
    GameObject go_YourSkill;
    [SerializeField]
    GameObject go_helpSkill;
    [SerializeField]
    MDSQYButton btn_Ok;
    [SerializeField]
    MDSQYButton btn_Quick;

    TALVENOSkillView cs_YourSkill;
    TALVENOSkillView cs_HelpSkill;

    [SerializeField]
    List<MDSQYButton> lstTeamBtns;

    [SerializeField]
    MDSQYText lab_QuickWin;

    PlayerController pCtrl;

    /// <summary>
    /// Cached by freshView: the wave count and the possibly event-scaled power cost of the current
    /// sub-dungeon.
    /// </summary>
    int dugeonsWaves = 0;
    int dugeonsPower = 0;
    PetDataController petDataCtrl;
    /// <summary>
    /// Zero-based index of the selected team. It is sent as mTeamState + 1 when the fight starts,
    /// so team 0 becomes index 1.
    /// </summary>
    int mTeamState = 0;
    /// <summary>
    /// Filled by reference from canYiYangZhi during freshView.
    /// </summary>
    int mYiZhiChanCoin;

    Player curPlayer;
    AssisPet curHelpLeaderPet;

    /// <summary>
    /// Original layout positions, saved in Init before freshView may move these objects to x = 0.
    /// freshView puts them back when quick win is available.
    /// </summary>
    UnityEngine.Vector3 v3_OkPos;
    UnityEngine.Vector3 v3_labPos1;
    UnityEngine.Vector3 v3_labPos2;

    PetTeam curTeam;
    /// <summary>
    /// Result of checkTeamColor. OnBtnOK and the red-alert loop read it, so it must be recomputed
    /// after every team change.
    /// </summary>
    bool b_TeamColorOk = true;
    /// <summary>
    /// Starts at 1 so that the first switch to team 0 is not skipped by OnBtnChangeTeam's same-team
    /// early return.
    /// </summary>
    int currentIdx = 1;
    UnityEngine.Vector3 v3_Team1BtnPos = new UnityEngine.Vector3(-3.729193f, 1.776584f, -0.1f);
    UnityEngine.Vector3 v3_Team2BtnPos = new UnityEngine.Vector3(1.326834f, 1.776584f, -0.1f);

    /// <summary>
    /// Must run before freshView, which reads the cached positions, the pet views and the
    /// controllers set here.
    /// </summary>
    public void Init()
    {
        lab_YourSkill.text = StringsController.GetString(1241);
        lab_HelperSkill.text = StringsController.GetString(1243);
        lab_Helper.text = StringsController.GetString(2147);

        UI.SetLabelText(lab_QuickWin, 1272);

        UI.SetLabelText(lab_Lv80, 1242);
        UI.SetLabelText(btn_Ok.title, 1213);
        UI.SetLabelText(btn_Quick.title, 1212);

        cs_Pets = new List<TALVENOPetView>();

        v3_OkPos = btn_Ok.transform.localPosition;
        v3_labPos1 = lab_AutoFightCount.transform.localPosition;
        v3_labPos2 = lab_AutoFightDes.transform.localPosition;

        cs_YourSkill = TALVENOSkillView.CreateSkillView();
        cs_YourSkill.transform.position = go_YourSkill.transform.position;
        cs_YourSkill.transform.parent = go_YourSkill.transform;
        // The skill icon is placed on its anchor in world space and then parented, so it sits at
        // the anchor at 0.62 scale.
        cs_YourSkill.transform.localScale = new UnityEngine.Vector3(0.62f, 0.62f, 1.0f);

        cs_HelpSkill = TALVENOSkillView.CreateSkillView();
        cs_HelpSkill.transform.position = go_helpSkill.transform.position;
        cs_HelpSkill.transform.parent = go_helpSkill.transform;
        cs_HelpSkill.transform.localScale = new UnityEngine.Vector3(0.62f, 0.62f, 1.0f);

        // Clears every highlight and labels each button with string 1002 and the 1-based team
        // number, so button 0 shows 1.
        for (int i = 0; i < lstTeamBtns.Count; i++)
        {
            lstTeamBtns[i].SelectHight = false;
            UI.SetLabelText(lstTeamBtns[i].title, TALVENO.Replace(1002, i + 1));
        }

        petDataCtrl = onApplicationLaunched.petController;
        pCtrl = onApplicationLaunched.playerController;

        // One pet view is created per anchor, in anchor order, so cs_Pets indexes match go_Pets
        // indexes.
        for (int i = 0; i < go_Pets.Count; i++)
        {
            TALVENOPetView aView = TALVENOPetView.CreatePetView();
            aView.transform.position = go_Pets[i].transform.position;
            aView.transform.parent = go_Pets[i].transform;
            aView.transform.localScale = new UnityEngine.Vector3(0.9f, 0.9f, 1.0f);
            cs_Pets.Add(aView);
        }

        lab_Number.textColor = UnityEngine.Color.blue;
        lab_Power.textColor = UnityEngine.Color.yellow;
    }

    /// <summary>
    /// Shows the leader's skill icon, name and description. Text falls back to "None" when there is
    /// no team, no leader, or no skill found for the leader's skill id.
    /// </summary>
    void updateTeamPet(PetTeam aTeam)
    {
        if (aTeam != null && aTeam.getLeader() != null)
        {
            cs_YourSkill.iconID = aTeam.getLeader().lSkill;

            skill cSkill = onApplicationLaunched.skillController.getSkill(aTeam.getLeader().lSkill);
            if (cSkill != null)
            {
                lab_YourSkillDes.text = cSkill.remark;
                lab_YourSkill.text = TALVENO.YEString(1241, ":", cSkill.name);
            }
            else
            {
                lab_YourSkillDes.text = "None";
                lab_YourSkill.text = TALVENO.YEString(1241, ":None");
            }
        }
        else
        {
            lab_YourSkillDes.text = "None";
            lab_YourSkill.text = TALVENO.YEString(1241, ":None");
        }
    }

    /// <summary>
    /// Fills the panel for one sub-dungeon with the player and helper pet. It ends by resetting the
    /// team selection to team 0 and running the colour check and the alert effect.
    /// </summary>
    public void freshView(SubDungeons aSubDungeons, Player aPlayer, AssisPet aPet, DungeonsUI adgUI)
    {
        int maxLevel = 30;
        int lv = onApplicationLaunched.playerController.ur_level;
        int autoFightCount = onApplicationLaunched.playerController.autoBattleCount;
        UI.SetLabelText(lab_AutoFightCount, TALVENO.Replace(1215, lv, autoFightCount));
        UI.SetLabelText(lab_AutoFightDes, TALVENO.Replace(1216, maxLevel));

        // At level 30 or above, the count label shows the level-30 text and the description label
        // is turned off.
        if (lv >= maxLevel)
        {
            lab_AutoFightDes.gameObject.SetActiveRecursively(false);

            UI.SetLabelText(lab_AutoFightCount, TALVENO.Replace(1216, maxLevel));
        }
        else
        {
            lab_AutoFightDes.gameObject.SetActiveRecursively(true);
        }
        
        // Whatever the branch above chose, both auto-fight labels end up inactive here.
        lab_AutoFightCount.gameObject.SetActive(false);
        lab_AutoFightDes.gameObject.SetActive(false);
       
        SQYUIPlayer.playerInstanse.freshPlayerInfo();
        int cost = aSubDungeons.costPower;
        // For event type 1 the cost is scaled and rounded with MathHelper.MidpointRounding. For
        // example, costPower 12 with factor 0.5 gives 6. Other types use costPower as is.
        if (adgUI.type == 1)
        {
            cost = MathHelper.MidpointRounding(aSubDungeons.costPower * adgUI.factor);
        }
        dugeonsPower = cost;
        dugeonsWaves = aSubDungeons.waves;
        curPlayer = aPlayer;
        curHelpLeaderPet = aPet;
        lab_Power.text = StringsController.GetString(1030) + dugeonsPower;
        lab_Number.text = StringsController.GetString(1031) + dugeonsWaves;
        lab_SubDungeonsName.text = aSubDungeons.floorname;
        DungeonsController cDunCtrl = onApplicationLaunched.dungeonsController;

        Dungeons aDungeons = null;
        // The city name is set only when the dungeon is found; otherwise the label keeps its
        // previous text.
        if (cDunCtrl.DungeonsList.TryGetValue(aSubDungeons.cityid, out aDungeons))
        {
            lab_DungeonsName.text = aDungeons.cityname;
        }
        
        if (aPet != null)
        {
            cs_Pets[5].IconID = aPet.petNum;
            cs_Pets[5].levelActive = true;
            cs_Pets[5].Level = aPet.level;
        }

        // Decides whether quick win is offered. When it is not, the Ok button and the labels move
        // to x = 0 and the quick-win controls are hidden. When it is, the positions saved in Init
        // are restored.
        bool bHyc = cDunCtrl.canYiYangZhi(aSubDungeons.floorid, ref mYiZhiChanCoin);

        UnityEngine.Vector3 aPos;
        if (!bHyc)
        {
            aPos = btn_Ok.transform.localPosition;
            aPos.x = 0;
            btn_Ok.transform.localPosition = aPos;
            btn_Quick.gameObject.SetActiveRecursively(false);

            aPos = lab_AutoFightCount.transform.localPosition;
            aPos.x = 0;
            lab_AutoFightCount.transform.localPosition = aPos;

            aPos = lab_AutoFightDes.transform.localPosition;
            aPos.x = 0;
            lab_AutoFightDes.transform.localPosition = aPos;
            lab_QuickWin.gameObject.SetActive(false);
            
        }
        else
        {
            btn_Ok.transform.localPosition = v3_OkPos;
            btn_Quick.gameObject.SetActiveRecursively(true);

            lab_AutoFightCount.transform.localPosition = v3_labPos1;
            lab_AutoFightDes.transform.localPosition = v3_labPos2;

            lab_QuickWin.gameObject.SetActive(true);
        }
        

        // The helper skill is looked up through the pet data for aPet's number, and the text falls
        // back to "NONE" when no skill is found.
        PetData cPetData = petDataCtrl.getPetDataFromNum(aPet.petNum);
        cs_HelpSkill.iconID = cPetData.lSkill;
        skill bSkill = onApplicationLaunched.skillController.getSkill(cPetData.lSkill);
        if (bSkill != null)
        {
            lab_HelperSkillDes.text = bSkill.remark;
            lab_HelperSkill.text = TALVENO.YEString(1243, ":", bSkill.name);
        }
        else
        {
            lab_HelperSkillDes.text = "NONE";
            lab_HelperSkill.text = TALVENO.YEString(1243, ":NONE");
        }

        // On these tutorial steps the help tool is pointed at go_HelpImage1.
        if (TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_HelperConfirm || TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_Part1Main2
            || TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_TryDungeons)
        {
            BanHelpTool.Instance.SetTarget(go_HelpImage1, false);
        }

        // All four team highlights are cleared. currentIdx is set to 1 so that OnBtnChangeTeam(0)
        // passes its same-team check, highlights button 0 and redraws the pet slots.
        for (int i = 0; i < 4; i++)
        {
            lstTeamBtns[i].SelectHight = false;
        }
        mTeamState = 0;
        currentIdx = 1;
        OnBtnChangeTeam(0);

        // Called again after OnBtnChangeTeam, which already ran both.
        checkTeamColor();
        teamColorFalseEffect();
    }

    /// <summary>
    /// Runs three checks in order. A load shortfall raises alert 21 or 20, depending on whether a
    /// month card exists. A colour mismatch raises alert 1. Only when both checks pass is the
    /// one-based team index stored and the fight started.
    /// </summary>
    void OnBtnOK()
    {
        

        // Compares the player's total allowed load (teamOverload plus ur_load) with the load of
        // the current team. For example, 30 + 20 < 55 blocks the fight.
        if (pCtrl.teamOverload + pCtrl.ur_load < curTeam.currentTeamOverload)
        {
            if (onApplicationLaunched.playerController.monthCard != null)
            {
                Debug.LogError(" test111");
                TALVENOAlertView aAlert = TALVENOAlertView.CreateAlertView(21, TALVENO.YEStrings(1391, 1050, 1059));
                aAlert.myAlertViewBehaviour += this.AlertViewBehaviour;
                aAlert.showView();
                return;
            }
            else
            {
                Debug.LogError(" test222");
                TALVENOAlertView aAlert = TALVENOAlertView.CreateAlertView(20, TALVENO.YEStrings(1385, 1072, 1059));
                aAlert.myAlertViewBehaviour += this.AlertViewBehaviour;
                aAlert.showView();
                return;
            }
        }

        if (b_TeamColorOk)
        {
            Debug.LogError(" test333");
            TALVENODataManager.getInstance().mPetTeamIndex = mTeamState + 1;
            TALVENOPart1Controller.part1Instance.FightConfirmOK();
        }
        else
        {
            Debug.LogError(" test444");
            TALVENOAlertView aAlert = TALVENOAlertView.CreateAlertView(1, TALVENO.YEStrings(1287, 1050));
            aAlert.myAlertViewBehaviour += this.AlertViewBehaviour;
            aAlert.showView();
        }
    }

    /// <summary>
    /// Gathers the attribute of each non-null team member plus the helper pet's attribute. Every
    /// colour in the dungeon's teamColor must be among them. For example, required {1, 3} with
    /// attributes {1, 2, 2} fails on 3. A null or empty teamColor always passes.
    /// </summary>
    void checkTeamColor()
    {
        b_TeamColorOk = true;
        List<int> idxs = new List<int>();
        for (int i = 0; i < curTeam.team.Count; i++)
        {
            Pet temp = curTeam.getMember(i);
            if (temp != null)
            {
                PetData tPetData = petDataCtrl.getPetDataFromNum(temp.number);
                if (tPetData != null)
                {
                    idxs.Add(tPetData.attribute);
                }
            }
        }

        // The helper pet counts toward the colour requirement, so a colour the team lacks can
        // still be covered by the helper.
        PetData tleadData = petDataCtrl.getPetDataFromNum(curPlayer.assisPet.petNum);
        if (tleadData != null)
        {
            idxs.Add(tleadData.attribute);
        }

        Dungeons cDungeons = TALVENODataManager.getInstance().mDungones;

        if (cDungeons.teamColor != null && cDungeons.teamColor.Length > 0)
        {
            for (int i = 0; i < cDungeons.teamColor.Length; i++)
            {
                if (!idxs.Contains(cDungeons.teamColor[i]))
                {
                    b_TeamColorOk = false;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// If the player has fewer stones than the quick-win fee, shows alert 110, which leads to the
    /// stone shop. Otherwise shows confirmation alert 111, which starts the fight in quick-win
    /// mode.
    /// </summary>
    void OnBtnQuick()
    {
        if (pCtrl.ur_stone < GameUtils.getQuickWinFee())
        {
            string aTip = TALVENO.Replace(1107, pCtrl.ur_stone, GameUtils.getQuickWinFee());
            TALVENOAlertView aAlert = TALVENOAlertView.CreateTitleAlertView(110, StringsController.GetString(1062), aTip, StringsController.GetString(1072), StringsController.GetString(1073));
            aAlert.myAlertViewBehaviour += this.AlertViewBehaviour;
            aAlert.showView();
            return;
        }

        string tip = TALVENO.Replace(1108, pCtrl.ur_stone, GameUtils.getQuickWinFee());

        TALVENOAlertView aAlert2 = TALVENOAlertView.CreateTitleAlertView(111, StringsController.GetString(1062), tip, StringsController.GetString(1050), StringsController.GetString(1059));
        aAlert2.myAlertViewBehaviour += this.AlertViewBehaviour;
        aAlert2.showView();
    }

    /// <summary>
    /// One handler for every alert tag on this panel. OK and cancel only hide the alert; the alert
    /// object is destroyed when the hidden notification arrives. Tags not listed, such as 1, simply
    /// close.
    /// </summary>
    void AlertViewBehaviour(MDAlertBehaviour ab, MDBaseAlertView alertView)
    {
        int cTag = alertView.alertTag;
        switch (ab)
        {
            case MDAlertBehaviour.CLICK_OK:
                {
                    alertView.hiddenView();

                    if (cTag == 111)
                    {
                        // The quick-win flag and the team index are stored before FightConfirmOK,
                        // so they are in place when the fight is confirmed.
                        TALVENODataManager.getInstance().bYiZhiChan = true;
                        TALVENODataManager.getInstance().mPetTeamIndex = mTeamState + 1;
                        TALVENOPart1Controller.part1Instance.FightConfirmOK();
                    }
                    else if (cTag == 110)
                    {
                        SQYUIController.uiCtrlInstance.ViewToStoneShop();
                    }
                    else if (cTag == 20)
                    {
                        SQYUIController.uiCtrlInstance.ViewToStoneShop();
                    }
                    else if (cTag == 21)
                    {
                        SQYUIController.uiCtrlInstance.ViewToTeam();
                    }
                }
                break;
            case MDAlertBehaviour.CLICK_CANCEL:
                {
                    alertView.hiddenView();
                }
                break;
            case MDAlertBehaviour.VIEW_DID_HIDDEN:
                {
                    Destroy(alertView.gameObject);
                }
                break;
        }
    }

    /// <summary>
    /// Locked teams open the extension prompt and stop here. Otherwise the team data and the leader
    /// skill always update first; the buttons and the five pet slots change only when the index
    /// differs from currentIdx. Slots beyond the team's size, or null members, are drawn empty at
    /// alpha 5.
    /// </summary>
    void OnBtnChangeTeam(int teamIdx)
    {
        if(switchIfTeamIsExtend(teamIdx))
        {
            return;
        }
        
        switchToWhichTeam(teamIdx);
        
        if(currentIdx == teamIdx){
            return;
        }
        
		lstTeamBtns[currentIdx].SelectHight = false;
		lstTeamBtns[teamIdx].SelectHight = true;
		currentIdx = teamIdx;
        
        for (int i = 0; i < 5 ; i++)
        {
            if (i < curTeam.team.Count)
            {
                Pet temp = curTeam.team[i];
                if (temp == null)
                {
                    cs_Pets[i].IconID = 0;
                    cs_Pets[i].iconAlpha = 5;
                    cs_Pets[i].levelActive = false;
                }
                else
                {
                    cs_Pets[i].iconAlpha = 10;
                    cs_Pets[i].IconID = temp.number;
                    cs_Pets[i].Level = temp.level;
                    cs_Pets[i].levelActive = true;
                }
            }
            else
            {
                cs_Pets[i].IconID = 0;
                cs_Pets[i].iconAlpha = 5;
                cs_Pets[i].levelActive = false;
            }
        }
        
        // The level-80 notice shows only while GiftBattle.openFivePet() is false.
        if (GiftBattle.openFivePet())
        {
            go_Lv80.SetActiveRecursively(false);
            lab_Lv80.gameObject.SetActiveRecursively(false);
        }
        else
        {
            go_Lv80.SetActiveRecursively(true);
            lab_Lv80.gameObject.SetActiveRecursively(true);
        }
        
        checkTeamColor();
        teamColorFalseEffect();
    }

    /***
     * 切换队伍。
     * 如果是没有开通的开通的队伍，会弹出开通窗口。
     * 
     ***/
    private bool switchIfTeamIsExtend(int teamIndex)
    {
        bool switchIsIntercepted = false;
        
        // Indexes 2 and above are locked until the team is extended. The response handler is
        // registered here and removed in http_onReceieve, so each prompt waits for one reply.
        if (!petDataCtrl.hasBeenExtendedTeam && teamIndex >= 2)
        {
            // 是没有开通的队伍.
            switchIsIntercepted = true;
            
            string title = StringsController.GetString(166);
            string message = StringsController.GetString(167);
            string buttonMessage = StringsController.GetString(22);
            TALVENOAlertView alertView = TALVENOAlertView.CreateTitleAlertView(TRY_TO_EXTENDTEAM_WINDOW, title, message, buttonMessage, null);
            alertView.myAlertViewBehaviour += this.onBtnOk;
            alertView.showView();

            TALVENONetController.netCtrlInstance.RegisterRespondMethod(this.http_onReceieve);
        }
        return switchIsIntercepted;
    }
    
    /// <summary>
    /// Handles both extension alerts. OK on the prompt sends the EXTEND_TEAM_COUNT request for the
    /// current player id. Cancel hides the alert, and the hidden notification destroys it.
    /// </summary>
    private void onBtnOk(MDAlertBehaviour ab, MDBaseAlertView alertView)
    {
        if (ab == MDAlertBehaviour.CLICK_OK)
        {
            if(alertView.alertTag == TRY_TO_EXTENDTEAM_WINDOW)
            {
                onApplicationLaunched.networkEngine.httpEngine
                    .sendHttpRequest(RequestFactory.instanceHttpRequest(RequestType.EXTEND_TEAM_COUNT,
                    new CommonParam(onApplicationLaunched.playerController.ur_id)));
            }
            alertView.hiddenView();
        }
        
        else if (ab == MDAlertBehaviour.CLICK_CANCEL)
        {
            alertView.hiddenView();
        }
        else if (ab == MDAlertBehaviour.VIEW_DID_HIDDEN)
        {
            Destroy(alertView.gameObject);
        }
    }
    
    /// <summary>
    /// Unregisters itself first so that later responses are not handled here. A null response, or
    /// one whose type is not ExtendTeamCountResponse, is shown as failure, the same as an ERROR
    /// status.
    /// </summary>
    private void http_onReceieve(object obj)
    {
        Conntecting.HiddenView();
        TALVENONetController.netCtrlInstance.DeleteRespondEventMethod(this.http_onReceieve);
        
        ExtendTeamCountResponse response = obj as ExtendTeamCountResponse;
        string title = null;
        string message = null;
        string buttonMessage = null;
        if (response != null && response.status != Response.ERROR)
        {
            title = StringsController.GetString(170);
            message = StringsController.GetString(168);
            buttonMessage = StringsController.GetString(22);
        }
        else
        {
            title = StringsController.GetString(171);
            message = StringsController.GetString(169);
            buttonMessage = StringsController.GetString(22);
        }
        
        TALVENOAlertView alertView = TALVENOAlertView.CreateTitleAlertView(EXTENDTEAM_RESULT_WINDOW, title, message, buttonMessage, null);
        alertView.myAlertViewBehaviour += this.onBtnOk;
        alertView.showView();
    }

    /// <summary>
    /// Updates only the index, the team and the leader skill. OnBtnChangeTeam redraws the pet
    /// slots.
    /// </summary>
    void switchToWhichTeam(int teamIndex)
    {
        mTeamState = teamIndex;
        // No bounds check: teamIndex must be a valid index into myTeams.
        curTeam = petDataCtrl.myTeams[teamIndex];
        updateTeamPet(curTeam);
    }

	/// <summary>
	/// Any running tween is removed first so fades do not stack. While the check fails, the alert
	/// fades from alpha 0.1 to 0.5 in 0.35 s, then RedAlertColorEffectEnd fades it back and calls
	/// this method again, which makes a pulse loop. The loop stops once a passing check hides the
	/// alert.
	/// </summary>
	void teamColorFalseEffect()
	{
		MiniItween aMi = go_RedAlert.GetComponent<MiniItween>();
		if (aMi != null)
		{
			Destroy(aMi);
		}
		if (b_TeamColorOk)
		{
			go_RedAlert.SetActive(false);
		}
		else{
			go_RedAlert.SetActive(true);
			go_RedAlert.renderer.material.color = new Color(1, 1, 1, 0.1f);
			MiniItween mi1 = MiniItween.ColorTo(go_RedAlert, new V4(1,1,1,0.5f), 0.35f, MiniItween.EasingType.Normal);
			mi1.myDelegateFunc += this.RedAlertColorEffectEnd;
		}
	}

	/// <summary>
	/// Schedules the fade-down half of the pulse only while the colour check still fails, so a
	/// passing check ends the loop here.
	/// </summary>
	void RedAlertColorEffectEnd()
	{
		if (!b_TeamColorOk)
		{
			MiniItween aMi = go_RedAlert.GetComponent<MiniItween>();
			if (aMi != null)
			{
				Destroy(aMi);
			}
			MiniItween mi1 = MiniItween.ColorTo(go_RedAlert, new V4(1,1,1,0.1f), 0.35f, MiniItween.EasingType.Normal);
			mi1.myDelegateFunc += this.teamColorFalseEffect;
		}
	}

    /// <summary>
    /// Loads the prefab with TALVENO.YEObject, instantiates it and runs Init, which freshView
    /// depends on. Returns null if the resource is missing.
    /// </summary>
    public static TALVENOFightConfirmation CreateFightConfirmation()
    {
        UnityEngine.Object viewObjectResource = TALVENO.YEObject("TALVENOFightConfirmation");
        if (viewObjectResource != null)
        {
            GameObject viewObject = (GameObject)UnityEngine.Object.Instantiate(viewObjectResource);
            TALVENOFightConfirmation fightConfirmation = viewObject.GetComponent<TALVENOFightConfirmation>();
            fightConfirmation.Init();
            return fightConfirmation;
        }
        return null;
    }
}
