/*
 * Shows one pet's details and skills in a popup and reports button presses to subscribers through
 * myOperatPetViewBehaviour; the operation code decides what the preference button does.
 * CreateOperatView instantiates the prefab and builds the child pet and skill views once.
 * updateUIWithPet then fills them from a Pet, and it must run before any button handler, since
 * those read curPet. showView and hiddenView animate the root object's vertical scale with
 * MiniItween, and the end of the hide tween raises VIEW_DID_HIDDEN so the owner can react. Escape
 * acts as cancel while an object named btn_Close exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TALVENOPetOperatView : MonoBehaviour 
{
	/// <summary>
	/// Each event carries the view itself, the operation pressed and the pet shown at that moment,
	/// which is null until updateUIWithPet has run.
	/// </summary>
	public delegate void OperatPetViewBehaviour(TALVENOPetOperatView petOPView,ESQYPetOperate eop,Pet apet);
	public event OperatPetViewBehaviour myOperatPetViewBehaviour;
	
	/// <summary>
	/// Start sets this to the most recent instance that started; nothing here clears it.
	/// </summary>
	public static TALVENOPetOperatView mInstance = null;
	
	/// <summary>
	/// Values for mOpCode: LOOK makes the preference button toggle isPreference, and EVOLUTION
	/// makes it raise CLICK_SELECT. Any other value leaves that button without effect and its title
	/// unchanged.
	/// </summary>
	public const int OP_CODE_LOOK = 1;
	public const int OP_CODE_EVOLUTION = 2;
	public int mOPViewTag;
	private int _mOpCode = 0;
	public int mOpCode{
		get { return this._mOpCode;}
		set {this._mOpCode = value;}	
	}
	
	[SerializeField]
	private TALVENOPetInfoCtrl csPetInfo = null;

	[SerializeField]
	private GameObject go_PetPanel;
	private TALVENOPetView csPetView;
	private Pet curPet;

	[SerializeField]
	private List<GameObject> list_SkillPanels;
	private List<TALVENOSkillView> list_SkillViews;

	[SerializeField]
	private MDSQYButton btn_Preference;
	[SerializeField]
	private MDSQYButton btn_PetInfo;
	[SerializeField]
	private MDSQYButton btn_Close;
	
	[SerializeField]
	private GameObject goAllGOS;
	
	[SerializeField]
	private MDPanelView csSkillPanel;
	/// <summary>
	/// Every skill icon gets this scale, so all of them draw at half size.
	/// </summary>
	private Vector3 v3SkillScale = new Vector3(0.5f,0.5f,0.5f);

	void Start() 
	{
		this.InitPetOperatView();

		mInstance = this;
	}

	[SerializeField]
	private MDSQYText lab_LSkillTitle;
	[SerializeField]
	private MDSQYText lab_BSkillTitle;
	[SerializeField]
	private MDSQYText lab_PSkillTitle;
	
	/// <summary>
	/// Guards InitPetOperatView, which runs both from CreateOperatView and from Start; the second
	/// call returns at once, so child views are not created twice.
	/// </summary>
	private bool bInitView = false;
	private void InitPetOperatView()
	{
		if (this.bInitView == true) {
			return;
		}
		this.bInitView = true;

		UI.SetLabelText(this.lab_LSkillTitle,1098);
		UI.SetLabelText(this.lab_BSkillTitle,1099);
		UI.SetLabelText(this.lab_PSkillTitle,1100);
		
		UI.SetLabelText(this.btn_Close.title,1188);
		UI.SetLabelText(this.btn_PetInfo.title,1189);

		// The pet view is moved to the panel's world position before parenting, and Unity keeps
		// the world position when the parent is set, so the view lands on the panel.
		this.csPetView = TALVENOPetView.CreatePetView();
		this.csPetView.transform.position = this.go_PetPanel.transform.position;
		this.csPetView.transform.parent = this.go_PetPanel.transform;
		
		this.csSkillPanel.InitPanelView();

		this.list_SkillViews = new List<TALVENOSkillView>();
		
		// Creates one skill view per configured panel. updateUIWithPet indexes entries 0 and 1, so
		// it needs at least two panels.
		foreach (GameObject skillPanel in this.list_SkillPanels) {
			TALVENOSkillView sv = TALVENOSkillView.CreateSkillView();
			sv.transform.position = skillPanel.transform.position;
			sv.transform.parent = skillPanel.transform;
			sv.iconID = -1;
			this.list_SkillViews.Add(sv);
		}

	}

	public void updateUIWithPet(Pet apet)
	{
		this.curPet = apet;

		this.csPetInfo.UpdateInformationWithPet(apet);

		this.csPetView.IconID = apet.number;
		this.csPetView.levelActive = true;
		this.csPetView.Level = apet.level;
		
		// A non-positive lSkill and a null pSkill both show icon 0 instead of an id.
		this.list_SkillViews[0].iconID = (apet.lSkill <= 0) ? 0 : apet.lSkill;
		this.list_SkillViews[1].iconID = (apet.pSkill == null) ? 0 : apet.pSkill.id;

		this.list_SkillViews[0].transform.localScale = this.v3SkillScale;
		this.list_SkillViews[1].transform.localScale = this.v3SkillScale;
		
		// Clears the horizontal panel first, so repeated calls do not stack up cells from the
		// previous pet.
		this.csSkillPanel.clearHorizontalCell();
		
		SkillController skillCtrl = onApplicationLaunched.skillController;
		
		// Adds one cell per slot, and slots beyond the learned skills show icon 0. With slot 3 and
		// two skills, cells 0 and 1 get the looked-up needid and cell 2 gets 0.
		for (int i = 0; i < apet.slot; i++) {
			TALVENOSkillView sv = TALVENOSkillView.CreateSkillView();
			sv.transform.parent = this.csSkillPanel.transform;
			sv.transform.localPosition = Vector3.zero;
			sv.transform.localScale = this.v3SkillScale;
			if (i < apet.skills.Count) {
				skill skl = skillCtrl.getSkill(apet.skills[i].d);
				sv.iconID = skl.needid;
			}
			else {
				sv.iconID = 0;
			}
			this.csSkillPanel.addHorizontalCell(sv);
		}
		this.csSkillPanel.updateUIWithHorizontal();
		this.freshPreferenceTitle();
	}

	/// <summary>
	/// Look mode flips the flag and refreshes the title before notifying, so listeners see the new
	/// value.
	/// </summary>
	private void OnBtnAddPreference()
	{
		if (this._mOpCode == OP_CODE_LOOK) {
			this.curPet.isPreference = !this.curPet.isPreference;
			this.freshPreferenceTitle();
			this.myOperatPetViewBehaviour(this,ESQYPetOperate.CLICK_PREF,this.curPet);
		}
		else if (this._mOpCode == OP_CODE_EVOLUTION) {
			this.myOperatPetViewBehaviour(this,ESQYPetOperate.CLICK_SELECT,this.curPet);
		}
	}

	private void OnBtnPetInfo()
	{
		if (this.myOperatPetViewBehaviour != null) {
			this.myOperatPetViewBehaviour(this,ESQYPetOperate.CLICK_PET_INFO,this.curPet);
		}
	}

	private void freshPreferenceTitle()
	{
		if (this._mOpCode == OP_CODE_LOOK) {
			if (this.curPet.isPreference) {
				this.btn_Preference.title.text = StringsController.GetString(1071);
			}
			else {
				this.btn_Preference.title.text = StringsController.GetString(1070);
			}
		}
		else if (this._mOpCode == OP_CODE_EVOLUTION) {
			this.btn_Preference.title.text = StringsController.GetString(1077);
		}
	}

	private void OnBtnCancel()
	{
		if (this.myOperatPetViewBehaviour != null) {
			this.myOperatPetViewBehaviour(this,ESQYPetOperate.CLICK_CACEL,this.curPet);
		}
	}

	private Vector3 tempPosition;
	public void showView()
	{
		// Saves the position so the coroutine can restore it. Until then the root sits at x = 1000
		// for one frame.
		this.tempPosition = this.goAllGOS.transform.position; 
		this.goAllGOS.transform.position = new Vector3(1000, this.tempPosition.y, this.tempPosition.z);
		StartCoroutine(this.showViewIE());
	}
	
	IEnumerator showViewIE()
	{
		yield return new WaitForEndOfFrame();
		
		// The view starts nearly flat (y scale 0.01) and opens to 1.4 over 0.25 s; hiddenView
		// tweens back to the same flat scale.
		this.goAllGOS.transform.localScale = new Vector3(1.3f,0.01f,1.0f);
		this.goAllGOS.transform.position = this.tempPosition; 

		MiniItween it = MiniItween.ScaleTo(this.goAllGOS,new Vector3(1.3f,1.4f,1.0f),0.25f,MiniItween.EasingType.Normal);
		it.myDelegateFunc += this.showViewEnd;
	}

	public void showViewEnd()
	{
		// During the merge or evolution tutorial steps, the select-pet guide target is shown once
		// the popup has finished opening.
		if (TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_WillMerge ||
			TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_WillEvolution) {
			TALVENOHelpManager.self.showTargetWithKey(GUIDE_TARGET.GT_SelectPet,false);
		}
	}
	
	public void hiddenView()
	{
		MiniItween it = MiniItween.ScaleTo(this.goAllGOS,new Vector3(1.3f,0.01f,1.0f),0.25f,MiniItween.EasingType.Normal);
		it.myDelegateFunc += this.hiddenViewEnd;
	}
	
	/// <summary>
	/// Runs as the close tween's callback, so the owner is told only after the view has closed
	/// visually.
	/// </summary>
	private void hiddenViewEnd()
	{
		if (this.myOperatPetViewBehaviour != null) {
			this.myOperatPetViewBehaviour(this,ESQYPetOperate.VIEW_DID_HIDDEN,this.curPet);
		}
	}

	/// <summary>
	/// Returns null when the prefab cannot be loaded. InitPetOperatView runs before mOpCode is set,
	/// so initialisation does not depend on the mode.
	/// </summary>
	public static TALVENOPetOperatView CreateOperatView(int opCode)
	{
		Object viewWithName = TALVENO.YEObject( "TALVENOPetOperatView" );
		if (viewWithName != null) {
			GameObject newView = Object.Instantiate(viewWithName) as GameObject;
			TALVENOPetOperatView petOPView = newView.GetComponent<TALVENOPetOperatView>();
			petOPView.InitPetOperatView();
			petOPView.mOpCode = opCode;
			return petOPView;
		}
		return null;
	}
	
	void Update() {
		// Looks the object up by name every frame. Escape cancels only while such an object exists
		// and the tutorial flag is off.
		GameObject _loginPage = GameObject.Find("btn_Close");
		if (Input.GetKeyDown(KeyCode.Escape) && _loginPage != null && !GooglePlusAccountManager.getInstance().isTutorialStarted) {
			this.OnBtnCancel();
		}
	}

	/// <summary>
	/// Returns true only when objects named btn_Close and lab_Title both exist anywhere in the
	/// scene, not only inside this view.
	/// </summary>
	public bool hasPopupWindow()
	{
		GameObject closeButton = GameObject.Find("btn_Close");
		GameObject titleLabel = GameObject.Find("lab_Title");
		if (closeButton != null && titleLabel != null) {
			return true;
		}
		return false;
	}
}
