using UnityEngine;

/// <summary>
/// A dialog with a title, a text field and two buttons (the mail reply): OK hands the typed text
/// to the listener as message. It grows in and shrinks out in 0.2 seconds like the standard dialog.
/// </summary>
public class EditAlertView : MDBaseAlertView
{
	[SerializeField] private MDSQYText lab_Title;
	[SerializeField] private MDInputArea inputArea;
	[SerializeField] private MDSQYButton btn_ok;
	[SerializeField] private MDSQYButton btn_cancel;

	/// <summary>
	/// Returns null when the prefab cannot be loaded. The parts the prefab holds get the title and
	/// the button labels.
	/// </summary>
	public static EditAlertView CreateTitleAlertView(int tag, string title, string ok, string cancel)
	{
		Object objPrefab = TALVENO.YELocalObject("EditAlertView");
		if (objPrefab == null)
		{
			return null;
		}
		GameObject obj = (GameObject)GameObject.Instantiate(objPrefab);
		obj.transform.position = new Vector3(0, 0, -25f);
		EditAlertView alertView = obj.GetComponent<EditAlertView>();
		if (alertView == null)
		{
			alertView = obj.AddComponent<EditAlertView>();
		}
		alertView.alertTag = tag;
		if (alertView.lab_Title != null)
		{
			alertView.lab_Title.text = title;
		}
		if (alertView.btn_ok != null)
		{
			alertView.btn_ok.title.text = ok;
		}
		if (alertView.btn_cancel != null)
		{
			alertView.btn_cancel.title.text = cancel;
		}
		return alertView;
	}

	public override void showView()
	{
		base.showView();
		showViewScale(0.2f);
	}

	public override void hiddenView()
	{
		base.hiddenView();
		hiddenViewScale(0.2f);
	}

	public override void OnBtnOk()
	{
		if (inputArea != null)
		{
			message = inputArea.Content.text;
		}
		base.OnBtnOk();
	}
}
