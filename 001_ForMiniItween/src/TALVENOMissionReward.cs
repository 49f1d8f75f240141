/*
 * An alert that previews the rewards for a score tier, a main task gift or an invite count. It
 * shows an animated icon, a line about how far the player still is, and a row of reward cells.
 * CreateMissionRewardView instantiates it at z = -25 and sets its fixed labels once. A caller
 * fills it with one of the refresh methods and then calls showView, which, like hiddenView, scales
 * it between a flat line and full size.
 */
using UnityEngine;

public class TALVENOMissionReward : MDBaseAlertView 
{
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
	SXSprite cs_RewardIcon;
	[SerializeField]
	MDPanelView csPanelView;

	bool bInitView = false;

	void InitViewMissionRewardView()
	{
		if(bInitView)
			return;
		bInitView = true;
		csPanelView.InitPanelView();
		
		btn_Ok.title.text = StringsController.GetString(1050);
		lab_RewardTitle.text= StringsController.GetString(1227);
		lab_Title.text = StringsController.GetString(1226);
	}
	
	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}


	/// <summary>
	/// index is zero-based: the icon name is "A4-2" followed by index + 1, so index 0 plays
	/// "A4-21.png" and index 2 plays "A4-23.png". The remaining score is the tier's score minus the
	/// total. With 60 needed and 45 earned the label gets 15, and a result of zero or less switches
	/// to the ready text.
	/// </summary>
	public void freshUIWithTaskRewardData(TaskRewardData trData,int index)
	{
		int iIndex = index+1;
		TALVENO.Log("======"+iIndex);
		cs_RewardIcon.PlayAnim("A4-2"+iIndex+".png");
		//你的活跃度大于或等于XXX了，快点开奖吧
		int progressScore = trData.score - onApplicationLaunched.taskController.totalScore;
		if(progressScore > 0)
		{
			lab_NeedScore.text = TALVENO.Replace(1224,progressScore);
		}
		else
		{
			lab_NeedScore.text = StringsController.GetString(1225);
		}
		
		// Each reward entry becomes a type 1 cell. The row is cleared first and laid out once
		// after all cells are added.
		csPanelView.clearHorizontalCell();
		for(int i = 0; i < trData.reward.Count; i++)
		{
			TALVENOMsRewardView msView = TALVENOMsRewardView.CreateMsRewardView(1);
			msView.FreshUIWithData(new TALVENORewardType(trData.reward[i]));
			msView.transform.parent = csPanelView.transform;
			msView.transform.localPosition = Vector3.zero;
			csPanelView.addHorizontalCell(msView);
		}
		csPanelView.updateUIWithHorizontal();
	}

	public void freshUIWithTaskRewardData(MainTaskUI mt,MainTaskGift mtg)
	{
		cs_RewardIcon.PlayAnim("A4-24.png");
		//你的活跃度大于或等于MainTaskTotalProgress了，快点开奖吧
		int progressScore = 100 - mt.totalProgress;
		lab_NeedScore.text = TALVENO.Replace(2064,progressScore);

		csPanelView.clearHorizontalCell();
		for(int i = 0; i < mtg.reward.Count; i++)
		{
			TALVENOMsRewardView msView = TALVENOMsRewardView.CreateMsRewardView(1);
			msView.FreshUIWithData(new TALVENORewardType(mtg.reward[i]));
			msView.transform.parent = csPanelView.transform;
			msView.transform.localPosition = Vector3.zero;
			csPanelView.addHorizontalCell(msView);
		}
		csPanelView.updateUIWithHorizontal();
	}

	/// <summary>
	/// Shows a single type 3 reward of storeNum and puts the friend count in the score label. The
	/// icon is "A4-" followed by 22 + level, so level 1 plays "A4-23.png".
	/// </summary>
	public void FreshUIWithKakaoData(int friendNum,int storeNum,int level)
	{
		UI.SetLabelText(lab_RewardTitle, 1325);
		UI.SetLabelText(lab_Title, 1326);
		lab_NeedScore.text = TALVENO.Replace(1327, friendNum);

		csPanelView.clearHorizontalCell();
		TALVENOMsRewardView msView = TALVENOMsRewardView.CreateMsRewardView(1);
		msView.FreshUIWithData(new TALVENORewardType(3, storeNum));
		msView.transform.parent = csPanelView.transform;
		msView.transform.localPosition = Vector3.zero;
		csPanelView.addHorizontalCell(msView);
		csPanelView.updateUIWithHorizontal();

		int iIndex = 22+level;
		cs_RewardIcon.PlayAnim("A4-"+iIndex+".png");
	}



	
	public override void showView()
	{
		base.showView();
		
		// Grows from 1% height to full size over 0.25 s, then showViewEnd runs.
		transform.localScale = new Vector3(1,0.01f,1);
		
		MiniItween tween = MiniItween.ScaleTo(gameObject, Vector3.one, 0.25f);
		tween.myDelegateFunc = showViewEnd;
	}
	
	public override void hiddenView()
	{
		base.hiddenView();
		
		MiniItween tween = MiniItween.ScaleTo(gameObject, new Vector3(1,0.01f,1), 0.25f);
		tween.myDelegateFunc = hiddenViewEnd;
	}

	public static TALVENOMissionReward CreateMissionRewardView()
	{
		Object obj = TALVENO.YEObject("TALVENOMissionReward");
		GameObject go = (GameObject)(Instantiate(obj));
		
		TALVENOMissionReward item = go.GetComponent<TALVENOMissionReward>();
		item.InitViewMissionRewardView();
		item.transform.localPosition = new Vector3(0,0,-25);

		return item;
	}
}
