/*
 * Shows the player's pet teams one at a time, with a row of slot icons and details for the
 * selected pet. CreatePetTeamE instantiates the prefab and runs InitView once.
 * viewWillAppearAndInit then picks normal or PvP teams, snapshots every team's pet ids into
 * tempTeamIds and selects slot 0. Tapping an empty slot or the change button records the team and
 * slot on the part-two controller and calls PetBoxViewWillAppear; UpdateTeamInfoFromPart2 redraws
 * afterwards. On leaving, willDisappearAndJudge compares each team with the snapshot and sends a
 * change request for each team that differs.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class TALVENOPetTeamEController : TALVENOBaseMonoBehaviour 
{
	/// <summary>
	/// The fifth slot, index 4, is shown and selectable only when GiftBattle.openFivePet() returns
	/// true.
	/// </summary>
	private const int mLV80Index = 4;
	
	[SerializeField]
	private MDSQYText lab_80LvOpen;
	[SerializeField]
	private SXSprite cs_80LvOpen;
	[SerializeField]
	private MDSQYButton btn_Change;

	[SerializeField]
	private MDSQYText lab_leader;

	[SerializeField]
	private MDSQYText lab_PetType;
	[SerializeField]
	private MDSQYText lab_PetType2;
	[SerializeField]
	private MDSQYText lab_PetName;
	[SerializeField]
	private TALVENOEquipBaseInfo csPetBaseInfo;
	[SerializeField]
	private TALVENOTeamCombatInfo csTeamCombat;
	[SerializeField]
	private TALVENOPetStarInfo csPetStar;
	[SerializeField]
	private TALVENOPetSkillsView cspetSkillView;

	[SerializeField]
	private MDSQYText lab_TotalOverLoad;
	[SerializeField]
	private MDSQYText lab_OverLoad;

	[SerializeField]
	List<GameObject> lstPanelPetViews;
	List<TALVENOPetView> lstPetView;

	[SerializeField]
	List<GameObject> lstEquipmentPanels;
	List<TALVENOEpView> lstEquipments;

	private PlayerController pCtrl;
	private PetDataController pdCtrl;

	// 数据
	List<PetTeam> ownTeams;
	/// <summary>
	/// The team currently on screen, which UpdateTeamInformation takes from ownTeams at mTeamIndex.
	/// </summary>
	PetTeam curOPTeam;

	/// <summary>
	/// Holds a per-team list of pet ids taken when the view appears, with -1 for an empty slot and
	/// a null entry for a missing team; IsTeamChanged compares against it.
	/// </summary>
	private List<List<int>> tempTeamIds;

	/// <summary>
	/// At 0, OnBtnChange may open the pet box. OnBtnChange sets it to 1, and only didHiddenView
	/// sets it back to 0, so repeated taps open the box once.
	/// </summary>
	private int mChangeTeamState = 0;

	private int TEAM_INDEX1 = 0; 
	private int TEAM_INDEX2 = 1;
	private int TEAM_INDEX3 = 2;
	private int TEAM_INDEX4 = 3; 
	private int mTeamIndex = 0;

	private int mSelectIndex = 0;

	private TALVENOPart2Controller part2Ctrl;
	private bool b_isPVP = false;

	private bool bInitView = false;
	
	private void InitView()
	{
		if (this.bInitView == true) {
			return;
		}
		this.bInitView = true;
		InitBehaviour();
		
		UI.SetLabelText(this.lab_80LvOpen, 1242);
		UI.SetLabelText(this.lab_leader, 1175);
		
		this.pCtrl = onApplicationLaunched.playerController;
		this.pdCtrl = onApplicationLaunched.petController;
		
		this.part2Ctrl = TALVENOPart2Controller.part2Ctrl; 
		
		this.lstPetView = new List<TALVENOPetView>();
		this.tempTeamIds = new List<List<int>>();
		// Pet views are placed at their panels' positions but parented to this controller's own
		// transform.
		for (int i = 0; i < this.lstPanelPetViews.Count; i++) {
			TALVENOPetView pv = TALVENOPetView.CreatePetView();
			pv.transform.position = this.lstPanelPetViews[i].transform.position;
			pv.transform.parent = this._transform;
			this.lstPetView.Add(pv);
		}

		this.lstEquipments = new List<TALVENOEpView>();
	}

	private void OnBtnChange()
	{
		if (this.mChangeTeamState == 0) {
			this.mChangeTeamState = 1;
			
			// Stores the slot and team on the part-two controller before PetBoxViewWillAppear
			// runs.
			this.part2Ctrl.mPetTeamWillChangeIndex = this.mSelectIndex;
			this.part2Ctrl.mPetWillChangeTeam = this.mTeamIndex;

			if (TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_InTeam) {
				TALVENOHelpManager.self.helpIndex = TALVENO_HELP_STATE.HS_PetBox_SelectPet;
			}
			this.part2Ctrl.PetBoxViewWillAppear();
		}
	}
	
	private void OnBtnSelectPet(int idx)
	{
		// The locked fifth slot shows an alert instead of being selected. Otherwise a filled slot
		// shows its pet, and an empty one goes straight to OnBtnChange.
		if (GiftBattle.openFivePet() == false && idx == mLV80Index) {
			TALVENOAlertView alert = TALVENOAlertView.CreateAlertView(1, TALVENO.YEStrings(1245,1050));
			alert.myAlertViewBehaviour += this.AlertViewEndWithBehaviour;
			alert.showView();
		}
		else {
			this.mSelectIndex = idx;
			Pet apet = this.curOPTeam.getMember(idx);
			if (apet != null) {
				showTeamPetInfoWithIndex(apet);
			}
			else {
				this.OnBtnChange();
			}
		}

		// Checked after either branch. If OnBtnChange has already advanced the step, this
		// condition no longer matches.
		if (TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_InTeam) {
			TALVENOHelpManager.self.helpIndex = TALVENO_HELP_STATE.HS_PetBox_SelectPet;
		}
	}

	void AlertViewEndWithBehaviour(MDAlertBehaviour ab,MDBaseAlertView alert)
	{
		// OK only starts the hide animation; the alert is destroyed after it reports that it has
		// hidden.
		switch(ab) {
		case MDAlertBehaviour.CLICK_OK:
			alert.hiddenView();
			break;
		case MDAlertBehaviour.VIEW_DID_HIDDEN:
			Destroy(alert.gameObject);
			break;
		}
	}
	/// <summary>
	/// 刷新排名
	/// </summary>
	private void OnBtnFresh()
	{
		// The refresh is ignored while tutorial help needs to show.
		if (TALVENOHelpManager.self.needShowHelp()) {
			return;
		}

		// The handler is registered before the request and removes itself on the response, so each
		// request updates the UI once.
		TALVENONetController.netCtrlInstance.RegisterRespondMethod(this.ResponeGetYourRank);
		TALVENONetController.netCtrlInstance.RequestFreshTeamRank(this.curOPTeam.team_type, this.curOPTeam.getTeamGs());
		Conntecting.ShowView(2036);
	}
	private void ResponeGetYourRank(object obj)
	{
		TALVENONetController.netCtrlInstance.DeleteRespondEventMethod(this.ResponeGetYourRank);
		Conntecting.HiddenView();
		
		this.csTeamCombat.freshTeamCombatUI(this.curOPTeam.rank);
	}

	public void viewWillAppearAndInit(bool isPvp = false)
	{
		this.b_isPVP = isPvp;

		if (this.b_isPVP) {
			// The new list belongs to this controller, but its PetTeam objects are the same
			// references, so member changes made to those teams elsewhere are visible here.
			this.ownTeams = new List<PetTeam>(this.pdCtrl.pvpTeam);
		}
		else {
			this.ownTeams = new List<PetTeam>(this.pdCtrl.myTeams);
		}

		if(this.ownTeams.Count > 1)
		{
			SQYUIController.uiCtrlInstance.showRankButton(true);
		}
		else
		{
			SQYUIController.uiCtrlInstance.showRankButton(false);
		}



		// Must run before the snapshot and the leader lookup below, because it sets curOPTeam.
		this.UpdateTeamInformation();
		
		this.tempTeamIds.Clear();
		// Example: a team holding pets with ids 7 and 9 around an empty middle slot is stored as
		// [7, -1, 9].
		foreach (PetTeam pt in this.ownTeams) {
			if (pt != null && pt.team != null) {
				List<int> val = new List<int>();
				foreach (Pet apet in pt.team) {
					if (apet != null) {
						val.Add(apet.id);
					}
					else {
						val.Add(-1);
					}
				}
				this.tempTeamIds.Add(val);
			}
			else {
				this.tempTeamIds.Add(null);
			}
		}
		this.csPetBaseInfo.FreshUIWithPet(curOPTeam.getLeader());

		// Selecting slot 0 fills the detail panel for the first pet, or opens the pet box if slot
		// 0 is empty.
		this.OnBtnSelectPet(0);

		StartCoroutine(this.ShowHelpIE1());

		// In the team-rank tutorial step, the first help message is shown, and HelpDidHidden
		// continues the sequence when that message closes.
		if(TALVENOHelpManager.self.helpIndex==TALVENO_HELP_STATE.HS_TeamRank)
		{
			BanHelpTool.Instance.Destroy();
			TALVENOHelpWoman.self.message = StringsController.GetString(10010);
			TALVENOHelpWoman.self.myHelpDidHidden += HelpDidHidden;
			TALVENOHelpWoman.self.showTextWithAnimation(true,1.2f);
		}
	}

	void HelpDidHidden()
	{
		// Unsubscribes first, so each subscription runs once. At HS_TeamRank it shows the rank
		// target, and three seconds later ShowHelpIE shows a second message and moves to
		// HS_TeamRankMsg. When that message closes, this method runs again, moves on to
		// HS_TryDungeons and highlights the adventure button.
		TALVENOHelpWoman.self.myHelpDidHidden -= HelpDidHidden;
		if(TALVENOHelpManager.self.helpIndex==TALVENO_HELP_STATE.HS_TeamRank)
		{
			TALVENOHelpManager.self.showTargetWithKey(GUIDE_TARGET.GT_TeamRank, false,1.0f);
			StartCoroutine(this.ShowHelpIE());
		}
		else if(TALVENOHelpManager.self.helpIndex==TALVENO_HELP_STATE.HS_TeamRankMsg)
		{
			TALVENOHelpManager.self.helpIndex = TALVENO_HELP_STATE.HS_TryDungeons;
			BanHelpTool.Instance.SetArrow(BanHelpTool.ArrowPos.Down);
			TALVENOHelpManager.self.showTargetWithKey(GUIDE_TARGET.GT_AdventureBtn, false,1.0f);
		}
	}
	IEnumerator ShowHelpIE1()
	{
		// After a short wait, the HS_WillToTeam step advances to HS_InTeam and help is attached to
		// the second slot's view (index 1).
		yield return new WaitForSeconds(0.01f);
		
		if (TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_WillToTeam) {
			TALVENOHelpManager.self.helpIndex = TALVENO_HELP_STATE.HS_InTeam;
			this.lstPetView[1].showHelp();
		}
	}
	IEnumerator ShowHelpIE()
	{
		yield return new WaitForSeconds(3.0f);

		if(TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_TeamRank)
		{
			BanHelpTool.Instance.Destroy();
			TALVENOHelpWoman.self.message = StringsController.GetString(10012);
			TALVENOHelpWoman.self.myHelpDidHidden += HelpDidHidden;
			TALVENOHelpWoman.self.showTextWithAnimation(true,1.2f);
			TALVENOHelpManager.self.helpIndex = TALVENO_HELP_STATE.HS_TeamRankMsg;
		}
	}

	void UpdateTeamInformation()
	{
		this.curOPTeam = ownTeams[this.mTeamIndex];

		// When five-pet teams are open, the fifth view is shown and reset to not preferred,
		// unselected and not in use. Otherwise the lock sprite and label take its place.
		if (GiftBattle.openFivePet()) {
			this.cs_80LvOpen.gameObject.SetActive(false);
			this.lab_80LvOpen.gameObject.SetActive(false);
			this.lstPetView[mLV80Index].gameObject.SetActive(true);
            TALVENOPetView pv = this.lstPetView[mLV80Index];
			pv.IsPreference = false;
			pv.selectNumIndex = 0;
			pv.InUsing = false;
		}
		else {
			this.cs_80LvOpen.gameObject.SetActive(true);
			this.lab_80LvOpen.gameObject.SetActive(true);
			this.lstPetView[mLV80Index].gameObject.SetActive(false);
		}

		PlayerController pc = onApplicationLaunched.playerController;
		// Shown as current/limit. With a team load of 30, teamOverload 40 and ur_load 10, the text
		// ends with 30/50.
		int levelOverload = pc.teamOverload + pc.ur_load;
		string str_leveload = string.Empty + this.curOPTeam.currentTeamOverload + "/" + levelOverload;
		this.lab_TotalOverLoad.text = TALVENO.YEString(1253, ": ", str_leveload);
		
		for (int i = 0; i < this.lstPetView.Count; i++) {
			this.lstPetView[i].iconActive = true;
			// A slot shows a pet only if the team list reaches that index and holds a pet there.
			// Otherwise it shows icon 0 with the level hidden.
			if (i < this.curOPTeam.team.Count && this.curOPTeam.team[i] != null) {
				this.lstPetView[i].IconID = this.curOPTeam.team[i].number;
				this.lstPetView[i].levelActive = true;
				this.lstPetView[i].Level = this.curOPTeam.team[i].level;
			}
			else {
				this.lstPetView[i].IconID = 0;
				this.lstPetView[i].levelActive = false;
			}
		}
	}

	public string getRankTitle()
	{
		return StringsController.GetString(1066);
	}

	public string getTitle()
	{
		string title = string.Empty;

		if (this.b_isPVP) {
			return StringsController.GetString(16621);
		}

		// Non-PvP titles carry the one-based team number, so mTeamIndex 0 gives 1.
		title = TALVENO.Replace(1002,mTeamIndex+1);
		
		return title;
	}

	/// <summary>
	/// Wraps through the teams in ownTeams, back to 0 after the last one.
	/// </summary>
	public void OnBtnRank()
	{
		// With three teams, index 2 becomes 0. Slot 0 is then reselected for the new team.
		this.mTeamIndex = (++this.mTeamIndex) % this.ownTeams.Count;
		this.UpdateTeamInformation();
		this.OnBtnSelectPet(0);
	}

	public void didHiddenView()
	{
		// Lets OnBtnChange work again on the next visit to the pet box.
		this.mChangeTeamState = 0;
		ShowOne.soInstance.DeleteShowOne();
		SQYUIController.uiCtrlInstance.SetBackgroundActive(true, 0.3f);


		if (TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_TryDungeons ||
			TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_WillToPart1) {
			BanHelpTool.Instance.SetArrow(BanHelpTool.ArrowPos.Up);
			SQYUIController.uiCtrlInstance.showButtonHelp(0);
		}
	}
	
	private void OnBtnRote(int rote)
	{
		// Passes rote multiplied by 30, so rote 2 sends 60.
		ShowOne.soInstance.Rota_Obj(rote * 30);
	}

	public void showCurPetTeam()
	{
		SQYUIController.uiCtrlInstance.SetBackgroundActive(false, 0.3f);
		this.UpdateTeamInfoFromPart2();
	}

	public void UpdateTeamInfoFromPart2()
	{
		this.UpdateTeamInformation();

		// Reselects the previous slot if it is still filled; otherwise the selection falls back to
		// slot 0.
		Pet apet = this.curOPTeam.getMember(this.mSelectIndex);
		if (apet != null) {
			this.OnBtnSelectPet(this.mSelectIndex);
		}
		else {
			this.mSelectIndex = 0;
			OnBtnSelectPet(0);
		}

		if (TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_PetBox_SelectPet) {
			TALVENOHelpManager.self.helpIndex = TALVENO_HELP_STATE.HS_WillToPart1;
			BanHelpTool.Instance.SetArrow(BanHelpTool.ArrowPos.Down);
			TALVENOHelpManager.self.showTargetWithKey(GUIDE_TARGET.GT_AdventureBtn, false);
		}
	}
	

	void showTeamPetInfoWithIndex(Pet apet)
	{
		ShowOne.soInstance.GenerateEnemy(apet.number);
		SQYUIController.uiCtrlInstance.SetBackgroundActive(false, 0.3f);
		
		this.csTeamCombat.freshTeamCombatUI(this.curOPTeam.rank, apet.getGs());
		
		this.lab_OverLoad.text = TALVENO.YEString(1171, ": ", apet.teamOverload.ToString());

		this.lab_PetName.text = apet.name;
		// The type text is the string at 50000 plus the pet's type, followed by NO. and the pet
		// number.
		this.lab_PetType.text = StringsController.GetString(50000 + apet.type) + " NO." + apet.number;
		
		string str = string.Empty;
		Color _color = new Color(0,0,0,0);
		// Attributes 1 to 5 each choose a label and an opaque tint. Any other value leaves an
		// empty label and a fully transparent colour (0,0,0,0).
		switch (onApplicationLaunched.petController.getPetDataFromNum(apet.number).attribute) {
		case 1:
			str = StringsController.GetString(2193);
			_color.r = 1.0f;
			_color.g = 184f/255f;
			_color.b = 184f/255f;
			_color.a = 1.0f;
			break;
		case 2:
			str = StringsController.GetString(2194);
			_color.r = 171f/255f;
			_color.g = 1.0f;
			_color.b = 254f/255f;
			_color.a = 1.0f;
			break;
		case 3:
			str = StringsController.GetString(2195);
			_color.r = 197f/255f;
			_color.g = 1.0f;
			_color.b = 156f/255f;
			_color.a = 1.0f;
			break;
		case 4:
			str = StringsController.GetString(2196);
			_color.r = 1.0f;
			_color.g = 249f/255f;
			_color.b = 168f/255f;
			_color.a = 1.0f;
			break;
		case 5:
			str = StringsController.GetString(2197);
			_color.r = 210f/255f;
			_color.g = 201f/255f;
			_color.b = 1.0f;
			_color.a = 1.0f;
			break;
		}
		this.lab_PetType2.text = str;
		this.lab_PetType2.textColor = _color;

		// TALVENOPetStarInfo shows no stars if rarity exceeds its object count.
		this.csPetStar.star = apet.rarity;

		this.cspetSkillView.freshWithPet(apet);
		this.csPetBaseInfo.FreshUIWithPet(apet);
	}

	public void re_initialized(ExtendTeamCountResponse response)
	{
		if(response != null && response.data != null)
		{
			ExtendTeamData[] dataList = response.data;
			// Treats each extended team's type as a one-based team index and resets that team's
			// snapshot to a single entry: the leader id of the first normal team. IsTeamChanged
			// then treats the missing slots as empty.
			foreach(ExtendTeamData extendTeamData in dataList)
			{
				if(extendTeamData !=null)
				{
					this.tempTeamIds[ extendTeamData.type -1 ] = new List<int>();
					this.tempTeamIds[ extendTeamData.type -1 ].Add(pdCtrl.myTeams[0].getLeader().id);							
				}
			}

		}
	}

	bool IsTeamChanged(int teamIndex)
	{
		bool isChanged = false;
		
		// An out-of-range index reports no change. Example: snapshot [7, -1] against current [7,
		// -1, 9] counts as changed, because slot 2 is read as -1 against 9.
		if(teamIndex >= 0 && teamIndex < this.ownTeams.Count) {
			List<int> oldTeam = this.tempTeamIds[teamIndex];
			List<int> currentTeam = new List<int>();
			foreach(Pet pet in this.ownTeams[teamIndex].team) {
				if (pet != null) {
					currentTeam.Add(pet.id);
				}
				else {
					currentTeam.Add(-1);
				}
			}
			
			// Compares every current slot, treating slots beyond the snapshot as empty; a null snapshot entry here throws.
			int count = currentTeam.Count;
			for(int i=0; i < count; ++i) {
				int oldId = i < oldTeam.Count ? oldTeam[i] : -1;
				if (oldId != currentTeam[i]) {
					isChanged = true;
					break;
				}
			} 
		}
		return isChanged;
	}
	
	void notifyServer (int teamIndex) 
	{
		if(teamIndex >= 0 && teamIndex < this.ownTeams.Count) {
			List<int> petids = new List<int>();
			// Unlike the snapshot, the request sends empty slots as 0.
			for(int i = 0; i < this.ownTeams[teamIndex].team.Count; i++) {
				if(this.ownTeams[teamIndex].team[i] != null) {
					petids.Add(this.ownTeams[teamIndex].team[i].id);
				}
				else {
					petids.Add(0);
				}
			}
			
			TALVENONetController.netCtrlInstance.RequestChangeTeam(
				this.ownTeams[teamIndex].team_id, 
				this.ownTeams[teamIndex].team_type, 
				petids.ToArray(), 
				this.ownTeams[teamIndex].getTeamGs()
			);
		}
		
	}
	public void willDisappearAndJudge()
	{
		// Nothing is saved while tutorial help needs to show.
		if (TALVENOHelpManager.self.needShowHelp()) {
			return;
		}

		bool isChanged = false;
		// Each differing team gets its own request, and the connecting view appears once if any
		// team differed.
		for(int i=0;i < this.ownTeams.Count; ++i)
		{
			isChanged |= this.IsTeamChanged(i);
			if(IsTeamChanged(i))
				this.notifyServer(i);
		}

		if(isChanged)
		{
			Conntecting.ShowView(2036);
		}
	}

	public static TALVENOPetTeamEController CreatePetTeamE()
	{
		// Returns null when the prefab cannot be loaded; otherwise InitView builds the pet views
		// before the controller is returned.
		Object viewWithName = TALVENO.YEObject( "TALVENOPetTeamView" );
		if (viewWithName != null) {
			
			GameObject newView = Object.Instantiate(viewWithName) as GameObject;
			
			TALVENOPetTeamEController petTeam = newView.GetComponent<TALVENOPetTeamEController>();
			petTeam.InitView();
			return petTeam;
		}
		return null;
	}
}
