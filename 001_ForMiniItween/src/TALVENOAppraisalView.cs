/*
 * Provides a popup with a content label and up to three buttons that scales in and out with
 * MiniItween. CreateAppraisalView instantiates it from a loaded resource. showButtons fills every
 * text from string ids. showView and hiddenView tween the scale over 0.2 seconds, and when the
 * tween completes they call showViewEnd or hiddenViewEnd.
 */
using UnityEngine;

public class TALVENOAppraisalView : MDBaseAlertView  {
	[SerializeField]
	MDSQYText lab_Content;
	[SerializeField]
	MDSQYButton btn_Cancel;
	[SerializeField]
	MDSQYButton btn_Other;
	[SerializeField]
	MDSQYButton btn_Ok;
	// Use this for initialization
	void Start () {
		
	}
	/// <summary>
	/// A count of 2 hides the middle button and moves Ok and Cancel to fixed x positions; any other
	/// count keeps the three-button layout.
	/// </summary>
	public void showButtons(int count){
		UI.SetLabelText(lab_Content,1296);
		UI.SetLabelText(btn_Cancel.title,1297);
		UI.SetLabelText(btn_Other.title,1298);
		UI.SetLabelText(btn_Ok.title,1299);
		if(count == 2){
			btn_Other.gameObject.SetActive(false);
			UI.SetXPos(btn_Ok.gameObject,2.649736f,true);
			UI.SetXPos(btn_Cancel.gameObject,-2.688614f,true);
		}
	}
	public override void showView(){
		this.transform.localScale = Vector3.zero;
		MiniItween aItween = MiniItween.ScaleTo(this.gameObject,Vector3.one,0.2f);
		aItween.myDelegateFunc += showViewEnd;
	}
	
	
	public override void hiddenView (){
		MiniItween aItween = MiniItween.ScaleTo(this.gameObject,Vector3.zero,0.2f);
		aItween.myDelegateFunc += hiddenViewEnd;
	}
	
	/// <summary>
	/// Returns null when the resource cannot be loaded.
	/// </summary>
	public static TALVENOAppraisalView CreateAppraisalView(){
		Object rObj =  TALVENO.YEObject("TALVENOAppraisalView");
		if(rObj != null)
		{
			GameObject aObj = GameObject.Instantiate(rObj) as GameObject;

			TALVENOAppraisalView aInstance = aObj.GetComponent<TALVENOAppraisalView>();
			return aInstance;
		}
		return null;
	}
	
}
