/*
 * A popup that shows one skill book's name, description and icon. In look mode the OK button
 * toggles the book's isPreference flag and relabels itself; in study mode OK passes straight to
 * the base class. CreateStudyBookView places the popup at z -25 and runs the one-time setup.
 * showView hides goPanelAll for a frame and then scales it open, and hiddenView scales it shut.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TALVENOStudyBookView : MDBaseAlertView {
	
	public const int SKILL_BOOK_LOOK 	= 1;
    public const int SKILL_BOOK_STUDY 	= 2;
	
	[SerializeField]
	private GameObject go_SkillViewPanel;
	[SerializeField]
	private MDSQYText lab_SkillDes;
	[SerializeField]
	private MDSQYText lab_SkillName;
	[SerializeField]
	private MDSQYButton btn_Ok;
	[SerializeField]
	private MDSQYButton btn_Cancel;
	

	/// <summary>
	/// The caller sets this to SKILL_BOOK_LOOK or SKILL_BOOK_STUDY; with any other value, OnBtnOk
	/// does nothing.
	/// </summary>
	public int mSkillBookViewType;
		
	private TALVENOSkillView skillView;
	
	private SkillBook currentSkillBook;
	
	[SerializeField]
	private GameObject goPanelAll;
	
	private bool bInitView = false;
	
	private void InitStudyBookView(){
		if(bInitView) return;
		bInitView = true;
		
		UI.SetLabelText(btn_Cancel.title, 1059);
		UI.SetLabelText(btn_Ok.title, 1156);
	}
	
	// Use this for initialization
	void Start () {
		InitStudyBookView();
	}
	
	/// <summary>
	/// Only look mode relabels the button, and the label follows isPreference. Study mode keeps the
	/// label set in InitStudyBookView.
	/// </summary>
	void freshOkButton(){
		if(mSkillBookViewType == SKILL_BOOK_LOOK){
			if(currentSkillBook.isPreference){
				btn_Ok.title.text = StringsController.GetString(1071);
			}
			else{
				btn_Ok.title.text = StringsController.GetString(1070);
			}
		}
	}
	
	/// <summary>
	/// currentSkillBook must be set through this method before freshOkButton or OnBtnOk runs in
	/// look mode.
	/// </summary>
	public void UpdateUIWithSkillBook(SkillBook askBook){
		if(askBook !=null){
			currentSkillBook = askBook;
			freshOkButton();
			lab_SkillName.text = askBook.name;
			lab_SkillDes.text = askBook.description;
			
			// The icon view is created once, and its iconID is assigned only at that moment.
			if(skillView == null){
				skillView = TALVENOSkillView.CreateSkillView();
				skillView.transform.position = go_SkillViewPanel.transform.position;
				skillView.transform.parent = go_SkillViewPanel.transform;
				skillView.iconID = askBook.number;
			}
		}
		else{
			TALVENO.LogWarning("askBook is null what's wrong!");
		}
		
	}

	public override void showView(){
		base.showView();
		// The local position is saved, but the panel is moved in world space; showViewIE restores
		// the saved local position after the frame ends.
		tempPosition = goPanelAll.transform.localPosition;
		goPanelAll.transform.position = new Vector3(1000,0,0);
		StartCoroutine(showViewIE());
	}
	
	public override void OnBtnOk(){
		if(mSkillBookViewType == SKILL_BOOK_LOOK){
			// The flag is flipped before base.OnBtnOk, so anything the base triggers sees the new
			// value.
			currentSkillBook.isPreference = !currentSkillBook.isPreference;
			freshOkButton();
			base.OnBtnOk();
		}
		else if(mSkillBookViewType == SKILL_BOOK_STUDY){
			base.OnBtnOk();	
		}
	}
	
	private Vector3 tempPosition;
	private IEnumerator showViewIE(){
		yield return new WaitForEndOfFrame();

		goPanelAll.transform.localPosition = tempPosition;
		// The x scale stays at 1.3 while y grows from 0.01 to 1.4.
		goPanelAll.transform.localScale = new Vector3(1.3f, 0.01f, 1);
		MiniItween it = MiniItween.ScaleTo(goPanelAll, new Vector3(1.3f, 1.4f, 1), 0.2f, MiniItween.EasingType.Normal);
		it.myDelegateFunc += showViewEnd;			
	}

	public override void hiddenView(){
		base.hiddenView();
		MiniItween thisTween = MiniItween.ScaleTo(goPanelAll, new Vector3(1.3f, 0.01f, 1), 0.2f, MiniItween.EasingType.Normal);
		thisTween.myDelegateFunc += hiddenViewEnd;		
	}
	
	public static TALVENOStudyBookView CreateStudyBookView(){
		Object objTemplate = TALVENO.YEObject("TALVENOStudyBookView");
		if(objTemplate != null){
			GameObject go = MonoBehaviour.Instantiate(objTemplate) as GameObject;
			TALVENOStudyBookView script = go.GetComponent<TALVENOStudyBookView>();		
			script.transform.position = new Vector3(0,0,-25);
			script.InitStudyBookView();
			return script;
		}
		
		return null;
	}		

}
