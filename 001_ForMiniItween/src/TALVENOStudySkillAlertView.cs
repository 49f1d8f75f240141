/*
 * Lets the player choose how many owned skill books to spend on a skill, and shows the count and
 * the resulting cost. InitStudySkillView must run before updateWithNegSkillInfo, because it
 * creates the lists and fetches the controllers; CreateStudyAlertView runs it right away.
 * updateWithNegSkillInfo collects the matching books, sets the icon and resets the count to 1. The
 * Min, Max, Add and Sub handlers change mNumber and refresh the labels. OnBtnOk copies the chosen
 * book ids into list_skillIds before calling the base.
 */
using UnityEngine;
using System.Collections.Generic;

public class TALVENOStudySkillAlertView : MDBaseAlertView {
	[SerializeField]
	private MDSQYButton btn_Min;
	[SerializeField]
	private MDSQYButton btn_Max;
	[SerializeField]
	private MDSQYButton btn_Ok;
	[SerializeField]
	private MDSQYButton btn_Cancel;
	
	[SerializeField]
	private MDSQYText lab_number;
	[SerializeField]
	private MDSQYText lab_Cost;
	
	[SerializeField]
	private GameObject go_skillPanel;
	private TALVENOSkillView skillView;
	
	NegSkillInfo curNSInfo;
	
	PetDataController petCtrl;
	PlayerController playerCtrl;
	
	/// <summary>
	/// This is public so the caller can read the selected ids after OK.
	/// </summary>
	public List<int> list_skillIds;
	
	private List<SkillBook> list_SkillBook;
	/// <summary>
	/// mNumber is the count of books chosen; Min and Sub keep it at least 1, even when no books
	/// match.
	/// </summary>
	private int mNumber = 0;
	
	private bool bInitView = false;
	
	private Vector3 tempPosition;
	
	// Use this for initialization
	void Start () {
		InitStudySkillView();
	}
	
	private void InitStudySkillView() {
		if(bInitView) return;
		bInitView = true;
		
		UI.SetLabelText(btn_Cancel.title, 1059);
		UI.SetLabelText(btn_Ok.title, 1050);
		UI.SetLabelText(btn_Min.title, 1191);
		UI.SetLabelText(btn_Max.title, 1192);
		
		petCtrl = onApplicationLaunched.petController;
		playerCtrl = onApplicationLaunched.playerController;
		
		list_SkillBook = new List<SkillBook>();
		list_skillIds = new List<int>();
	}
	
	public void updateWithNegSkillInfo(NegSkillInfo nsInfo){
		
		curNSInfo = nsInfo;
		
		list_SkillBook.Clear();
		
		skill askill = onApplicationLaunched.skillController.getSkill(nsInfo.d);
		// A book qualifies when its number equals the skill's needid and isPreference is false.
		foreach(SkillBook sb in petCtrl.ownedSkillBookArray){
			if(sb.number == askill.needid && !sb.isPreference)
				list_SkillBook.Add(sb);
		}
		
		if(skillView == null){
				skillView = TALVENOSkillView.CreateSkillView();
				skillView.transform.position = go_skillPanel.transform.position;
				skillView.transform.parent = go_skillPanel.transform;
		}
		
		skillView.iconID = askill.needid;
		
		// The count is reset to 1 on every update, so the label can read 1 of 0 when no books
		// match.
		OnBtnMin();
	}
	
	private void OnBtnAdd(){
		// The count is capped at the list size; with 3 books, a count of 3 stays at 3 and a count
		// of 5 drops to 3.
		mNumber = mNumber < list_SkillBook.Count ? ++mNumber : list_SkillBook.Count;
		freshWithNumber();
	}
	
	private void OnBtnSub(){
		mNumber = mNumber > 1 ? --mNumber: 1;
		freshWithNumber();
	}
	
	private void OnBtnMin(){
		mNumber = 1;
		freshWithNumber();
	}
	
	private void OnBtnMax(){
		// Whatever value this returns, OnBtnOk collects at most list_SkillBook.Count ids.
		mNumber = SkillController.getInstance().getMaxSkillBookCount(curNSInfo, list_SkillBook.Count);
		freshWithNumber();
	}
	
	private void freshWithNumber(){
		lab_number.text = string.Empty + mNumber;
		skill askill = onApplicationLaunched.skillController.getSkill(curNSInfo.d);
		// The cost is recomputed from the skill and the current count on every change.
		int totalExpCost = PetData.getUpgradePriceWithSb(askill, mNumber);
		lab_Cost.text = 	TALVENO.Replace(1051, 
		mNumber, list_SkillBook.Count, totalExpCost);
	}
	
	public override void OnBtnOk(){
		list_skillIds.Clear();
		// The first mNumber books are taken in list order.
		for(int i=0;i<mNumber;i++){
			if(i < list_SkillBook.Count){
				// list_skillIds is cleared before this loop, so it holds only the current choice.
				list_skillIds.Add(list_SkillBook[i].id);
			}
		}
		
		base.OnBtnOk();
	}
	
	public override void showView(){
		base.showView();
		// The view starts flat so that the tween can grow it to full height.
		transform.localScale = new Vector3(1,0.01f,1);
		MiniItween it = MiniItween.ScaleTo(gameObject, new Vector3(1,1,1), 0.25f, MiniItween.EasingType.Normal);
		it.myDelegateFunc += showViewEnd;			
	}
	
	public override void hiddenView(){
		base.hiddenView();
		MiniItween it = MiniItween.ScaleTo(gameObject, new Vector3(1,0.01f,1), 0.25f, MiniItween.EasingType.Normal);
		it.myDelegateFunc += hiddenViewEnd;	
	}
	
	public static TALVENOStudySkillAlertView CreateStudyAlertView(){
		Object objTemplate = TALVENO.YEObject("TALVENOStudySkillAlertView");
		if(objTemplate != null){
			
			GameObject go = MonoBehaviour.Instantiate(objTemplate) as GameObject;
			TALVENOStudySkillAlertView script = go.GetComponent<TALVENOStudySkillAlertView>();		
			script.InitStudySkillView();
			return script;
		}
		
		return null;
	}
	
}
