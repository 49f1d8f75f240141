/*
 * Keeps the reward tiers for the achievement score and tracks which of them have been claimed.
 * loadFromNetwork rebuilds the tier list from a daily reply and marks as claimed each tier that
 * TaskController.totalScore already reaches, so that score should be updated before it runs.
 * handleTaskRewardResp marks a tier claimed once the server accepts a claim for it.
 */
using System.Collections.Generic;
using JsonFx.Json;

public class TaskRewardController
{

	private static TaskRewardController taskRewardCtrl;
	public List<TaskRewardData> taskRewardList=new List<TaskRewardData>();
	
	private TaskRewardController()
	{

	}

	public static TaskRewardController getInstance()
	{
		if(taskRewardCtrl==null)
		{
			taskRewardCtrl=new TaskRewardController();
		}
		return taskRewardCtrl;
	}
	
	public void loadFromNetwork(TaskPerDayResponse response)
	{
		if(response!=null&&response.data!=null&&response.data.gift!=null)
		{
			GeneralDebugger.ConsoleDebug ("#### read task reward..####");

			TaskController taskCtrl=onApplicationLaunched.taskController;
			// The tier list and the score ceiling are rebuilt from scratch on every reply that
			// carries gifts.
			taskRewardList.Clear();
			taskCtrl.topLimitScore=0;
			foreach(TaskPerDayReward tmpReward in response.data.gift)
			{
				if(tmpReward!=null)
				{
					TaskRewardData tmpData=new TaskRewardData();
					tmpData.score=tmpReward.k;
					// topLimitScore is the sum of all tier scores of the last reply.
					taskCtrl.topLimitScore+=tmpData.score;
					if(tmpData.score<=taskCtrl.totalScore)
					{
						tmpData.gottenBefore=true;
					}
					foreach(TaskPerDayRewardData easyReward in tmpReward.d)
					{
						if(easyReward!=null)
						{
							TaskRdEasy easyData=new TaskRdEasy();
							easyData.type=easyReward.t;
							easyData.quanlity=easyReward.d;
							tmpData.reward.Add(easyData);
						}
					}
					taskRewardList.Add(tmpData);
				}
			}

		}
	}

	public void handleTaskRewardResp(Request request,GetTaskRewardResponse response)
	{
		if(request!=null&&response!=null&&response.status!=Response.ERROR)
		{
			string json=request.paramToJson();
			GetTaskRewardParam param=JsonReader.Deserialize<GetTaskRewardParam>(json);
			int scoreReward=param.jifen;
			// Only the first tier whose score equals the claimed value is marked; a reply for a
			// score that matches no tier changes nothing.
			foreach(TaskRewardData tmpData in taskRewardList)
			{
				if(tmpData!=null&&tmpData.score==scoreReward)
				{
					tmpData.gottenBefore=true;
					break;
				}
			}
		}
	}

}
