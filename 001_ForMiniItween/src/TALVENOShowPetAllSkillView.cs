/*
 * Builds a vertical list of one pet's skill rows with a close button at the end, and runs its own
 * open and close scale animations while touch input is blocked. CreatePetAllSkillView instantiates
 * the template, initialises the panel once and places it at z -25. A FreshUIWithPet overload then
 * rebuilds the rows from either a Pet or a PetData. ShowView moves the view aside for one frame
 * and then scales it open from flat. Escape or OnBtnClose squashes it flat and destroys it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TALVENOShowPetAllSkillView : MonoBehaviour {

	[SerializeField]
	private MDPanelView ver_Panel;
	[SerializeField]
	private MDPanelViewCell btn_Close;
	[SerializeField]
	private MDSQYText lab_CloseTitle;
	
	
	/// <summary>
	/// Awake assigns this, so it points to the most recently awoken instance.
	/// </summary>
	public static TALVENOShowPetAllSkillView mInstance;	
	private bool bInitView = false;
	
	private void InitShowPetAllSkillView(){
		if(bInitView) return;
		bInitView = true;
		
		ver_Panel.InitPanelView();
		
		UI.SetLabelText(lab_CloseTitle, 1188);
	}
	
	
	/// <summary>
	/// Rows are added in this order: lSkill (kind 0), pSkill (kind 1), one row per slot (kind 2
	/// when learned, 3 when empty), and finally the close button. The kind is the first argument
	/// passed to FreshUIWithPetSkill.
	/// </summary>
	public void FreshUIWithPet(Pet apet){
		
		// Clearing first lets repeated calls rebuild the list instead of appending to it.
		ver_Panel.clearVerticalCell();
		
		if(apet.lSkill > 0){
			NegSkillInfo nsInfo = new NegSkillInfo(apet.lSkill, 0);
			TALVENOPetSkillInfoView petSkillView = TALVENOPetSkillInfoView.CreatePetSkillInfoView();
			petSkillView.FreshUIWithPetSkill(0,nsInfo,apet);
			ver_Panel.addVerticalCell(petSkillView.GetComponent<MDPanelViewCell>());
			petSkillView.transform.localPosition = new Vector3(0,0,-1);
		}
		
		if(apet.pSkill != null && apet.pSkill.id > 0){
			NegSkillInfo nsInfo = new NegSkillInfo(apet.pSkill.id, 0);
			TALVENOPetSkillInfoView petSkillView = TALVENOPetSkillInfoView.CreatePetSkillInfoView();
			petSkillView.FreshUIWithPetSkill(1,nsInfo,apet);
			ver_Panel.addVerticalCell(petSkillView.GetComponent<MDPanelViewCell>());
			petSkillView.transform.localPosition = new Vector3(0,0,-1);
		}
		
		// Every slot gets a row. For example, with slot 3 and two skills whose d values are 5 and
		// 0, row 0 is kind 2 and rows 1 and 2 are empty kind-3 rows.
		for(int i=0;i<apet.slot;i++){
			TALVENOPetSkillInfoView petSkillView = TALVENOPetSkillInfoView.CreatePetSkillInfoView();
			if(i < apet.skills.Count && apet.skills[i].d > 0){
				NegSkillInfo nsInfo = apet.skills[i];
				petSkillView.FreshUIWithPetSkill(2,nsInfo,apet);
			}
			else{
				petSkillView.FreshUIWithPetSkill(3,null,apet);
				petSkillView.setExpVisible(false);
			}
			ver_Panel.addVerticalCell(petSkillView.GetComponent<MDPanelViewCell>());
			petSkillView.transform.localPosition = new Vector3(0,0,-1);
		}
		// The close button is re-added after every clear so that it always stays the last cell.
		ver_Panel.addVerticalCell(btn_Close);
		
		ver_Panel.updateUIWithVertical(0);	
	}
	
	/// <summary>
	/// In this overload pSkill is a plain number, and no slot rows are built; only the two fixed
	/// skills and the close button appear.
	/// </summary>
	public void FreshUIWithPet(PetData apet){
		ver_Panel.clearVerticalCell();
		
		if(apet.lSkill > 0){
			NegSkillInfo nsInfo = new NegSkillInfo(apet.lSkill, 0);
			TALVENOPetSkillInfoView petSkillView = TALVENOPetSkillInfoView.CreatePetSkillInfoView();
			petSkillView.FreshUIWithPetSkill(0,nsInfo);
			ver_Panel.addVerticalCell(petSkillView.GetComponent<MDPanelViewCell>());
			petSkillView.transform.localPosition = new Vector3(0,0,-1);
		}
		
		if(apet.pSkill > 0){
			NegSkillInfo nsInfo = new NegSkillInfo(apet.pSkill, 0);
			TALVENOPetSkillInfoView petSkillView = TALVENOPetSkillInfoView.CreatePetSkillInfoView();
			petSkillView.FreshUIWithPetSkill(1,nsInfo);
			ver_Panel.addVerticalCell(petSkillView.GetComponent<MDPanelViewCell>());
			petSkillView.transform.localPosition = new Vector3(0,0,-1);
		}
		
		ver_Panel.addVerticalCell(btn_Close);
		
		ver_Panel.updateUIWithVertical(0);	
	}
	
	// Use this for initialization
	private void Start () {
		InitShowPetAllSkillView();
	}
	
	void Awake(){
	  	mInstance = this;
	}
	
	/// <summary>
	/// Escape closes the view only while some object named btn_Close exists anywhere in the scene
	/// and no tutorial is running. The Find lookup runs every frame.
	/// </summary>
	private void Update(){
		GameObject thisButton = GameObject.Find("btn_Close");
		if(Input.GetKeyDown(KeyCode.Escape) && thisButton != null && 
				!GooglePlusAccountManager.getInstance().isTutorialStarted){
			OnBtnClose();
		}
	}
	
	/// <summary>
	/// Touch stays disabled until hiddenViewEnd runs at the end of the squash tween, which
	/// re-enables touch and destroys the object.
	/// </summary>
	private void OnBtnClose(){
		SQYUIController.CanTouch = false;
		MiniItween thisTween = MiniItween.ScaleTo(this.gameObject, new Vector3(1,0.01f,1), 0.3f, MiniItween.EasingType.Normal);
		thisTween.myDelegateFunc += hiddenViewEnd;
	}
	
	private void hiddenViewEnd(){
		SQYUIController.CanTouch = true;
		Destroy(this.gameObject);
	}
	
	private Vector3 v3_TempPosition = new Vector3();
	public void ShowView(){
		SQYUIController.CanTouch = false;	
		 v3_TempPosition = transform.position;
		// The view is shifted 1000 units along x for one frame; showViewIE restores the saved
		// position after WaitForEndOfFrame and then starts the scale-open tween.
		transform.position = v3_TempPosition + new Vector3(1000,0,0);
		StartCoroutine(showViewIE());
	}
	
	private IEnumerator showViewIE(){
		yield return new WaitForEndOfFrame();

		transform.position = v3_TempPosition;
		transform.localScale = new Vector3(1,0.01f,1);
		MiniItween it = MiniItween.ScaleTo(this.gameObject, Vector3.one, 0.35f, MiniItween.EasingType.Normal);
		it.myDelegateFunc += ShowViewEnd;			
	}
	
	private void ShowViewEnd(){
		SQYUIController.CanTouch = true;
	}
	
	public static TALVENOShowPetAllSkillView CreatePetAllSkillView(){
		Object objTemplate = TALVENO.YEObject("TALVENOShowPetAllSkillView");
		if(objTemplate != null){
			GameObject go = MonoBehaviour.Instantiate(objTemplate) as GameObject;
			TALVENOShowPetAllSkillView script = go.GetComponent<TALVENOShowPetAllSkillView>();		
			script.InitShowPetAllSkillView();
			script.transform.position = new Vector3(0,0,-25);
			return script;
		}
		
		return null;
	}
	
	/// <summary>
	/// Returns true only when objects named btn_Close and lab_Title both exist in the scene,
	/// whichever view they belong to.
	/// </summary>
	public bool hasPopupWindow(){
		GameObject thisButton = GameObject.Find("btn_Close");
		GameObject popUpWindowLbl_Tilte = GameObject.Find("lab_Title");
		if(thisButton != null && popUpWindowLbl_Tilte != null){
			return true;
		}
		return false;
	}
	
}
