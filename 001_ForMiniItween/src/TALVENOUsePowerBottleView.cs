/*
 * Runs a sliding popup with one cell per power bottle type, showing how many bottles the player
 * holds. InitPowerView runs once: it subscribes to each cell's use event and fills the cells. A
 * use request is checked locally and then sent to the server. The response refreshes the player
 * and the bottle counts and shows an alert with the result. CreateUseBottleView puts the view off
 * to the side at x = 14, and showView slides it in.
 */
using System.Collections.Generic;
using UnityEngine;
public class TALVENOUsePowerBottleView : MDBaseAlertView {
	
	[SerializeField]
	MDSQYText lab_Title;
	
	[SerializeField]
	MDSQYText lab_CancelTitle;
	[SerializeField]
	MDSQYText lab_OkTitle;
	
	[SerializeField]
	List<TALVENOUsePowerCell> list_UseCells;
	
	private PlayerController pCtrl;
	bool bInitView = false;
	
	void InitPowerView()
	{
		if(bInitView)return;
		bInitView = true;
		UI.SetLabelText(lab_Title,1198);
		UI.SetLabelText(lab_CancelTitle,1059);
		UI.SetLabelText(lab_OkTitle,1072);
		// Every cell's use event is routed to UsePowerBottleWithNumber.
		for(int ii=0;ii<list_UseCells.Count;ii++)
		{
			list_UseCells[ii].myUsePowerWithPointIndex += UsePowerBottleWithNumber;
		}
		FreshBottleInformation();
	}
	
	void FreshBottleInformation()
	{
		pCtrl = onApplicationLaunched.playerController;
		// The cell at position ii is paired with the id and the count at the same position, so
		// cell 0 gets 6001 and ur_battery1.
		int[] numberOfBottles = new int[3]{pCtrl.ur_battery1,pCtrl.ur_battery2,pCtrl.ur_battery3};
		int[] idOfBottles = new int[3]{6001,6002,6003};
		for(int ii=0;ii<list_UseCells.Count;ii++)
		{
			list_UseCells[ii].SetCellInfomation(idOfBottles[ii],numberOfBottles[ii],ii);
		}
	}

	void OnBtnRecoverFull()
	{
		// Calls OnBtnOk before opening the recover-power view, as the out-of-stock path does
		// before going to the shop.
		OnBtnOk();
		TALVENORecoverPowerView recView = TALVENORecoverPowerView.CreateRecoverPowerView();
		recView.showView();
	}
	
	void UsePowerBottleWithNumber(int number,int index)
	{
		// Counts are re-read from the player when the button is pressed. index chooses which
		// bottle type to check, and number is the value sent to the server.
		int[] numberOfBottles = new int[3]{pCtrl.ur_battery1,pCtrl.ur_battery2,pCtrl.ur_battery3};
		// With no bottles of that type, the player is sent to shop page 1 instead of sending a
		// request.
		if(numberOfBottles[index]<=0)
		{
			OnBtnOk();
			SQYUIController.uiCtrlInstance.ViewToShop(1);
			return ;
		}
		// When power is already at or above maxpower, an alert is shown and nothing is sent.
		if(pCtrl.ur_power>=pCtrl.maxpower)
		{
			TALVENOAlertView aAlert = TALVENOAlertView.CreateAlertView(1, TALVENO.YEStrings(1093,1050));
			aAlert.myAlertViewBehaviour += AlertViewBehaviour;
			aAlert.showView();
			return ;
		}
		// The handler is registered before the request and removes itself when the reply arrives.
		TALVENONetController.netCtrlInstance.RegisterRespondMethod(ResponseUsePowerBottle);
		TALVENONetController.netCtrlInstance.RequestUsePowerBottle(number);
		
		Conntecting.ShowView(2036);
	}
	
	void ResponseUsePowerBottle(object obj)
	{
		Conntecting.HiddenView();
		TALVENONetController.netCtrlInstance.DeleteRespondEventMethod(ResponseUsePowerBottle);       
		//  Update the plaer information
        SQYUIPlayer.playerInstanse.freshPlayerInfo();
		UsePowerResponse response = obj as UsePowerResponse;
		ExceptionResponse eResponse = obj as ExceptionResponse;
		
		if(response!=null)
		{
			if(response.status!=Response.ERROR)
			{
				// On success the cells are filled again with the new counts.
				FreshBottleInformation();
				TALVENOAlertView aAlert = TALVENOAlertView.CreateAlertView(1,TALVENO.YEStrings(1092,1050) );
				aAlert.myAlertViewBehaviour += AlertViewBehaviour;
				aAlert.showView();
			}
			else
			{
				TALVENOAlertView aAlert = TALVENOAlertView.CreateAlertView(1, TALVENO.YEStrings(response.errorCode,1050));
				aAlert.myAlertViewBehaviour += AlertViewBehaviour;
				aAlert.showView();
			}
		}
		else if (eResponse!=null)
		{
			TALVENOAlertView aAlert = TALVENOAlertView.CreateAlertView(1, TALVENO.YEStrings(eResponse.exception,1050));
			aAlert.myAlertViewBehaviour += AlertViewBehaviour;
			aAlert.showView();
		}
	}
	
	/// <summary>
	/// OK hides the alert, and the alert is destroyed once its hide has finished.
	/// </summary>
	void AlertViewBehaviour(MDAlertBehaviour ab,MDBaseAlertView alertView)
	{
		int aTag = alertView.alertTag;
		switch (ab) {
		case MDAlertBehaviour.CLICK_OK:
			alertView.hiddenView();
			break;
		case MDAlertBehaviour.VIEW_DID_HIDDEN:
			Destroy(alertView.gameObject);
			break;
		default:
			break;
		}
	}
	// Use this for initialization
	void Start () {
		InitPowerView();
	}
	
	public override void showView ()
	{
		base.showView ();
		// Slides from x = 14, where CreateUseBottleView placed it, to x = 0 in 0.3 seconds.
		MiniItween aItween = MiniItween.MoveTo(this.gameObject,new Vector3(0,0,-15),0.3f);
		aItween.myDelegateFunc += showViewEnd;
	}
	
	public override void hiddenView ()
	{
		base.hiddenView ();
		MiniItween aItween = MiniItween.MoveTo(this.gameObject,new Vector3(14,0,-15),0.3f);
		aItween.myDelegateFunc += hiddenViewEnd;
	}
	
	public static TALVENOUsePowerBottleView CreateUseBottleView()
	{
		// Loaded by path; returns null when the prefab cannot be found.
		Object rObj = PrefabLoader.getPrefab("Pack/TALVENOResources/TALVENOUsePowerPowerView",LoadType.GAMEOBJECT);
		if(rObj!=null)
		{
			GameObject aObj = GameObject.Instantiate(rObj) as GameObject;
			TALVENOUsePowerBottleView aInstance = aObj.GetComponent<TALVENOUsePowerBottleView>();
			aObj.transform.position = new Vector3(14,0,-15);
			return aInstance;
		}
		return null;
	}
}
