/*
 * Pop-up alert view with page counters, built from a prefab. The length of the msg array picks the
 * layout. Showing and hiding are done by scaling the view with MiniItween, which calls showViewEnd
 * or hiddenViewEnd when the tween finishes.
 */
using UnityEngine;
using System;

public class KakaoPage : MDBaseAlertView
{
	[SerializeField]
	private BanTextView lab_Message;
	[SerializeField]
	private MDSQYButton btn_ok;
    [SerializeField]
    private MDSQYButton btn_cancel;
	[SerializeField]
	private MDSQYText lab_Title;

	[SerializeField]
	private MDSQYText curPage;
	[SerializeField]
	private MDSQYText totalPage;
	
	private Vector3 v3_AlertViewTempPosition;

	/// <summary>
	/// The view is placed at z = -25. An empty msg sets no text. A single entry, or five or more
	/// entries, sets only the message and leaves the buttons and title as the prefab has them.
	/// </summary>
	public static KakaoPage CreatePageView(int tag, string[] msg)
	{
		GameObject pb_AlertView = GameObject.Instantiate (PrefabLoader.unPackLoader("UnPack/quavedex/Panel_PageView")) as GameObject;
		pb_AlertView.transform.position = new Vector3 (0, 0, -25);
		KakaoPage alertView = pb_AlertView.GetComponent<KakaoPage>();
		alertView.alertTag = tag;

		if (msg.Length > 0)
		{
			alertView.lab_Message.targetString = msg[0];
		}

		// With two entries, only OK is kept. It gets label msg[1], its x is moved to the view's
		// centre, and the title is hidden.
		if (msg.Length == 2)
		{
			alertView.btn_ok.title.text = msg[1];
			alertView.btn_cancel.gameObject.SetActiveRecursively(false);
			alertView.lab_Title.gameObject.SetActiveRecursively(false);

			Vector3 p = alertView.btn_ok.transform.position;
			Vector3 pNew = alertView.transform.position;
			p.x = pNew.x;
			alertView.btn_ok.transform.position = p;
		}


		else if (msg.Length == 3)
		{
			alertView.btn_ok.title.text = msg[1];
			alertView.btn_cancel.title.text = msg[2];
			alertView.lab_Title.gameObject.SetActiveRecursively(false);
		}
		else if (msg.Length == 4)
		{
			if(msg[1] != null)
			{
				alertView.btn_ok.title.text = msg[1];
			}
			else
			{
				alertView.btn_ok.gameObject.SetActiveRecursively(false);
				Vector3 p = alertView.btn_cancel.transform.position;
				Vector3 pNew = alertView.transform.position;
				p.x = pNew.x;
				alertView.btn_cancel.transform.position = p;
			}

			if(msg[2] != null)
			{
				alertView.btn_cancel.title.text = msg[2];
			}
			else
			{
				alertView.btn_cancel.gameObject.SetActiveRecursively(false);
				Vector3 p = alertView.btn_ok.transform.position;
				p.x = alertView.transform.position.x;
				alertView.btn_ok.transform.position = p;
			}

			alertView.lab_Title.text = msg[3];
			alertView.lab_Title.gameObject.SetActiveRecursively(true);
		}
		return alertView;
	}

	public void setContent(int id)
	{
		lab_Message.targetString = StringsController.GetString(id);
		lab_Message.ForceTextUpdate ();
	}

	/// <summary>
	/// Writes a slash before the total, so 5 becomes "/5" and follows the current page text. The
	/// page fields are optional, so null fields are skipped.
	/// </summary>
	public void setTotalPage(int total)
	{
		if (totalPage != null)
		{
			totalPage.text = "/" + Convert.ToString(total);
		}
	}

	public void setCurPage(int cur)
	{
		if (curPage != null)
		{
			curPage.text = Convert.ToString(cur);
		}
	}

	public override void showView ()
	{
		// Starts from zero scale, so the view grows from nothing to full size over 0.2 s.
		this.transform.localScale = Vector3.zero;
		MiniItween mitween = MiniItween.ScaleTo(this.gameObject, Vector3.one, 0.2f, MiniItween.EasingType.Normal);
		mitween.myDelegateFunc += new MiniItween.DelegateFunc(this.showViewEnd);
	}

	/// <summary>
	/// Touch input is enabled again only after the grow-in tween has finished.
	/// </summary>
	protected override void showViewEnd(){
		base . showViewEnd();
		SQYUIController.CanTouch = true; 
	}

	public override void hiddenView()
	{
		MiniItween mitween = MiniItween.ScaleTo(this.gameObject, Vector3.zero, 0.2f, MiniItween.EasingType.Normal);
		mitween.myDelegateFunc += new MiniItween.DelegateFunc(hiddenViewEnd);
	}
}
