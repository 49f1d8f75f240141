/*
 * Builds modal alert dialogs from prefabs, then animates them in and out and answers the Escape
 * key. Each static factory loads a prefab and instantiates it at z = -25, or -26 for high
 * priority. It then fills the message, title and button labels from its arguments, hides any
 * button that has no text and centres the one that is left. Every factory returns null when the
 * prefab or prefab manager is missing. Callers then subscribe to myAlertViewBehaviour and call
 * showView. The Ok and Cancel handlers, and hiddenView once its shrink animation ends, report back
 * through the base class.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Alert view.
/// </summary>
public class TALVENOAlertView : MDBaseAlertView
{
	
	[SerializeField] private BanTextView lab_Message;
	[SerializeField] private MDSQYButton	btn_ok;
	[SerializeField] private MDSQYButton	btn_cancel;
	[SerializeField] private MDSQYText	lab_Title;
	
	
	[SerializeField] private MDSQYText	lab_Content; 
	

	[SerializeField] private MDSQYText Condition1;
	[SerializeField] private MDSQYText Condition2;
	
	
	[SerializeField] private MDSQYText SurplusContent1;
	[SerializeField] private MDSQYText SurplusContent2;
	[SerializeField] private MDSQYText SurplusContent3;
	
	[SerializeField] private GameObject TextureObj;
#region System

	Vector3 v3_AlertViewTempPosition;


	private void Update() 
	{
		// Escape is ignored while the tutorial runs. GameObject.Find searches every active object
		// in the scene by name, not just this view. A cancel button that was deactivated by a
		// factory is therefore not found, and Escape then acts as Ok.
		if(Input.GetKeyDown(KeyCode.Escape) && !GooglePlusAccountManager.getInstance().isTutorialStarted)
		{
			GameObject obj=GameObject.Find("btn_Cancel");
			GameObject obj1 = GameObject.Find("btn_Ok");
			// Cancel is chosen only when a visible object named btn_Cancel exists. When that
			// object is missing, or its renderer reports it is off screen, Escape confirms
			// instead.
			if(obj==null || (obj!=null && obj.renderer!=null && !obj.renderer.isVisible))
			{
				OnBtnOk();
			}
			else
			{
				OnBtnCancel();
			}
		}
	}
#endregion

#region AlertView Static Method

	/// <summary>
	/// Shows a single message through lab_Message. Both buttons keep the labels and visibility that
	/// the prefab gives them.
	/// </summary>
	public static TALVENOAlertView CreateView (int tag, string msg)
	{
		// A null prefab makes the method return null, so callers must check the result before use.
		Object objPrefab = TALVENO.YELocalObject("TALVENOBaseAlertView");
		
		if(objPrefab != null) {
			GameObject obj = (GameObject)GameObject.Instantiate(objPrefab);
			
			obj.transform.position = new Vector3(0, 0, -25f);
			TALVENOAlertView alertView = obj.GetComponent<TALVENOAlertView>();
			alertView.alertTag = tag;
			// The text goes into targetString and is then applied through ForceStart. Setting the
			// string alone is not shown to refresh the label.
			alertView.lab_Message.targetString=msg;
			alertView.lab_Message.ForceStart();
			return alertView;
		}
		return null;
	}

	/// <summary>
	/// Converts the list and defers to the array overload. A null list throws here, inside ToArray.
	/// </summary>
	public static TALVENOAlertView AllFontAlertView(int tag, List<string> msg)
	{
		return AllFontAlertView (tag, msg.ToArray ());
	}

	/// <summary>
	/// Array slots map to title, Ok label and Cancel label, in that order. With fewer than three
	/// entries the Cancel button is hidden; an empty array hides Cancel and leaves everything else
	/// as the prefab has it.
	/// </summary>
	public static TALVENOAlertView AllFontAlertView(int tag, string[] msg)
	{
		Object objPrefab = TALVENO.YENotLanguageLocalObj("TALVENOAlertViewAllFont");
		
		if(objPrefab != null) {
			GameObject obj = (GameObject)GameObject.Instantiate(objPrefab);   
			
			obj.transform.position = new Vector3(0, 0, -25f);
			TALVENOAlertView alertView = obj.GetComponent<TALVENOAlertView>();
			alertView.alertTag = tag;
			if(msg.Length>0)
			{alertView.lab_Title.text=msg[0];
			}
			if(msg.Length>1)
			{alertView.btn_ok.title.text=msg[1];
			}
			if(msg.Length>2)
			{alertView.btn_cancel.title.text=msg[2];
			}else{
				alertView.btn_cancel.gameObject.SetActive(false);
			}

			return alertView;
		}
		return null;
	}

	/// <summary>
	/// Follows the same slot rules as AllFontAlertView, except that msg[0] becomes the message body
	/// instead of the title.
	/// </summary>
	public static TALVENOAlertView CreateView (int tag, string[] msg)
	{
		Object objPrefab = TALVENO.YELocalObject("TALVENOBaseAlertView");
		
		if(objPrefab != null) {
			GameObject obj = (GameObject)GameObject.Instantiate(objPrefab);
			
			obj.transform.position = new Vector3(0, 0, -25f);
			TALVENOAlertView alertView = obj.GetComponent<TALVENOAlertView>();
			alertView.alertTag = tag;
			if(msg.Length>0)
			{alertView.lab_Message.targetString=msg[0];
				alertView.lab_Message.ForceStart();
			}
			if(msg.Length>1)
			{alertView.btn_ok.title.text=msg[1];
			}
			if(msg.Length>2)
			{alertView.btn_cancel.title.text=msg[2];
			}else{
				alertView.btn_cancel.gameObject.SetActive(false);
			}

			return alertView;
		}
		return null;
	}

	/// <summary>
	/// Converts the list and defers to the array overload, so a null list throws.
	/// </summary>
	public static TALVENOAlertView CreateAlertView (int tag, List<string> msg)
	{
		return CreateAlertView (tag, msg.ToArray ());
	}
	
	/// <summary>
	/// Button handling depends on the exact length of the array. Length 2 keeps only Ok and centres
	/// it; length 3 labels both buttons. Lengths 1 and 4 or more leave the button labels as the
	/// prefab has them.
	/// </summary>
	public static TALVENOAlertView CreateAlertView (int tag, string[] msg)
	{
		Object objPrefab = TALVENO.YELocalObject("TALVENOBaseAlertView");
		
		if(objPrefab != null) {
			GameObject obj = (GameObject)GameObject.Instantiate(objPrefab);
			
			obj.transform.position = new Vector3(0, 0, -25);
			TALVENOAlertView alertView = obj.GetComponent<TALVENOAlertView>();
			alertView.alertTag = tag;
			 if(msg.Length>0)
			{
				UnityEngine.Debug.Log("======"+msg[0]);
				alertView.lab_Message.targetString=msg[0];
				alertView.lab_Message.ForceStart();
			}
			if(msg.Length==2)
			{
				alertView.btn_ok.title.text=msg[1];
				alertView.btn_cancel.gameObject.SetActiveRecursively(false);
				// Only the Ok button's x is replaced with the alert root's x, so its y and z stay
				// where the prefab placed them.
				Vector3 v3=alertView.btn_ok.transform.position;
				v3.x=alertView.transform.position.x;
				alertView.btn_ok.transform.position=v3;
			}else if(msg.Length==3)
			{
				alertView.btn_ok.title.text=msg[1];
				alertView.btn_cancel.title.text=msg[2];
			}
			return alertView;
		}
		return null;
	}

	/// <summary>
	/// The prefab loads only when the prefab manager instance exists, otherwise the method returns
	/// null. Lengths 2 and 3 hide the title, as in CreateAlertView. Length 4 allows null entries.
	/// For example, {"text", null, "Back", "Head"} hides Ok, centres Cancel labelled "Back" and
	/// shows the title "Head".
	/// </summary>
	public static TALVENOAlertView CreateBigAlertView (int tag, string[] msg)
	{
		if(TALVENOPrefabsManager.pbManagerInstance != null) {
			GameObject obj = (GameObject)GameObject.Instantiate (PrefabLoader.getPrefab("Pack/member_a/FriendView/Panel_BigAlertView", LoadType.GAMEOBJECT));
			
			obj.transform.position = new Vector3(0, 0, -25f);

			TALVENOAlertView alertView = obj.GetComponent<TALVENOAlertView>();
			alertView.alertTag = tag;
			if(msg.Length>0)
			{
				alertView.lab_Message.targetString=msg[0];
				alertView.lab_Message.ForceStart();
			}
			if(msg.Length==2)
			{
				alertView.btn_ok.title.text=msg[1];
				alertView.btn_cancel.gameObject.SetActiveRecursively(false);
				alertView.lab_Title.gameObject.SetActiveRecursively(false);
				Vector3 v3=alertView.btn_ok.transform.position;
				v3.x=alertView.transform.position.x;
				alertView.btn_ok.transform.position=v3;
			}else if(msg.Length==3)
			{
				alertView.btn_ok.title.text=msg[1];
				alertView.btn_cancel.title.text=msg[2];
				alertView.lab_Title.gameObject.SetActiveRecursively(false);
			}
			else if(msg.Length==4)
			{
				// A null Ok label hides Ok and moves Cancel to the centre. If both labels are
				// null, both buttons end up hidden.
				if(msg[1]!=null)
				{
					alertView.btn_ok.title.text=msg[1];
				}else{
					alertView.btn_ok.gameObject.SetActiveRecursively(false);
					var v31=alertView.btn_cancel.transform.position;
					v31.x=alertView.transform.position.x;
					alertView.btn_cancel.transform.position=v31;
				}
				if(msg[2]!=null)
				{
					alertView.btn_cancel.title.text=msg[2];
				}else{
					alertView.btn_cancel.gameObject.SetActiveRecursively(false);
					Vector3 v3=alertView.btn_ok.transform.position;
					v3.x=alertView.transform.position.x;
					alertView.btn_ok.transform.position=v3;
				}
				alertView.lab_Title.text=msg[3];
				alertView.lab_Title.gameObject.SetActiveRecursively(true);
			}
			return alertView;
		}
		return null;
	}

	/**
	 * 标题试图
	 * 
	 * */
	public static TALVENOAlertView CreateTitleAlertView (int tag, string title, string content, string ok, string cancel, bool highPrivority)
	{
		Object objPrefab = TALVENO.YELocalObject("TALVENOAlertViewWithTitle");

		if(objPrefab != null) {
			GameObject obj = (GameObject)GameObject.Instantiate(objPrefab);
			
			if(highPrivority)
			{
				obj.transform.position = new Vector3(0f, 0f, -26f);
			}
			else
			{
				obj.transform.position = new Vector3(0f, 0f, -25f);
			}
			
			TALVENOAlertView alertView = obj.GetComponent<TALVENOAlertView>();
			alertView.alertTag = tag;
			
			
			if(title == null)
			{
				title = string.Empty;
			}
			
			if(content == null)
			{
				content = string.Empty;
			}
			
			if(ok == null)
			{
				ok = string.Empty;
			}
			
			if(cancel == null)
			{
				cancel = string.Empty;
			}
			alertView.lab_Title.text=title;
			if(title.Equals(string.Empty))
			{
				alertView.lab_Title.gameObject.SetActiveRecursively(false);
			}
			alertView.lab_Message.targetString=content;
			alertView.lab_Message.ForceStart();
			alertView.btn_ok.title.text=ok;
			alertView.btn_cancel.title.text=cancel;
			
			//如果有一个按钮没有文字，那么退出后的界面将没有这个按钮
			if(cancel.Equals(string.Empty))
			{
				alertView.btn_cancel.gameObject.SetActiveRecursively(false);
				if(!ok.Equals(string.Empty))
				{
					Vector3 v3=alertView.btn_ok.transform.position;
					v3.x=alertView.transform.position.x;
					alertView.btn_ok.transform.position=v3;
				}else{
					alertView.btn_ok.gameObject.SetActiveRecursively(false);
				}
			}
			else if(ok.Equals(string.Empty))
			{
				alertView.btn_ok.gameObject.SetActiveRecursively(false);
				Vector3 v3=alertView.btn_cancel.transform.position;
				v3.x=alertView.transform.position.x;
				alertView.btn_cancel.transform.position=v3;
			}
			return alertView;
		}
		return null;
	}
	/// <summary>
	/// Creates the title alert view.
	/// </summary>
	/// <returns>创建的标题Alerview包括标题.</returns>
	/// <param name="tag">Tag.</param>
	/// <param name="title">Title.</param>
	/// <param name="content">Content.</param>
	/// <param name="ok">Ok.</param>
	/// <param name="cancel">Cancel.</param>
	public static TALVENOAlertView CreateTitleAlertView (int tag, string title, string content, string ok, string cancel)
	{
		Object objPrefab = TALVENO.YELocalObject("TALVENOAlertViewWithTitle");
		
		if(objPrefab != null) {
			GameObject obj = (GameObject)GameObject.Instantiate(objPrefab);
			
			
			
			obj.transform.position = new Vector3(0f, 0f, -25f);
			
			
			TALVENOAlertView alertView = obj.GetComponent<TALVENOAlertView>();
			alertView.alertTag = tag;
			
			
			if(title == null)
			{
				title = string.Empty;
			}
			
			if(content == null)
			{
				content = string.Empty;
			}
			
			if(ok == null)
			{
				ok = string.Empty;
			}
			
			if(cancel == null)
			{
				cancel = string.Empty;
			}
			alertView.lab_Title.text=title;
			if(title.Equals(string.Empty))
			{
				alertView.lab_Title.gameObject.SetActiveRecursively(false);
			}
			alertView.lab_Message.targetString=content;
			alertView.lab_Message.ForceStart();
			alertView.btn_ok.title.text=ok;
			alertView.btn_cancel.title.text=cancel;
			
			//如果有一个按钮没有文字，那么退出后的界面将没有这个按钮
			if(cancel.Equals(string.Empty))
			{
				alertView.btn_cancel.gameObject.SetActiveRecursively(false);
				if(!ok.Equals(string.Empty))
				{
					Vector3 v3=alertView.btn_ok.transform.position;
					v3.x=alertView.transform.position.x;
					alertView.btn_ok.transform.position=v3;
				}else{
					alertView.btn_ok.gameObject.SetActiveRecursively(false);
				}
			}
			else if(ok.Equals(string.Empty))
			{
				alertView.btn_ok.gameObject.SetActiveRecursively(false);
				Vector3 v3=alertView.btn_cancel.transform.position;
				v3.x=alertView.transform.position.x;
				alertView.btn_cancel.transform.position=v3;
			}
			
			
			return alertView;
		}
		return null;
	}

	/// <summary>
	/// Loads the prefab through YENotLanguageObj and writes content straight into lab_Content. The
	/// lab_Message/ForceStart path is not used, so this prefab must have lab_Content assigned.
	/// </summary>
	public static TALVENOAlertView CreateRedHeaderAlertView (int tag, string title, string content, string ok, string cancel)
	{
		Object objPrefab = TALVENO.YENotLanguageObj("TALVENORedHeaderAlertView");

		if(objPrefab != null) {
			GameObject obj = (GameObject)GameObject.Instantiate(objPrefab);

			obj.transform.position = new Vector3(0f, 0f, -25f);
			
			TALVENOAlertView alertView = obj.GetComponent<TALVENOAlertView>();
			alertView.alertTag = tag;
			
			
			if(title == null)
			{
				title = string.Empty;
			}
			
			if(content == null)
			{
				content = string.Empty;
			}
			
			if(ok == null)
			{
				ok = string.Empty;
			}
			
			if(cancel == null)
			{
				cancel = string.Empty;
			}
			alertView.lab_Title.text=title;
			if(title.Equals(string.Empty))
			{
				alertView.lab_Title.gameObject.SetActiveRecursively(false);
			}
			
			alertView.lab_Content.text=content;
			alertView.btn_ok.title.text=ok;
			alertView.btn_cancel.title.text=cancel;
			
			//如果有一个按钮没有文字，那么退出后的界面将没有这个按钮
			if(cancel.Equals(string.Empty))
			{
				alertView.btn_cancel.gameObject.SetActiveRecursively(false);
				if(!ok.Equals(string.Empty))
				{
					Vector3 v3=alertView.btn_ok.transform.position;
					v3.x=alertView.transform.position.x;
					alertView.btn_ok.transform.position=v3;
				}else{
					alertView.btn_ok.gameObject.SetActiveRecursively(false);
				}
			}
			else if(ok.Equals(string.Empty))
			{
				alertView.btn_ok.gameObject.SetActiveRecursively(false);
				Vector3 v3=alertView.btn_cancel.transform.position;
				v3.x=alertView.transform.position.x;
				alertView.btn_cancel.transform.position=v3;
			}
			
			return alertView;
		}
		return null;
	}
#endregion
	
	#region MDAlertView Override System

	public override void showView ()
	{
		// The view starts at zero scale and grows to full size over 0.2 seconds. The tween's
		// callback then runs showViewEnd.
		transform.localScale = Vector3.zero;
		MiniItween so = MiniItween.ScaleTo (gameObject, Vector3.one, 0.2f, MiniItween.EasingType.Normal);
		so.myDelegateFunc += showViewEnd;
	}
	protected override void showViewEnd() {
		base.showViewEnd ();
		// Touch input is switched back on only once the open animation has finished.
		SQYUIController.CanTouch = true; 
	}

	public override void hiddenView ()
	{
		// Shrinks to zero over 0.2 seconds. hiddenViewEnd runs from the tween callback, so a
		// handler that destroys the object should wait for that point rather than act on the
		// click.
		MiniItween so =  MiniItween.ScaleTo (gameObject, Vector3.zero, 0.2f, MiniItween.EasingType.Normal);
		so.myDelegateFunc += hiddenViewEnd;

	}
	/// <summary>
	/// Raises the button ok event.
	/// </summary>
	public override void OnBtnOk(){
		// Sets message before the base handler runs, so that value is in place for anything the
		// base call notifies.
		this.message="conten";
		base.OnBtnOk();
	}

	/// <summary>
	/// Raises the button cancel event.
	/// </summary>
	public override void OnBtnCancel(){

		base.OnBtnCancel();
	}	
	#endregion



}
