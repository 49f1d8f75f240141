/*
 * An alert showing one task's title, description and a formatted progress line, with an OK button
 * and an optional second button. CreateInfoView instantiates it at z = -25 and records the button
 * slots. FreshUIWithData fills it from either task type, and showGoSubDungeons picks the
 * one-button or two-button layout. While it opens, touches are blocked until the scale-up tween
 * ends.
 */
using UnityEngine;

public class TALVENOMissionInfoView : MDBaseAlertView {

	[SerializeField]
	MDSQYText lab_Title;
	[SerializeField]
	MDSQYText lab_Description;
	[SerializeField]
	MDSQYText lab_Content;
	
	[SerializeField]
	MDSQYButton btn_Ok;
	[SerializeField]
	MDSQYButton btn_Cancel;

	/// <summary>
	/// Button slots read from the prefab in InitView: the OK button's own spot is the right slot,
	/// Cancel's spot is the left, and the middle slot is OK's spot with x set to 0.
	/// </summary>
	Vector3 v3_okMiddle;
	Vector3 v3_left;
	Vector3 v3_right;

	bool bInitView = false;
	
	void Start () 
	{
	
	}

	void InitView()
	{
		if(bInitView)
			return;
		bInitView = true;
		v3_right = btn_Ok.transform.localPosition;
		v3_left = btn_Cancel.transform.localPosition;
		v3_okMiddle = btn_Ok.transform.localPosition;
		v3_okMiddle.x = 0;
	}

	/// <summary>
	/// Leaves the button layout as it is; call showGoSubDungeons to choose one.
	/// </summary>
	public void FreshUIWithData(TaskDataUI tdUI)
	{
		btn_Ok.title.text = StringsController.GetString(1050);
		UI.SetLabelText(btn_Cancel.title,2207);
		lab_Title.text = tdUI.configData.taskname;
		lab_Description.text = tdUI.configData.des;
		lab_Content.text = TALVENO.Replace(1228,tdUI.configData.goal_des,tdUI.progress,tdUI.configData.times,tdUI.configData.grade);
	}

	/// <summary>
	/// Main sub-tasks always get the single centred OK button.
	/// </summary>
	public void FreshUIWithData(MainSubTaskData mstd)
	{
		btn_Ok.title.text = StringsController.GetString(1050);
		UI.SetLabelText(btn_Cancel.title,2207);
		lab_Title.text = mstd.taskname;
		lab_Description.text = mstd.des;
		lab_Content.text = TALVENO.Replace(1228,mstd.goal_des,mstd.progress,mstd.times,mstd.grade);
		showGoSubDungeons(false);
	}

	public void showGoSubDungeons(bool show)
	{
		if(show)
		{
			btn_Cancel.gameObject.SetActive(true);
			btn_Cancel.transform.localPosition = v3_left;
			btn_Ok.transform.localPosition = v3_right;
		}
		else
		{
			btn_Cancel.gameObject.SetActive(false);
			btn_Ok.transform.localPosition = v3_okMiddle;
		}
	}
	
	public override void hiddenView()
	{
		base.hiddenView();
		MiniItween tween = MiniItween.ScaleTo(gameObject, new Vector3(1,0.01f,1), 0.25f);
		tween.myDelegateFunc = hiddenViewEnd;
	}
	
	public override void showView()
	{
		// Touch input stays off from here until showViewEnd, so taps during the 0.25 s open
		// animation are ignored.
		SQYUIController.CanTouch = false;
		base.showView();
		
		transform.localScale = new Vector3(1,0.01f,1);
		
		MiniItween tween = MiniItween.ScaleTo(gameObject, Vector3.one, 0.25f);
		tween.myDelegateFunc = showViewEnd;
	}
	protected override void showViewEnd ()
	{
		SQYUIController.CanTouch = true;
		base.showViewEnd ();
	}
	public static TALVENOMissionInfoView CreateInfoView()
	{
		Object obj = TALVENO.YEObject("TALVENOMissionInfoView");
		GameObject go = (GameObject)(Instantiate(obj));
		
		TALVENOMissionInfoView item = go.GetComponent<TALVENOMissionInfoView>();
		
		item.transform.localPosition = new Vector3(0,0,-25);
		// InitView must run before showGoSubDungeons, because the slots it stores start as zero
		// vectors.
		item.InitView();
		
		return item;
	}
}
