/*
 * A lazily created singleton that holds a pending task reward response and turns it into a reward
 * alert. A caller stores the response in missionRewardResponse and then calls
 * showMissionRewardComplete. That method builds, fills and shows the alert and clears the stored
 * response. The alert's behaviour callback hides it on OK and destroys it once it is hidden.
 */
using UnityEngine;

public class TALVENOMissionController : MonoBehaviour 
{
	public bool bSecret = false;
	Response _missionRewardResponse;
	public Response missionRewardResponse
	{
		get{ return _missionRewardResponse;}
		set{_missionRewardResponse = value;}
	}

	static TALVENOMissionController _MissionCtrlInstance = null;
	/// <summary>
	/// The first call creates a new GameObject carrying the controller; later calls return that
	/// same instance.
	/// </summary>
	public static TALVENOMissionController getInstance()
	{
		if(_MissionCtrlInstance == null)
		{
			GameObject go = new GameObject("TALVENOMissionController");
		   _MissionCtrlInstance = go.AddComponent<TALVENOMissionController>();
			_MissionCtrlInstance.initMissionController();
		}
		return _MissionCtrlInstance;
	}

	void initMissionController()
	{

	}

	void Start () {

	}


	public void showMissionRewardComplete()
	{
		GetTaskRewardResponse responData = missionRewardResponse as GetTaskRewardResponse;
		// Non-task responses and error statuses show nothing and leave the stored response in
		// place.
		if(responData != null && responData.status != Response.ERROR)
		{
			TALVENOMissionCompleteReward rewardView = TALVENOMissionCompleteReward.CreateMissionRewardView();
			rewardView.alertTag = 1;
			rewardView.bSecret = bSecret;
			rewardView.myAlertViewBehaviour += AlertViewBehaviourEnd;
		
			rewardView.freshUIWithRewardRespone(responData);
			// Cleared so the same response is not shown twice.
			missionRewardResponse = null;
			rewardView.showView();
		}
	}
	
	
	private void AlertViewBehaviourEnd(MDAlertBehaviour ab,MDBaseAlertView alertView)
	{
		switch(ab)
		{
		case MDAlertBehaviour.CLICK_OK:
			alertView.hiddenView();
			break;
		case MDAlertBehaviour.VIEW_DID_HIDDEN:
			Destroy(alertView.gameObject);
			break;
		}
	}
}
