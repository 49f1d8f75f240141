/*
 * Counts player actions toward today's achievement tasks and claims a reward tier when the score
 * grows. handleTaskTrigger receives each successful request/response pair and routes it by act to
 * a handler. The handlers look up candidate task ids in TaskController.taskConvenient, fetch each
 * one's TaskDataUI from todayTaskList and step its progress. On reaching the required times, a
 * task is marked finished, its grade is added to totalScore and hasAddGrade is raised.
 * handleNetwork then picks a tier from TaskRewardController and sends one GETTASKREWARD request if
 * that tier is unclaimed.
 */
using System.Collections.Generic;
using JsonFx.Json;

public class TaskTrigger
{
	private TaskController taskCtrl;
    /// <summary>
    /// Raised by any handler that finishes a task and cleared by handleNetwork.
    /// </summary>
    private bool hasAddGrade=false;
	private static TaskTrigger taskTrigger;
	private TaskTrigger()
	{
		// Captured once, so onApplicationLaunched.taskController must already be set when
		// getInstance is first called.
		taskCtrl=onApplicationLaunched.taskController;
        hasAddGrade=false;
	}
	
	public static TaskTrigger getInstance()
	{
		if(taskTrigger==null)
		{
			taskTrigger=new TaskTrigger();
		}
		return taskTrigger;
	}

	/// <summary>
	/// 处理获取到的请求 根据请求类型改变task状态
	/// </summary>
	/// <param name="request">Request.</param>
	/// <param name="response">Response.</param>
	public void handleTaskTrigger(Request request ,Response response)
	{
		if(request!=null&&response!=null&&response.status!=Response.ERROR)
		{
			int requestType=request.Act;
			switch(requestType)
			{
			case (int)RequestType.BUY_COIN:
			case (int)RequestType.PETLVLUPREQUEST:
			case (int)RequestType.PETEVOLUTIONREQUEST:
				handleCommonTask(request);
				break;

			case (int)RequestType.FDLOTTERY:
			case (int)RequestType.STONELOTTERY:
				handleLottery(request);
				break;

			case (int)RequestType.WINBATTLEREQUEST:
			case (int)RequestType.PETSMASH:
				handleSubDungeons(request);
				break;
            case (int)RequestType.APPLYFRIENDREQUEST:
                handleAddNewFriend(request);
                break;
            case (int)RequestType.LOGINREQUEST:
                handleCommonTask(request);
                break;

			}
            // Runs after every successful request, but sends nothing unless a task was finished
            // during this call.
            handleNetwork();
		}
	}

    private void handleNetwork()
    {
        if (hasAddGrade == true)
        {
            hasAddGrade = false;
            TaskRewardController taskRwCtrl=TaskRewardController.getInstance();
            TaskRewardData lastReward = null;
            // Takes the last tier whose score is at most totalScore, stopping at the first tier
            // above it, so the choice depends on the list's order. Example: with tiers 10, 20 and
            // 30, a totalScore of 25 selects 20 and a totalScore of 30 selects 30.
            foreach (TaskRewardData tmpReward in taskRwCtrl.taskRewardList)
            {
        
                if (tmpReward != null )
                {
                   
                    if (tmpReward.score < taskCtrl.totalScore)
                    {
                        lastReward = tmpReward;
                    }
                    else if (tmpReward.score == taskCtrl.totalScore)
                    {
                        lastReward = tmpReward;
                        break;
                    }
                    else
                    {
                        break;
                    }
                }
            }

            // At most one claim is sent per call; if the selected tier is already claimed, lower
            // unclaimed tiers are not requested.
            if (lastReward != null && lastReward.gottenBefore == false)
            {
                onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(RequestFactory.instanceHttpRequest(RequestType.GETTASKREWARD, new GetTaskRewardParam(onApplicationLaunched.playerController.ur_id,lastReward.score)));
            }
        
        }
    }

	private void handleSubDungeons(Request request)
	{
        // Both a win and a smash are looked up under the WINBATTLEREQUEST key.
        int actId = (int)RequestType.WINBATTLEREQUEST;
		string jsonParam=request.paramToJson();
		WinBattleParam param=JsonReader.Deserialize<WinBattleParam>(jsonParam);
		List<SimpleTask> tmpList=null;
		if (taskCtrl.taskConvenient.TryGetValue (actId, out tmpList)) {
			int subDungeonid=MathHelper.rmFirstPos(param.floorid);
			foreach(SimpleTask tmpTask in tmpList)
			{
				if(tmpTask!=null)
				{
					TaskData tmpData=null;
					TaskDataUI tmpUI=null;
					if(taskCtrl.todayTaskList.TryGetValue(tmpTask.id,out tmpUI))
					{

						tmpData=tmpUI.configData;
						// Only tasks whose goal equals the floor id returned by
						// MathHelper.rmFirstPos count.
						if(tmpData.goal==subDungeonid)
						{
							if(tmpUI.progress<tmpData.times)
							{
								tmpUI.progress++;
								if(tmpUI.progress==tmpData.times)
								{
									taskCtrl.totalScore+=tmpData.grade;
									tmpUI.isFinish=true;
                                    hasAddGrade=tmpUI.isFinish;
								}
							}else
							{
								// A task already at or past its times is pinned to exactly times
								// and scores nothing more.
								tmpUI.progress=tmpData.times;
							}
						}
					}
				}
			}

		}
	}

    private void handleAddNewFriend(Request request)
    {
        string jsonParam = request.paramToJson();
        HandleApplyParam param = JsonReader.Deserialize<HandleApplyParam>(jsonParam);
        if (param != null && param.yes_no == Config.ACCEPT_FRIENDS)
        {
            handleCommonTask(request);
        }
    }

	private void handleLottery(Request request)
	{
		string jsonParam=request.paramToJson();
		GamblingParam param=JsonReader.Deserialize<GamblingParam>(jsonParam);
		int lotteryType=TaskType.Convert(param.randType);
		List<SimpleTask> tmpList=null;
		if (taskCtrl.taskConvenient.TryGetValue (request.Act, out tmpList)) {
			foreach(SimpleTask tmpTask in tmpList)
			{
				TaskData tmpData=null;
				TaskDataUI tmpUI=null;
				if(tmpTask!=null&&taskCtrl.todayTaskList.TryGetValue(tmpTask.id,out tmpUI))
				{
					tmpData=tmpUI.configData;
					// Both the act key and the converted lottery kind must match. Tasks under the
					// same act with another kind are left alone, unless their progress exceeds
					// times, in which case it is pinned to times.
					if(tmpData.tasktype==lotteryType&&tmpUI.progress<tmpData.times)
					{
						tmpUI.progress++;
						if(tmpUI.progress==tmpData.times)
						{
							taskCtrl.totalScore+=tmpData.grade;
							tmpUI.isFinish=true;
                            hasAddGrade=tmpUI.isFinish;
						}
					}else if(tmpUI.progress>tmpData.times)
					{
						tmpUI.progress=tmpData.times;
					}
				}
			}
		}
	}


	private void handleCommonTask(Request request)
	{
		List<SimpleTask> tmpList=null;
		// An act with no entry in taskConvenient does nothing; this is also the path taken by
		// accepted friend applications and logins.
		if (taskCtrl.taskConvenient.TryGetValue (request.Act, out tmpList)) {
			foreach(SimpleTask tmpTask in tmpList)
			{
				TaskData tmpData=null;
				TaskDataUI tmpUI=null;
				if(tmpTask!=null&&taskCtrl.todayTaskList.TryGetValue(tmpTask.id,out tmpUI))
				{
					tmpData=tmpUI.configData;
					if(tmpUI.progress<tmpData.times)
					{
						tmpUI.progress++;
						// The grade is added once, on the step that makes progress equal times.
						if(tmpUI.progress==tmpData.times)
						{
							taskCtrl.totalScore+=tmpData.grade;
							tmpUI.isFinish=true;
                            hasAddGrade=tmpUI.isFinish;
						}
					}else
					{
						tmpUI.progress=tmpData.times;
					}
				}
			}
		}
	}
}
