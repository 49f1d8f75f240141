using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The "fill the stamina up for gems" dialog (from the stone shop and the potion dialog). OK sends
/// the recovery (RECOVERY_MANA) unless the stamina is already full, which only says so; the
/// reply's stamina and gems are taken by PlayerController, and the dialog tells the outcome and
/// goes. Cancel closes it. It slides in from x=14 and back out, and destroys itself once hidden.
/// Made from the "Pack/TALVENOResources/TALVENORecoverPowerView" prefab.
/// </summary>
public class TALVENORecoverPowerView : MDBaseAlertView
{
	static readonly Vector3 v3_ShowPos = new Vector3(0, 0, -15);
	static readonly Vector3 v3_HidePos = new Vector3(14, 0, -15);

	[SerializeField]
	MDSQYText lab_CancelTitle;
	[SerializeField]
	MDSQYText lab_OkTitle;

	bool bWaitReply;

	void Start()
	{
		if (lab_OkTitle != null)
		{
			UI.SetLabelText(lab_OkTitle, 1050);
		}
		if (lab_CancelTitle != null)
		{
			UI.SetLabelText(lab_CancelTitle, 1059);
		}
	}

	public override void OnBtnOk()
	{
		base.OnBtnOk();
		if (bWaitReply)
		{
			return;
		}
		PlayerController pCtrl = onApplicationLaunched.playerController;
		if (pCtrl.ur_power >= pCtrl.maxpower)
		{
			ShowAlert(TALVENO.YEStrings(1093, 1050));
			return;
		}
		bWaitReply = true;
		TALVENONetController.netCtrlInstance.RegisterRespondMethod(ResponseRecoverPower);
		TALVENONetController.netCtrlInstance.RequestRecover();
		Conntecting.ShowView(2036);
	}

	public override void OnBtnCancel()
	{
		base.OnBtnCancel();
		if (!bWaitReply)
		{
			hiddenView();
		}
	}

	void ResponseRecoverPower(object obj)
	{
		TALVENONetController.netCtrlInstance.DeleteRespondEventMethod(ResponseRecoverPower);
		Conntecting.HiddenView();
		bWaitReply = false;
		SQYUIPlayer.playerInstanse.freshPlayerInfo();
		RecoveryManaResponse response = obj as RecoveryManaResponse;
		ExceptionResponse eResponse = obj as ExceptionResponse;
		if (response != null && response.status != Response.ERROR)
		{
			ShowAlert(TALVENO.YEStrings(1092, 1050));
			hiddenView();
		}
		else if (response != null)
		{
			ShowAlert(TALVENO.YEStrings(response.errorCode, 1050));
		}
		else if (eResponse != null)
		{
			ShowAlert(TALVENO.YEStrings(eResponse.exception, 1050));
		}
	}

	void ShowAlert(List<string> texts)
	{
		TALVENOAlertView aAlert = TALVENOAlertView.CreateAlertView(1, texts);
		aAlert.myAlertViewBehaviour += AlertViewBehaviour;
		aAlert.showView();
	}

	void AlertViewBehaviour(MDAlertBehaviour ab, MDBaseAlertView alertView)
	{
		switch (ab)
		{
		case MDAlertBehaviour.CLICK_OK:
			alertView.hiddenView();
			break;
		case MDAlertBehaviour.VIEW_DID_HIDDEN:
			Destroy(alertView.gameObject);
			break;
		}
	}

	public override void showView()
	{
		base.showView();
		MiniItween aItween = MiniItween.MoveTo(gameObject, v3_ShowPos, 0.3f);
		aItween.myDelegateFunc += showViewEnd;
	}

	public override void hiddenView()
	{
		base.hiddenView();
		MiniItween aItween = MiniItween.MoveTo(gameObject, v3_HidePos, 0.3f);
		aItween.myDelegateFunc += HiddenEnd;
	}

	void HiddenEnd()
	{
		hiddenViewEnd();
		Destroy(gameObject);
	}

	public static TALVENORecoverPowerView CreateRecoverPowerView()
	{
		Object o = PrefabLoader.getPrefab("Pack/TALVENOResources/TALVENORecoverPowerView", LoadType.GAMEOBJECT);
		if (o == null)
		{
			return null;
		}
		GameObject g = Instantiate(o) as GameObject;
		g.transform.position = v3_HidePos;
		TALVENORecoverPowerView view = g.GetComponent<TALVENORecoverPowerView>();
		if (view == null)
		{
			view = g.AddComponent<TALVENORecoverPowerView>();
		}
		return view;
	}
}
