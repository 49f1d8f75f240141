/*
 * Runs the pet evolution screen. It fills pet, material and skill icon slots for a chosen pet,
 * checks whether evolution is allowed, and sends the request, or passes a locally built reply
 * while the help guide runs. It then plays the evolution effect and reloads the screen with the
 * evolved pet. InitEvolution must run first; it runs once, through CreateEvolution or Start.
 * curPet and list_PetNumber are set by updateInformationWithPet and later read by OnBtnOk and
 * beginAnimation, while nextPet is set from the reply.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class TALVENOEvolutionController : MonoBehaviour {

	[SerializeField]private MDSQYText lab_CostCoinTitle;
	[SerializeField]private MDSQYText lab_CostCoin;
	[SerializeField]private TALVENOPetInfoCtrl petInfoCtrl;
	[SerializeField]private List<GameObject> goSkillList;
	[SerializeField]private List<GameObject> goPetList;
	[SerializeField]private MDPanelView panelSkillViews;
	[SerializeField]private MDSQYText lab_LSkill;
	[SerializeField]private MDSQYText lab_BSkill;
	[SerializeField]private MDSQYText lab_Skills;
	[SerializeField]private MDSQYText lab_OkTitle;

	private List<TALVENOSkillView> skillViewList;
	private List<TALVENOPetView> petViewList;
	/// <summary>
	/// Holds the current pet's number, then each material number counted in
	/// updateInformationWithPet; beginAnimation hands it to the effect.
	/// </summary>
	private List<int> list_PetNumber;
	
	private int nextNumber;
	private Pet curPet;
	private Pet nextPet;
	private int showPetNumber;
	private ArrayList needPets;
	private TALVENOPart2Controller part2;
	private PlayerController pCtrl;
	private PetDataController pdCtrl;

	private bool bInitView = false;
	/// <summary>
	/// Runs at most once. CreateEvolution calls it right after instantiating, before Unity calls
	/// Start, so Start's call stops at the guard.
	/// </summary>
	private void InitEvolution()
	{
		if (bInitView)
		{
			return;
		}
		bInitView = true;

		lab_CostCoinTitle.text = StringsController.GetString(1162);
		lab_LSkill.text = StringsController.GetString(1098);
		lab_BSkill.text = StringsController.GetString(1099);
		lab_Skills.text = StringsController.GetString(1100);
		lab_OkTitle.text = StringsController.GetString(1037);
	
		part2 = TALVENOPart2Controller.part2Ctrl;
		pCtrl = onApplicationLaunched.playerController;
		pdCtrl = onApplicationLaunched.petController;

		petViewList = new List<TALVENOPetView>();
		skillViewList = new List<TALVENOSkillView>();

		for (int idx = 0; idx<goPetList.Count; idx++)
		{
			TALVENOPetView petView = TALVENOPetView.CreatePetView();
			if (petView != null)
			{
				petView.transform.position = goPetList[idx].transform.position;
				petView.transform.parent = goPetList[idx].transform;
				petView.transform.localScale = new Vector3(0.9f, 0.9f, 1.0f);
				petView.IconID = 0;
				petViewList.Add(petView);
			}
		}
		for (int idx = 0; idx<goSkillList.Count; idx++) {
			TALVENOSkillView skillView = TALVENOSkillView.CreateSkillView();
			if (skillView != null)
			{
				skillView.transform.position = goSkillList[idx].transform.position;
				skillView.transform.parent = goSkillList[idx].transform;
				skillView.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
				skillView.iconID = 0;
				skillView.bStarActive = false;
				skillViewList.Add(skillView);
			}
		}
	}

	// Use this for initialization
	void Start () {
		if (TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_WillEvolution) {
			TALVENOHelpManager.self.showTargetWithKey (GUIDE_TARGET.GT_EvoOKBtn, false);	
		}
		
		InitEvolution();
	}
	
	/// <summary>
	/// Needs InitEvolution done and at least six pet views and six skill views. list_PetNumber is
	/// rebuilt on each call, so a later call with the evolved pet replaces all earlier data.
	/// </summary>
	public void updateInformationWithPet(Pet aPet)
	{
		if (list_PetNumber == null)
		{
			list_PetNumber = new List<int>();
		}

		list_PetNumber.Clear();
		list_PetNumber.Add(aPet.number);
		curPet = aPet;

		PetData petDt = pdCtrl.getPetDataFromNum(aPet.number);
		
		// If the pet has an evolved form, the preview and info panel show that form; otherwise the
		// info panel shows aPet itself.
		if (petDt.evoToNumber>0)
		{
			showPetNumber = petDt.evoToNumber;
			ShowOneView();
			Pet evPet = pdCtrl.createEvoPet(aPet);
			petInfoCtrl.UpdateInformationWithPet(evPet);
		}
		else
		{
			petInfoCtrl.UpdateInformationWithPet(aPet);
		}
		
		petViewList[0].IconID = aPet.number;
		PetData petData = pdCtrl.getPetDataFromNum(aPet.number);
		
		int[] arr_mterial = new int[]{petData.evoMaterial_1, petData.evoMaterial_2,petData.evoMaterial_3,petData.evoMaterial_4,petData.evoMaterial_5};
		int realMtCounts = 0;

		for (int idx=0; idx<5; idx++)
		{
			petViewList[idx+1].IconID = arr_mterial[idx];
			petViewList[idx+1].iconAlpha = 10;
			petViewList[idx+1].blackState = 0;
			
			PetData dt = pdCtrl.getPetDataFromNum(arr_mterial[idx]);
			// Pet view 0 is the pet, and views 1–5 are the five materials. A material that
			// findMaterialCount, given the numbers gathered so far, reports as zero is dimmed and
			// shows its maxLevel. A 0 slot is dimmed with no level. Any other material is counted
			// and appended, so later lookups receive it too. Example: materials {12, 0, 12, 0, 0},
			// both found, give realMtCounts 2 and list_PetNumber {pet, 12, 12}.
			if ((arr_mterial[idx] != 0) && ((pdCtrl.findMaterialCount(list_PetNumber.ToArray(), arr_mterial[idx]))<=0))
			{
				petViewList[idx+1].iconAlpha = 4;
				petViewList[idx+1].levelActive = true;
				petViewList[idx+1].blackState = 3;
				petViewList[idx+1].Level = dt.maxLevel;
			}
			else if (arr_mterial[idx] == 0)
			{
				petViewList[idx+1].iconAlpha = 3;
				petViewList[idx+1].blackState = 3;
				petViewList[idx+1].levelActive = false;
			}
			else if (arr_mterial[idx] != 0)
			{
				realMtCounts ++;
				list_PetNumber.Add(arr_mterial[idx]);
			}
		}
		
		// The fee uses the pet's maxLevel and the counted materials, not the five slots.
		lab_CostCoin.text = string.Format("{0}{1}",string.Empty,PetData.Evo_Fee(aPet.maxLevel, realMtCounts));
		
		skillViewList[0].iconID = aPet.lSkill;
		skillViewList[1].iconID = aPet.pSkill.id;
		
		panelSkillViews.InitPanelView();
		panelSkillViews.clearHorizontalCell();
		
		// Skill views 2–5 are the slot cells. Those below aPet.slot are laid out, and the ones
		// holding a learned skill show its needid. Example: slot 3 with one skill shows cells 2–4,
		// with an icon only on 2, and hides 5.
		for (int idx=0; idx<4; idx++)
		{
			if (idx<aPet.slot)
			{
				panelSkillViews.addHorizontalCell(skillViewList[idx+2]);
				
				skillViewList[idx+2].gameObject.SetActiveRecursively(true);
				skillViewList[idx+2].bSkillNameActive = false;
				skillViewList[idx+2].skillType = 0;
				
				if (idx<aPet.skills.Count) 
				{
					skill sk = onApplicationLaunched.skillController.getSkill(aPet.skills[idx].d);
					skillViewList[idx+2].iconID = sk.needid;
				}
				else
				{
					skillViewList[idx+2].iconID = 0;
					skillViewList[idx+2].bStarActive = false;
				}
			}
			else
			{
				skillViewList[idx+2].gameObject.SetActiveRecursively(false);
			}
		}
		panelSkillViews.updateUIWithHorizontal();
	}
	
	
	/// <summary>
	/// Opens the data view for one of curPet's materials and removes the preview; a 0 material does
	/// nothing.
	/// </summary>
	private void OnBtnMaterialWithIndex(int idx)
	{ 
		PetData petData = pdCtrl.getPetDataFromNum(curPet.number);
		int[] arr_mterial = new int[]{petData.evoMaterial_1, petData.evoMaterial_2,petData.evoMaterial_3,petData.evoMaterial_4,petData.evoMaterial_5};

		
		if (idx >=0 && idx <=arr_mterial.Length && arr_mterial[idx]>0)
		{				
			TALVENOPart2Controller.part2Ctrl.ShowPetDataInfoView(arr_mterial[idx]);
			ShowOne.soEvolution.DeleteShowOne();
		} 
	} 
	
	private void OnBtnOk()
	{
		List<PetData> petdts = null;
		List<Pet> pts =  null;
		
		// pts receives the pets to consume, and their ids form the request. The handler is
		// registered before either kind of reply can arrive.
		int evStatus = PetData.evolutionStatus(curPet, out petdts, out pts);
		if (evStatus == (int)EVOSTATUS.EVOSTATUS_OK)
		{
			int[] arr = new int[pts.Count];
			for (int idx = 0; idx< pts.Count; idx++) {
				arr[idx] = pts[idx].id;
			}

			// While the help guide runs, nothing is sent: UserGuide builds the reply, which goes
			// straight to ResponseEvolutionEnd.
			if (TALVENOHelpManager.self.needShowHelp())
			{
				BanHelpTool.Instance.Destroy();
				TALVENONetController.netCtrlInstance.RegisterRespondMethod(ResponseEvolutionEnd);
				Request req = TALVENONetController.netCtrlInstance.getRequestEvolution(curPet.id, arr);
				
				ResponseEvolutionEnd(UserGuide.getInstance().getEvoResp(curPet.number,req));
			}
			else
			{
				TALVENONetController.netCtrlInstance.RegisterRespondMethod(ResponseEvolutionEnd);
				TALVENONetController.netCtrlInstance.RequestEvolution(curPet.id, arr);
				
				Conntecting.ShowView(2036);
			}
			
			//Pangea
			GooglePlusAccountManager.doSendPangeaEvent(GooglePlusAccountManager.PANGEA_EVENTS.DT_TAP_EVOLVE);
		}
		else
		{
			int txtIndex = 1025;
			// The status is read as bit flags checked in the order BASIC, COIN, MATERIAL, SKILL.
			// The first set flag picks the text, and 1025 is used if none is set.
			if ((evStatus & (int)EVOSTATUS.EVOSTATUS_BASIC) == (int)EVOSTATUS.EVOSTATUS_BASIC)
			{
				txtIndex = 0x446;
			}
			else if ((evStatus & (int)EVOSTATUS.EVOSTATUS_COIN) == (int)EVOSTATUS.EVOSTATUS_COIN)
			{
				txtIndex = 0x447;
			} 
			else if ((evStatus & (int)EVOSTATUS.EVOSTATUS_MATERIAL) == (int)EVOSTATUS.EVOSTATUS_MATERIAL)
			{
				txtIndex = 0x448;
			}
			else if ((evStatus & (int)EVOSTATUS.EVOSTATUS_SKILL) == (int)EVOSTATUS.EVOSTATUS_SKILL)
			{
				txtIndex = 0x449;
			}
			
			TALVENOAlertView alertView =  TALVENOAlertView.CreateAlertView(1,TALVENO.YEStrings(txtIndex,1050));
			alertView.myAlertViewBehaviour += AlertViewWithBehaviour;
			alertView.showView();
		}
	}

	/// <summary>
	/// OK or cancel hides an alert, and its hidden event then destroys the object.
	/// </summary>
	private void AlertViewWithBehaviour(MDAlertBehaviour ab, MDBaseAlertView alertView)
	{
		int alertTag = alertView.alertTag;
		switch (ab)
		{
		case MDAlertBehaviour.CLICK_OK :
			if (alertTag == 1)
			{
				alertView.hiddenView();
			}
			else if (alertTag == 2)
			{
				alertView.hiddenView();
			}			
			break;
		case MDAlertBehaviour.CLICK_CANCEL :
			alertView.hiddenView();
			break;
		case MDAlertBehaviour.VIEW_DID_HIDDEN :
			Destroy(alertView.gameObject);
			break;
		case MDAlertBehaviour.CLICK_OTHER :
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// It unregisters itself first, so one reply is handled only once. Exception and error replies
	/// show an alert.
	/// </summary>
	private void ResponseEvolutionEnd(object obj)
	{
		Conntecting.HiddenView();
		TALVENONetController.netCtrlInstance.DeleteRespondEventMethod(ResponseEvolutionEnd);

		ExceptionResponse exResp = obj as ExceptionResponse;
		PetEvolutionResponse ptEvRp = obj as PetEvolutionResponse;

		if (exResp == null)
		{
			if (ptEvRp.status != Response.ERROR) 
			{
				if (TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_WillEvolution)
				{
					TALVENOHelpManager.self.helpIndex = TALVENO_HELP_STATE.HS_EvolutionEnd;
				}

				part2.MergeUpgradeAndRefreshPetBox();
				// Runs before updateInformationWithPet, because it reads curPet and list_PetNumber
				// for the old pet, which the update overwrites.
				beginAnimation();

				Evolution ev = ptEvRp.data[0];
				nextPet = pdCtrl.getPetObjectFromID((long)ev.ur_petid);

				// If no pet matches the first record's id, the screen keeps the old data.
				if (nextPet!= null) {
					updateInformationWithPet(nextPet);
				}
			}
			else
			{
				TALVENOAlertView alert = TALVENOAlertView.CreateAlertView(2, TALVENO.YEStrings(ptEvRp.errorCode,1050));
				alert.myAlertViewBehaviour += AlertViewWithBehaviour;
				alert.showView();
			}
		}
		else
		{
			TALVENOAlertView alert = TALVENOAlertView.CreateAlertView(2, TALVENO.YEStrings(exResp.exception,1050));
			alert.myAlertViewBehaviour += AlertViewWithBehaviour;
			alert.showView();
		}
	}

	/// <summary>
	/// Touch stays blocked until EvolutionAnimationEnd. If the pet data is missing, no effect
	/// starts and that end handler never runs.
	/// </summary>
	private void beginAnimation()
	{
		PetData petData = onApplicationLaunched.petController.getPetDataFromNum(curPet.number);
		if (petData !=null)
		{
			SQYUIController.CanTouch = false;
			FixedPointFX fx = FixedPointFX.CreateFixedPointFX();
			fx.transform.position = new Vector3(0, 0, -50);
			fx.myEvolutionEndAnimation +=EvolutionAnimationEnd;
			
			nextNumber = petData.evoToNumber;
			
			fx.SetAnimationWithPetList(petData.evoToNumber, list_PetNumber.ToArray());
		}
	}

	/// <summary>
	/// In the help guide's end step the screen stays open; otherwise the preview closes and the
	/// evolved pet's info opens.
	/// </summary>
	private void EvolutionAnimationEnd()
	{
		SQYUIController.CanTouch = true;
		if (TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_EvolutionEnd) {
			SQYUIController.uiCtrlInstance.showButtonHelp(1);	
		}
		else {
			didHiddenView();
			part2.ShowPetInfoView(nextPet);	
		}
	}
	
	public void ShowOneViewCurPet()
	{
		// nextPet is set only by a successful reply.
		StartCoroutine(ShowOneViewIE(nextPet.number));
	}

	public void ShowOneView()
	{
		StartCoroutine(ShowOneViewIE(showPetNumber));
	}
	
	IEnumerator ShowOneViewIE(int number)
	{
		yield return new WaitForSeconds(0.001f);
		
		ShowOne.soEvolution.GenerateEnemy(number);
		SQYUIController.uiCtrlInstance.SetBackgroundActive(false, 0.3f);
	}
	
	public void didHiddenView()
	{
		ShowOne.soEvolution.DeleteShowOne();
		SQYUIController.uiCtrlInstance.SetBackgroundActive(true, 0.3f);
	}

	/// <summary>
	/// Calls InitEvolution at once, so updateInformationWithPet works before Start. Returns null if
	/// the prefab doesn't load.
	/// </summary>
	public static TALVENOEvolutionController CreateEvolution()
	{
		Object Resources = TALVENO.YEObject("TALVENOEvolutionController");
		
		if (Resources != null)
		{
			GameObject mob = Instantiate(Resources) as GameObject;
			
			TALVENOEvolutionController ctrl = mob.GetComponent<TALVENOEvolutionController>();
			ctrl.InitEvolution();
			return ctrl;
		}
		
		return null;
	}
}
