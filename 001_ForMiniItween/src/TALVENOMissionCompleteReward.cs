/*
 * An alert that lists the rewards from a task reward response or an invite gift response as a
 * horizontal row of reward cells. CreateMissionRewardView instantiates it, sets the title and
 * score labels once and places it at z = -20. A caller then fills it through one of the two
 * refresh methods and calls showView. showView and hiddenView animate it between a flat line and
 * full size with MiniItween and hand the tween's end to the base class hooks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TALVENOMissionCompleteReward : MDBaseAlertView {

	[SerializeField]
	MDSQYText lab_Title;
	/// <summary>
	/// 你的活跃度为XXX, 获得以下奖励。（这里显示最大的那个值）
	/// </summary>
	[SerializeField]
	MDSQYText lab_RewardTitle;
	[SerializeField]
	MDSQYText lab_NeedScore;
	[SerializeField]
	MDSQYButton btn_Ok;
	[SerializeField]
	MDPanelView csPanelView;

	/// <summary>
	/// When set, the reward title shows a fixed 100 instead of the current total score.
	/// </summary>
	public bool bSecret = false;
	bool bInitView = false;

	void InitViewMissionCompleteRewardView()
	{
		if(bInitView)
			return;

		bInitView = true;
		UI.SetLabelText(lab_Title, 1229);
		UI.SetLabelText(lab_NeedScore, 1231);
		csPanelView.InitPanelView();
	}

	/// <summary>
	/// response must be a GetTaskRewardResponse, because the cast result's data is read without a
	/// null check. Coins map to reward type 1, stones to 3, and each battery to 4 with its number
	/// and count; zero amounts are left out.
	/// </summary>
	public void freshUIWithRewardRespone(Response response)
	{
		GetTaskRewardResponse taskRewardResponse = response as GetTaskRewardResponse;
		//你的活跃度为XXX获得奖励。
		if(!bSecret)
		{
			UI.SetLabelText(lab_RewardTitle,TALVENO.Replace(1230,onApplicationLaunched.taskController.totalScore));
		}
		else
		{
			UI.SetLabelText(lab_RewardTitle,TALVENO.Replace(1230,"100"));
		}
	
		TaskRewardRespData trrData  = taskRewardResponse.data;
		List<TALVENORewardType> lstData = new List<TALVENORewardType>();
		if(trrData.coin > 0)
		{
			lstData.Add(new TALVENORewardType(1,trrData.coin));
		}
		if(trrData.stone > 0)
		{
			lstData.Add(new TALVENORewardType(3,trrData.stone));
		}
		if(trrData.batteryList != null && trrData.batteryList.Count > 0)
		{
			foreach(EasyBattery item in trrData.batteryList)
			{
				lstData.Add(new TALVENORewardType(4,item.number,item.count));
			}
		}
		if(trrData.p != null && trrData.p.Length > 0)
		{
			foreach (Gambling item in trrData.p)
			{
				// Pet numbers from 3000 to 4999 use the first form. Any other number from 1 to
				// 5999 uses the second form with the pet level, and numbers outside 1 to 5999 are
				// skipped. So 3500 takes the first branch, while 5500 and 1200 take the second.
				if(item.pet_num >= 3000 && item.pet_num < 5000)
				{
					lstData.Add(new TALVENORewardType(3,6,item.pet_num,0));
				}
				else if(item.pet_num > 0 && item.pet_num < 6000)
				{
					lstData.Add(new TALVENORewardType(2,2,item.pet_num,item.pet_level));
				}
			}
		}

		// Old cells are cleared first, and layout runs once after every cell is added, so no stale
		// cells remain in the row.
		csPanelView.clearHorizontalCell();

		foreach(TALVENORewardType item in lstData)
		{
			TALVENOMsRewardView msView = TALVENOMsRewardView.CreateMsRewardView(item.loadType);
			msView.transform.parent = csPanelView.transform;
			msView.transform.localPosition = Vector3.zero;
			msView.FreshUIWithData(item);
			csPanelView.addHorizontalCell(msView);
		}
		csPanelView.updateUIWithHorizontal();
	}

	/// <summary>
	/// Builds the same row for an invite gift response. Only the first value of co becomes a type 3
	/// reward, co must not be null, and the score label is hidden. Pets use the same number ranges
	/// as the task reward.
	/// </summary>
	public void freshUIWithKakaoRewardRespone(Response response)
	{
		UI.SetLabelText(lab_RewardTitle, 1331);
		lab_NeedScore.gameObject.SetActive(false);
		InviteKakaoGiftResponse taskRewardResponse = response as InviteKakaoGiftResponse;
		
		InviteKakaoGiftData trrData  = taskRewardResponse.data;
		List<TALVENORewardType> lstData = new List<TALVENORewardType>();
		if(trrData.co.Length > 0 && trrData.co[0] > 0)
		{
			lstData.Add(new TALVENORewardType(3,trrData.co[0]));
		}
		
		if(trrData.p != null && trrData.p.Length > 0)
		{
			foreach (Gambling item in trrData.p)
			{
				if(item.pet_num >= 3000 && item.pet_num < 5000)
				{
					lstData.Add(new TALVENORewardType(3,6,item.pet_num,0));
				}
				else if(item.pet_num > 0 && item.pet_num < 6000)
				{
					lstData.Add(new TALVENORewardType(2,2,item.pet_num,item.pet_level));
				}
			}
		}
		
		csPanelView.clearHorizontalCell();
		
		foreach(TALVENORewardType item in lstData)
		{
			TALVENOMsRewardView msView = TALVENOMsRewardView.CreateMsRewardView(item.loadType);
			msView.transform.parent = csPanelView.transform;
			msView.transform.localPosition = Vector3.zero;
			msView.FreshUIWithData(item);
			csPanelView.addHorizontalCell(msView);
		}
		csPanelView.updateUIWithHorizontal();
	}


	public override void showView()
	{
		base.showView();
		
		// Starting at 1% height makes the tween grow the view from a flat line to full size in
		// 0.25 s; showViewEnd runs when it finishes.
		transform.localScale = new Vector3(1,0.01f,1);
		
		MiniItween tween = MiniItween.ScaleTo(gameObject, Vector3.one, 0.25f);
		tween.myDelegateFunc = showViewEnd;
	}
	
	public override void hiddenView()
	{
		base.hiddenView();
		
		// Shrinks back to the flat line, then hiddenViewEnd runs.
		MiniItween tween = MiniItween.ScaleTo(gameObject, new Vector3(1,0.01f,1), 0.25f);
		tween.myDelegateFunc = hiddenViewEnd;
	}

	public static TALVENOMissionCompleteReward CreateMissionRewardView()
	{
		UnityEngine.Object obj = TALVENO.YEObject("TALVENOMissionCompleteReward");
		GameObject go = (GameObject)(Instantiate(obj));
		
		TALVENOMissionCompleteReward item = go.GetComponent<TALVENOMissionCompleteReward>();
		item.InitViewMissionCompleteRewardView();
		item.transform.localPosition = new Vector3(0,0,-20);
		
		return item;
	}
}
