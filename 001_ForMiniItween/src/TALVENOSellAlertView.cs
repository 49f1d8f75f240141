/*
 * A slide-in alert that places the chosen pets and skill books into panel slots and shows either a
 * sale-price message or an upgrade-cost message, depending on the type passed in. CreateView
 * instantiates the template, stores the tag, parks the view off-screen and runs the one-time
 * setup. updateWithPetList then fills the slots and labels. showView and hiddenView tween the
 * object between v3_out and v3_in and hand off to the base class end callbacks.
 */
using UnityEngine;
using System.Collections.Generic;

public class TALVENOSellAlertView : MDBaseAlertView {
	[SerializeField]
	private MDSQYText lab_Title;
	[SerializeField]
	private MDSQYText lab_Content;
	[SerializeField]
	private MDSQYText lab_BtnOk;
	[SerializeField]
	private MDSQYText lab_CancelTitle;
	[SerializeField]
	private List<GameObject> list_PetPanels;

	
	/// <summary>
	/// Guards InitAlertView so it runs once, even though both CreateView and Start call it.
	/// </summary>
	private bool bInitView = false;
	/// <summary>
	/// v3_out sits 14 units to the right of v3_in, and both share z -3, so the tweens only move the
	/// view along x.
	/// </summary>
	private Vector3 v3_out = new Vector3(14,0,-3);
	private Vector3 v3_in = new Vector3(0,0,-3);

	// Use this for initialization
	private void InitAlertView() {
		if(bInitView) return;
		bInitView = true;

		transform.position = v3_out;
		
		lab_Title.text = StringsController.GetString(1022);
		
		UI.SetLabelText(lab_CancelTitle, 1059);
	}
	
	private void Start() {
		InitAlertView();
	}
		
	public static TALVENOSellAlertView CreateView(int tag){
		Object objTemplate = TALVENO.YEObject("TALVENOSellAlertView");
		if(objTemplate != null){
			GameObject go = MonoBehaviour.Instantiate(objTemplate) as GameObject;
			TALVENOSellAlertView script = go.GetComponent<TALVENOSellAlertView>();			

			script.alertTag = tag;
			// This is the same point as v3_out, so the first showView slides the view in from the
			// right.
			script.transform.position = new Vector3(14,0,-3);
			script.InitAlertView();
			return script;
		}
		
		return null;
	}

	/// <summary>
	/// list_PetPanels needs at least petList.Count + skbList.Count entries, because pets fill the
	/// first slots and books fill the slots after them. A type of 0 shows the summed PetData price,
	/// 1 shows a cost from apt, and any other value leaves the labels unchanged.
	/// </summary>
	public void updateWithPetList(List<Pet> petList, List<SkillBook> skbList, int type, Pet apt){
		
		List<TALVENOPetView> list_TALVENOPetView = new List<TALVENOPetView>();
		for(int i=0; i<petList.Count; i++){
			TALVENOPetView petView = TALVENOPetView.CreatePetView();
			petView.transform.position = list_PetPanels[i].transform.position;
			petView.transform.parent = list_PetPanels[i].transform;
			petView.IconID = petList[i].number;
			petView.Level = petList[i].level;
			// The badge number is the sum of the four additional stats; for example, 3 + 0 + 5 + 2
			// gives 10.
			petView.AddNum = (petList[i].additionalAtt + petList[i].additionalCure + 
				petList[i].additionalHP + petList[i].additionalSpeed);
			petView.addNumEffect = true;
		}
		
		for(int i=0; i<skbList.Count; i++){
			TALVENOBookView bookView = TALVENOBookView.CreateBookView();
			// Books are offset by the pet count; with 2 pets and 3 books, the books go to slots 2,
			// 3 and 4.
			bookView.transform.position = list_PetPanels[i+petList.Count].transform.position;
			bookView.transform.parent = list_PetPanels[i+petList.Count].transform;
			bookView.bookID = skbList[i].number;
			bookView.skillName = skbList[i].name;
			bookView.skillType = skbList[i].bookType;
		}
		
		if(type == 0){
			lab_BtnOk.text = StringsController.GetString(1042);
			lab_Title.text = StringsController.GetString(1122);
			float sellprice = PetData.getSellPriceWithPets(petList.ToArray()) + 
					PetData.getSellPriceWithSkillBook(skbList.ToArray());
			
			lab_Content.text = TALVENO.Replace(1023, sellprice);
		}
		else if(type == 1){
			
			lab_BtnOk.text = StringsController.GetString(1129);
			lab_Title.text = StringsController.GetString(1123);
			
			// apt is read only in this branch; when it is null, an error is logged and lab_Content
			// keeps its previous text.
			if(apt != null){
				float totalExpCost = PetData.getUpgradePriceWithPet(apt.pSkill.level, petList.Count);
				
				lab_Content.text = TALVENO.Replace(1124, totalExpCost);
			}
			else{
				Debug.LogError("Error,apet is null!");
			}
		}
	}

	public override void showView(){
		base.showView();
		// When the tween finishes it calls the base class's showViewEnd.
		MiniItween  thisTween = MiniItween.MoveTo(this.gameObject, v3_in, 0.2f, MiniItween.EasingType.Normal);
		thisTween.myDelegateFunc += showViewEnd;
	}
	
	public override void hiddenView(){
		base.hiddenView();
		MiniItween thisTween = MiniItween.MoveTo(this.gameObject, v3_out, 0.2f, MiniItween.EasingType.Normal);
		thisTween.myDelegateFunc += hiddenViewEnd;
	}
}
