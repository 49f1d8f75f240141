/*
 * Runs the revive-or-give-up screen after a battle is lost. MyStart builds the cost text and
 * button labels, then starts a countdown that ticks once per second. When the count reaches zero,
 * or the player confirms the No alert, the lose tips open. Pressing Yes revives for free below
 * level 5, and otherwise sends a paid revive if the player holds magic stones. While a revive is
 * pending, b_InReborn blocks repeat presses and pauses the countdown. Revive results arrive
 * through OnHttpResponse and are queued for Update.
 */
using System.Collections.Generic;
using UnityEngine;

public class BanFailedView : MonoBehaviour
{
	public int i_StartCount = 10;

	public GameObject prefab_TextSmall;

	public GameObject prefab_TextBig;

	public GameObject prefab_TextCommon;

	public GameObject prefab_TextCommonLeftUp;

	private List<TextMesh> list_UseHowManyTextMesh;

	public BanTextMeshBounds banTextMeshBounds;

	public GameObject go_CountDownPos;

	public GameObject go_NoTextPos;

	public GameObject go_YesTextPos;

	public GameObject go_YesButton;

	private TextMesh text_Yes;

	private TextMesh text_No;

	private int i_CurStartCount;

	private NotifyHttpResponseDelegate httpResponseDelegate;

	private static bool hasRegister;

	private bool b_InReborn;

	private EzSpriteText text_CountDown;

	public AudioClip sound_Clik;

	/// <summary>
	/// Holds the work queued by OnHttpResponse. The lock guards the queue, and Update runs at most
	/// one task per frame.
	/// </summary>
	private Queue<Task> TaskQueue = new Queue<Task>();

	private object _queueLock = new object();

	private void Update()
	{
		lock (_queueLock)
		{
			if (TaskQueue.Count > 0)
			{
				TaskQueue.Dequeue()();
			}
		}
	}

	private void SheduleTask(Task newTask)
	{
		lock (_queueLock)
		{
			TaskQueue.Enqueue(newTask);
		}
	}

	private int i_MagicStoneNum
	{
		get
		{
			if (onApplicationLaunched.playerController != null)
			{
				return onApplicationLaunched.playerController.ur_stone;
			}
			Debug.LogWarning("can not get magic stone number");
			// Falls back to 1 when there is no player controller, which sends the Yes button to
			// ReBorn rather than BuyStone.
			return 1;
		}
	}

	public void MyStart()
	{
		i_CurStartCount = i_StartCount;
		b_InReborn = false;
		// Text meshes from a previous MyStart are destroyed before the text is rebuilt.
		if (list_UseHowManyTextMesh != null && list_UseHowManyTextMesh.Count > 0)
		{
			foreach (TextMesh item in list_UseHowManyTextMesh)
			{
				Object.Destroy(item.gameObject);
			}
		}
		if (banTextMeshBounds != null)
		{
			string text = string.Empty;
			text += BanStringController.Instance.GetString(33);
			text += i_MagicStoneNum;
			text += BanStringController.Instance.GetString(34);
			text += BanStringController.Instance.GetString(35);
			text += GameUtils.getRevive();
			text += BanStringController.Instance.GetString(36);
			list_UseHowManyTextMesh = BanTools.GetTextMesh(banTextMeshBounds.transform.position, text, banTextMeshBounds.transform.position.x + banTextMeshBounds.width, 0.2f, prefab_TextCommonLeftUp);
			foreach (TextMesh item2 in list_UseHowManyTextMesh)
			{
				item2.transform.parent = base.transform;
			}
		}
		// The button and countdown texts are created once and reused; each MyStart only resets
		// their strings.
		if (text_No == null)
		{
			text_No = EmptyLoad.CreateObj(prefab_TextCommon, go_NoTextPos.transform.position, Quaternion.identity).GetComponent<TextMesh>();
			text_No.transform.parent = go_NoTextPos.transform;
		}
		text_No.text = BanStringController.Instance.GetString(14);
		if (text_Yes == null)
		{
			text_Yes = EmptyLoad.CreateObj(prefab_TextCommon, go_YesTextPos.transform.position, Quaternion.identity).GetComponent<TextMesh>();
			text_Yes.transform.parent = go_YesTextPos.transform;
		}
		text_Yes.text = BanStringController.Instance.GetString(15);
		if (text_CountDown == null)
		{
			text_CountDown = EmptyLoad.CreateObj(prefab_TextBig, go_CountDownPos.transform.position, Quaternion.identity).GetComponent<EzSpriteText>();
			text_CountDown.transform.parent = go_CountDownPos.transform;
		}
		text_CountDown.Text = string.Empty + i_CurStartCount;
		CancelInvoke("Func");
		// CancelInvoke runs first so a restart never leaves two tickers running. With i_StartCount
		// 10, the first tick at 1.5 s shows 9 and the count reaches 0 at 10.5 s.
		InvokeRepeating("Func", 1.5f, 1f);
		RegisterCallback();
	}

	private void Func()
	{
		if (!b_InReborn)
		{
			// BanFailedController.Instance creates the controller if needed, so GetCurView decides
			// this branch. When there is a current view, the count only runs while this view is on
			// top and the player is level 5 or higher, so an alert on top pauses it.
			if (BanFailedController.Instance != null && BanFailedController.Instance.GetCurView() != null)
			{
				if (!(BanFailedController.Instance.GetCurView() == base.gameObject))
				{
					return;
				}
				if (onApplicationLaunched.playerController.ur_level >= 5 && i_CurStartCount > 0)
				{
					i_CurStartCount--;
					text_CountDown.Text = string.Empty + i_CurStartCount;
					PlaySound();
					if (i_CurStartCount == 0)
					{
						CancelInvoke("Func");
						NotReBorn();
					}
				}
				return;
			}
			// Reached only when the controller has no current view; the count then runs regardless
			// of level.
			if (i_CurStartCount > 0)
			{
				i_CurStartCount--;
				text_CountDown.Text = string.Empty + i_CurStartCount;
				PlaySound();
				if (i_CurStartCount == 0)
				{
					CancelInvoke("Func");
					NotReBorn();
				}
			}
		}
	}

	private void PlaySound()
	{
		if (Music.St_Self != null)
		{
			Music.St_Self.Play(sound_Clik);
		}
		else
		{
			Debug.LogWarning("Need play soundClik");
		}
	}

	private void ButtonMessage(GameObject go)
	{
		// Presses are ignored once the countdown has reached zero.
		if (i_CurStartCount <= 0)
		{
			return;
		}
		string text = go.name;
		if (text != null)
		{
			Dictionary<string, int> obj = new Dictionary<string, int>(2)
			{
				{ "Yes", 0 },
				{ "No", 1 }
			};
			int value;
			if (obj.TryGetValue(text, out value))
			{
				switch (value)
				{
				case 0:
					// Below level 5 the revive uses a prepared response instead of a request.
					if (onApplicationLaunched.playerController.ur_level < 5)
					{
						DirectReBorn();
					}
					else if (i_MagicStoneNum > 0)
					{
						ReBorn();
					}
					else
					{
						BuyStone();
					}
					break;
				case 1:
					DieAlert();
					break;
				}
			}
		}
	}

	public void DieAlert()
	{
		BanAlertView component = BanFailedController.Instance.go_AlertView.GetComponent<BanAlertView>();
		// Strings 16–19 fill the alert. Its No button calls Out on the controller, and its Yes
		// gives up just as the countdown ending does.
		component.SetText(BanStringController.Instance.GetString(16), BanStringController.Instance.GetString(17), BanStringController.Instance.GetString(18), BanStringController.Instance.GetString(19));
		BanFailedController.Instance.In(component.gameObject);
		component.ResumeDelegate();
		component.myNoDelegate += AlertReturn;
		component.myYesDelegate += NotReBorn;
	}

	private void AlertReturn()
	{
		BanFailedController.Instance.Out();
	}

	private void RegisterCallback()
	{
		if (!(onApplicationLaunched.eventCenter != null))
		{
			return;
		}
		EventCenter eventCenter = onApplicationLaunched.eventCenter;
		// hasRegister is static, so only the first call in the session skips unregistering. Later
		// calls remove the stored handler before registering the new one.
		if (!hasRegister)
		{
			hasRegister = true;
		}
		else
		{
			eventCenter.unRegisterEvent(DelegateType.HTTP_DELEGATE, EventReceiver.BATTLE_UI, httpResponseDelegate);
		}
		httpResponseDelegate = OnHttpResponse;
		eventCenter.registerEvent(DelegateType.HTTP_DELEGATE, EventReceiver.BATTLE_UI, httpResponseDelegate);
	}

	private void DirectReBorn()
	{
		if (!b_InReborn)
		{
			Debug.LogWarning("DirectReBorn");
			// The response is handled at once, but its queued follow-up runs in a later Update,
			// after b_InReborn is already set.
			OnHttpResponse(UserGuide.getInstance().getReviveResp());
			b_InReborn = true;
		}
	}

	private void ReBorn()
	{
		if (onApplicationLaunched.playerController != null)
		{
			if (b_InReborn)
			{
				return;
			}
			if (onApplicationLaunched.playerController.tryToRevive())
			{
				// The revive result arrives later through OnHttpResponse, and the connecting view
				// stays up until then.
				Conntecting.ShowView(2036);
				b_InReborn = true;
			}
			else
			{
				Debug.LogWarning("onApplicationLaunched.playerController.tryToRevive() Failed");
			}
		}
		else
		{
			Debug.LogWarning("onApplicationLaunched.playerController == null");
		}
	}

	private void DidReborn()
	{
		Debug.Log("DidReborn");
		Conntecting.HiddenView();
		BanFailedController.Instance.Out();
		BaseEvent baseEvent = new BaseEvent(Event_Type.EVENT_REVIVE);
		onApplicationLaunched.eventCenter.notifyUserInput(baseEvent);
	}

	private void NotReBorn()
	{
		BanTipsView component = BanFailedController.Instance.go_TipsView.GetComponent<BanTipsView>();
		component.SetText(BanTipsView.TextType.LoseTips);
		component.ResumeDelegate();
		component.myYesDelegate += DidNotReBorn;
		BanFailedController.Instance.In(component.gameObject);
	}

	private void DidNotReBorn()
	{
		TALVENODataManager.getInstance().mGameState = TALVENODataManager.GAME_DATA.AdventureFail;
		Manager.St_Self.DidLose();
	}

	private void BuyStone()
	{
		Debug.Log("BuyStone");
	}

	private void OnHttpResponse(Response response)
	{
		ReviveResponse response2 = response as ReviveResponse;
		Debug.Log("============  revive on call back ========== ");
		// On success, DidReborn hides the connecting view, calls Out and raises EVENT_REVIVE. An
		// error hides the connecting view and clears b_InReborn, so Yes works again and the
		// countdown, which was never cancelled, resumes.
		if (response2 != null && response2.status != Response.ERROR)
		{
			SheduleTask(delegate
			{
				DidReborn();
			});
		}
		else if (response2 != null)
		{
			SheduleTask(delegate
			{
				Conntecting.HiddenView();
				b_InReborn = false;
			});
		}
		ExceptionResponse response4 = response as ExceptionResponse;
		// An exception response carrying a retry request is resent at once, not through the queue.
		if (response4 != null && response4.retryRequest != null)
		{
			onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(response4.retryRequest);
		}
	}
}
