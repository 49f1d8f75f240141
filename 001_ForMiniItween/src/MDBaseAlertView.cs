using UnityEngine;
using System.Collections;

/// <summary>
/// Base of the game's pop-up dialogs. Everything the dialog does is told to myAlertViewBehaviour
/// with the dialog itself: VIEW_WILL_SHOW when showView starts, VIEW_DID_SHOW when the show
/// animation ends (showViewEnd), VIEW_WILL_HIDDEN when hiddenView starts, VIEW_DID_HIDDEN when the
/// hide animation ends (hiddenViewEnd), and CLICK_OK / CLICK_CANCEL / CLICK_OTHER when a button
/// (whose str_Send names OnBtnOk, OnBtnCancel or OnBtnOther) is pressed. A button press only
/// reports; the listener decides whether to hide the dialog, and destroys it on VIEW_DID_HIDDEN.
/// Subclasses play their own show and hide tweens and hand showViewEnd / hiddenViewEnd to them;
/// showViewScale / hiddenViewScale are the common grow-in and shrink-out ones.
/// </summary>
public class MDBaseAlertView : MonoBehaviour
{
	public delegate void AlertViewBehaviour(MDAlertBehaviour ab, MDBaseAlertView alertView);

	/// <summary>
	/// Tag given to the small notice dialogs.
	/// </summary>
	public static class AlertViewType
	{
		public const int SMALL = 0;
	}

	/// <summary>
	/// Tags telling a plain notice from a success notice.
	/// </summary>
	public static class Style
	{
		public const int OK = 0;
		public const int SUCCESS = 1;
	}

	/// <summary>
	/// Tells the listener which dialog it is, when one listener serves several.
	/// </summary>
	public int alertTag;

	/// <summary>
	/// Text the dialog hands back with its OK.
	/// </summary>
	public string message;

	public AlertViewBehaviour myAlertViewBehaviour;

	/// <summary>
	/// Distance along x at which the show overrides park a dialog for one frame before it appears.
	/// </summary>
	const float F_ParkOffset = 1000f;

	void Notify(MDAlertBehaviour ab)
	{
		if(myAlertViewBehaviour != null)
		{
			myAlertViewBehaviour(ab, this);
		}
	}

	public virtual void showView()
	{
		gameObject.SetActive(true);
		Notify(MDAlertBehaviour.VIEW_WILL_SHOW);
	}

	protected virtual void showViewEnd()
	{
		Notify(MDAlertBehaviour.VIEW_DID_SHOW);
	}

	/// <summary>
	/// For a dialog that its showView has parked F_ParkOffset along x: after one frame it is put
	/// back at full size and the show ends.
	/// </summary>
	protected IEnumerator showViewIE()
	{
		yield return new WaitForEndOfFrame();
		transform.position = transform.position - new Vector3(F_ParkOffset, 0, 0);
		transform.localScale = Vector3.one;
		showViewEnd();
	}

	/// <summary>
	/// The grow-in show: the dialog starts at no size and grows to full size in time seconds, then
	/// the show ends. An override of showView calls it after base.showView().
	/// </summary>
	protected void showViewScale(float time)
	{
		transform.localScale = Vector3.zero;
		MiniItween mi = MiniItween.ScaleTo(gameObject, Vector3.one, time, MiniItween.EasingType.Normal);
		mi.myDelegateFunc += showViewEnd;
	}

	public virtual void hiddenView()
	{
		Notify(MDAlertBehaviour.VIEW_WILL_HIDDEN);
	}

	/// <summary>
	/// The shrink-out hide: the dialog shrinks to no size in time seconds, then the hide ends. An
	/// override of hiddenView calls it after base.hiddenView().
	/// </summary>
	protected void hiddenViewScale(float time)
	{
		MiniItween mi = MiniItween.ScaleTo(gameObject, Vector3.zero, time, MiniItween.EasingType.Normal);
		mi.myDelegateFunc += hiddenViewEnd;
	}

	protected void hiddenViewEnd()
	{
		Notify(MDAlertBehaviour.VIEW_DID_HIDDEN);
	}

	public virtual void OnBtnOk()
	{
		Notify(MDAlertBehaviour.CLICK_OK);
	}

	public virtual void OnBtnCancel()
	{
		Notify(MDAlertBehaviour.CLICK_CANCEL);
	}

	public virtual void OnBtnOther()
	{
		Notify(MDAlertBehaviour.CLICK_OTHER);
	}
}
