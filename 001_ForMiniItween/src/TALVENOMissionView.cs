/*
 * Shows the daily task screen: a progress bar scaled by the player's total score against reward
 * thresholds, labels and buttons for up to four reward tiers, and a scrolling list of today's
 * tasks. CreateMissionView instantiates the prefab and runs InitMissionView, which caches the
 * bar's base scale and the reward controller before Unity calls Start. freshUIWithData copies the
 * task list, resizes the bar and reloads the scroll view, which then pulls cells through the
 * delegate methods. Selecting a task or a reward opens a popup whose button events come back to
 * AlertViewBehaviourEnd.
 */
using UnityEngine;
using System.Collections.Generic;

/*
 * 任务管理
 * 1. 加载任务显示进度条
 *    点击进度条显示奖励信息
 * 2. 任务列表
 */

public class TALVENOMissionView : MonoBehaviour,TALVENOScrollDelegate
{
    [SerializeField] MDSQYText lab_totalScore;          // 总分:156 分
    [SerializeField] GameObject go_progress;                           // 变化的进度条
    [SerializeField] List<EzSpriteText> lst_Scores;     // 1分   8分  20分  50分
    [SerializeField] List<MDSQYButton> lst_BtnScores;   // 点击任务查看奖励信息
    [SerializeField] TALVENOScrollView cs_ScrollView;       // MissionView

    List<TaskDataUI> lst_taskDataUI;                    // ui数据
    Vector3 v3_BaseScale;                               // 原始x,y,z轴
    bool bInitView = false;

    TaskRewardController trCtrl;

    void InitMissionView()
    {
        // The guard makes repeated calls harmless, so the base scale is read only once, from the
        // bar's starting state.
        if (bInitView) return;
        bInitView = true;

        // This is the full bar width; every later bar width is a fraction of this x value.
        v3_BaseScale = go_progress.transform.localScale;

        trCtrl = TaskRewardController.getInstance();

        lst_taskDataUI = new List<TaskDataUI>();

        cs_ScrollView.csDelegate = this;
    }



    #region GlobleFunction

	// Use this for initialization
	void Start () {
        // Fills at most four score labels, stopping early when the reward list or the label list
        // is shorter.
        for (int i = 0; i < 4; i++)
        {
            if (i < trCtrl.taskRewardList.Count)
            {
                TaskRewardData trd = trCtrl.taskRewardList[i];
                if (i < lst_Scores.Count)
                {
                    lst_Scores[i].Text = string.Empty + trd.score;
                }
            }
        }
	}

	// Update is called once per frame
	void Update () {
	
	}

    public void freshUIWithData()
    {
        lst_taskDataUI.Clear();
        foreach (TaskDataUI aData in onApplicationLaunched.taskController.todayTaskList.Values)
        {
            lst_taskDataUI.Add(aData);
        }
        // lab_totalScore
        float totalScore = onApplicationLaunched.taskController.totalScore;
        float topLimitScore = onApplicationLaunched.taskController.topLimitScore;
        int preScore = 0;
        int nextScore = 0;
        float baseIndex = 0f;
        int i = 0;
        // Reward scores are read in list order as ascending thresholds, each worth a quarter of
        // the bar. baseIndex counts the quarters already passed, preScore is the last threshold
        // passed, and nextScore is the threshold reached or not yet reached. With thresholds 1, 8,
        // 20, 50 and a score of 12, the loop ends with baseIndex 0.5, preScore 8 and nextScore 20.
        for (i = 0; i < trCtrl.taskRewardList.Count; i++)
        {
            if(totalScore > trCtrl.taskRewardList[i].score){
                baseIndex = 0.25f * (i + 1);
                preScore = trCtrl.taskRewardList[i].score;
            }else if(totalScore == trCtrl.taskRewardList[i].score){
                baseIndex = 0.25f * i;
                nextScore = trCtrl.taskRewardList[i].score;
                break;
            }else{
                nextScore = trCtrl.taskRewardList[i].score;
                break;
            }
        }
        lab_totalScore.text = string.Empty + totalScore;

        Vector3 v3 = go_progress.transform.localScale;
        // A score of zero or below empties the bar, and a score at or above topLimitScore fills
        // it.
        if (totalScore <= 0f)
        {
            v3.x = 0f;
        }
        else if (totalScore < topLimitScore)
        {
            // Adds the filled part of the current quarter: a score of 12 gives 0.5 + (12 - 8) /
            // (20 - 8) * 0.25 ≈ 0.583 of the width. A score of exactly 8 gives 0.25 + 7 / 7 * 0.25
            // = 0.5. The clamp keeps the bar from growing wider than its base.
            v3.x = v3_BaseScale.x * (baseIndex + (totalScore - preScore) * 1f / (nextScore - preScore) * 0.25f);
            if (v3.x > v3_BaseScale.x)
            {
                v3.x = v3_BaseScale.x;
            }
        }
        else
        {
            v3.x = v3_BaseScale.x;
        }

        go_progress.transform.localScale = v3;

        cs_ScrollView.csDelegate = this;
        cs_ScrollView.AllReset();
        cs_ScrollView.reloadData();
        cs_ScrollView.UpdateHeight(true);    // 触发生成列表格子
    }

    void OnBtnScoreWithIndex(int idx)
    {
        // An index past the reward list, such as the fourth button when fewer than four rewards
        // exist, opens nothing.
        if (idx >= trCtrl.taskRewardList.Count) return;

        TaskRewardData trd = trCtrl.taskRewardList[idx];
        // Reward popups share AlertViewBehaviourEnd with task popups, and both use alertTag 1.
        TALVENOMissionReward srv = TALVENOMissionReward.CreateMissionRewardView();
        srv.alertTag = 1;
        srv.myAlertViewBehaviour += AlertViewBehaviourEnd;
        srv.freshUIWithTaskRewardData(trd, idx);
        srv.showView();
    }

    #endregion

    #region TALVENOScrollDelegate

    public TALVENOScrollViewCell TALVENOScrollCellWithIndex(TALVENOScrollView scrView, int index)
    {
        // Reuses a cached cell with identifier 1 when the scroll view has one; otherwise it builds
        // a new cell and tags it so the cell can be recycled. Only cells of the mission type
        // receive task data.
        TALVENOScrollViewCell talvenoCell = scrView.getCacheCellsWithIdentifier(1);  // task_cell_identifier  1
        if (talvenoCell == null)
        {
            talvenoCell = TALVENOMissionCellView.CreateMissionCellView();
            talvenoCell.identifier = 1;
        }

        TALVENOMissionCellView missCell = talvenoCell as TALVENOMissionCellView;
        if (missCell != null)
        {
            TaskDataUI taskDataUI = lst_taskDataUI[index];
            missCell.updateUIWithData(taskDataUI);
        }

        return talvenoCell;
    }

    public int NumberOfScrollCells()
    {
        return lst_taskDataUI.Count;
    }

    public void selectScrollViewCellAndIndex(TALVENOScrollViewCell aCell, int index)
    {
        TALVENOMissionInfoView talvenoInfoView = TALVENOMissionInfoView.CreateInfoView();
        talvenoInfoView.alertTag = 1;
        talvenoInfoView.myAlertViewBehaviour += AlertViewBehaviourEnd;
        talvenoInfoView.FreshUIWithData(lst_taskDataUI[index]);
        talvenoInfoView.showView();

		// The dungeon fields are cleared and then filled by reference from the task's config. They
		// stay set after the popup opens, so the popup's cancel event can navigate with them. The
		// go-to button appears only when a jump exists and available is 0.
		isJump = false;
		available = -1;
		dungeons = null;
		subDungeons = null;
		dugUI = null;
		isJump = lst_taskDataUI [index].configData.jumpToSubdungeones (ref available, ref dugUI, ref dungeons, ref subDungeons);
		talvenoInfoView.showGoSubDungeons (isJump && available == 0);
    }
	/// <summary>
	/// Holds state from the last selected task, which AlertViewBehaviourEnd reads.
	/// </summary>
	private int available = -1;
	private bool isJump = false;
	Dungeons dungeons;
	SubDungeons subDungeons;
	DungeonsUI dugUI;

    public void holdScrollViewCellAndIndex(TALVENOScrollViewCell aCell, int index)
    {

    }

    public void updataShowScrollViewCell(TALVENOScrollViewCell aCell, int index)
    {

    }

    #endregion

    void AlertViewBehaviourEnd(MDAlertBehaviour ab, MDBaseAlertView alertView)
    {
        // Handles events from both kinds of popup: OK only hides the view, while hidden and cancel
        // events destroy it. On cancel, navigation to the helper view is skipped when
        // ShowNotEnoughBoxView returns true.
        switch (ab)
        {
            case MDAlertBehaviour.CLICK_OK:
                alertView.hiddenView();
                break;
            case MDAlertBehaviour.CLICK_CANCEL:
                GameObject.Destroy(alertView.gameObject);
				//检查任务完成所需要的体力装置是否是够
				if(TALVENOPart1Controller.part1Instance.ShowNotEnoughBoxView ()){
					break;
				}
				//跳转到前往副本
				TALVENOPart1Controller.part1Instance.MissonViewToSelectHelperView(dugUI,dungeons,subDungeons);
                break;
            case MDAlertBehaviour.VIEW_DID_HIDDEN:
                GameObject.Destroy(alertView.gameObject);
                break;
        }
    }

    public static TALVENOMissionView CreateMissionView()
    {
        // InitMissionView has to run here, before Unity calls Start, because Start reads trCtrl.
        UnityEngine.Object obj = TALVENO.YEObject("TALVENOMissionView");
        GameObject go = GameObject.Instantiate(obj) as GameObject;

        TALVENOMissionView sqv = go.GetComponent<TALVENOMissionView>();
        sqv.InitMissionView();
        return sqv;
    }
}
