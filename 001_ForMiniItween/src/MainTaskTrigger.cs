/*
 * Advances daily main tasks made of weighted subtasks, and asks the server for rewards once a task
 * fills up. A successful request/response pair enters through handleTaskTrigger, which routes on
 * the request's act to a handler. Each handler walks todayMainTaskList on the shared
 * MainTaskController and steps matching subtask progress. When a subtask reaches its times, its
 * grade is added to the owning task's totalProgress, and hasAddGrade is raised when a task lands
 * on exactly 100. handleNetwork then sends a GETMAINTASKREWARD request for each full, unclaimed
 * task, while handleLogin and completeWhenLogin serve as separate login entry points.
 */
using System.Collections.Generic;
using JsonFx.Json;

public class MainTaskTrigger
{
	/// <summary>
	/// Captured once in the constructor, so onApplicationLaunched.mainTaskController must already
	/// be set when getInstance is first called.
	/// </summary>
	private MainTaskController mainTaskCtrl;
	/// <summary>
	/// Set by any handler that brings a task to exactly 100 and cleared by handleNetwork;
	/// handleNetwork sends nothing unless it is set.
	/// </summary>
	private bool hasAddGrade=false;
	private static MainTaskTrigger taskTrigger;
	private MainTaskTrigger()
	{
		mainTaskCtrl=onApplicationLaunched.mainTaskController;
		hasAddGrade=false;
	}

	/// <summary>
	/// Lazy singleton with no locking; the first caller creates the instance.
	/// </summary>
	public static MainTaskTrigger getInstance()
	{
		if(taskTrigger==null)
		{
			taskTrigger=new MainTaskTrigger();
		}
		return taskTrigger;
	}



	public void handleTaskTrigger(Request request, Response response)
	{
		// Null arguments and error responses are ignored entirely, so no progress is counted and
		// handleNetwork does not run.
		if(request!=null&&response!=null&&response.status!=Response.ERROR)
		{
			int requestType=request.Act;
			switch(requestType)
			{
			// These acts, and LOGINREQUEST below, count one step for every unfinished subtask
			// whose act equals the request's act.
			case (int)RequestType.BUY_COIN:
			case (int)RequestType.PETLVLUPREQUEST:
			case (int)RequestType.PETEVOLUTIONREQUEST:
				handleCommonTask(request);
				break;

			case (int)RequestType.FDLOTTERY:
			case (int)RequestType.STONELOTTERY:
				handleLottery(request);
				break;

			case (int)RequestType.WINBATTLEREQUEST://通过关卡副本任务
			case (int)RequestType.PETSMASH:
				handleSubDungeons(request);
				break;
			case (int)RequestType.APPLYFRIENDREQUEST://添加好友
				handleAddNewFriend(request);
				break;
			case (int)RequestType.LOGINREQUEST://每日登陆
				handleCommonTask(request);
				break;
			}
            // Runs after every successful request, including acts that match no case. It does
            // nothing unless a handler raised hasAddGrade, and that includes a flag left over from
            // handleLogin.
            handleNetwork();
		}
	}

    private void handleNetwork()
    {
        if (hasAddGrade == true)
        {
            hasAddGrade = false;
            MainTaskUI tmpTaskData;
            // One request is sent per qualifying task, so two tasks that are both at 100 and
            // unclaimed produce two requests in one call.
            foreach(KeyValuePair<int,MainTaskUI> kvp in this.mainTaskCtrl.todayMainTaskList)
            {
                tmpTaskData = kvp.Value;
                if(tmpTaskData!=null&&tmpTaskData.totalProgress==100&&tmpTaskData.hasGottenBefore==false)
                {
                    onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(RequestFactory.instanceHttpRequest(RequestType.GETMAINTASKREWARD, new MainTaskRewardParam(onApplicationLaunched.playerController.ur_id, tmpTaskData.MainTaskId)));
                }
            }

        }
    }


	private void handleCommonTask(Request request)
	{
		// The totalProgress<100 check is made once per task, before its subtasks are walked, so
		// later subtasks of the same task can still count in this call. Example: two matching
		// subtasks with times 1 and grades 40 and 60 take a task from 0 to 40 and then to 100 in
		// one call.
		if(mainTaskCtrl.todayMainTaskList.Count>0)
		{
			MainTaskUI tmpData;
			foreach(KeyValuePair<int,MainTaskUI> kvp in mainTaskCtrl.todayMainTaskList)
			{
				tmpData=kvp.Value;
				if(tmpData!=null&&tmpData.totalProgress<100&&tmpData.ListConfig!=null&&tmpData.ListConfig.Count>0)
				{
					foreach(MainSubTaskData subTaskData in tmpData.ListConfig)
					{
						if(subTaskData!=null&&request.Act==subTaskData.act&&subTaskData.progress<subTaskData.times)
						{
							// progress only rises while it is below times, so a subtask adds its
							// grade once, on the step that makes progress equal times.
							subTaskData.progress++;
							if(subTaskData.progress==subTaskData.times)
							{
								tmpData.totalProgress+=subTaskData.grade;
							}
                            // Only an exact 100 raises the flag; a total that jumps past 100
                            // without landing on it does not.
                            if(tmpData.totalProgress==100)
                            {
                                hasAddGrade=true;
                            }
						}
					}
				}
			}
		}
	}




	private void handleLottery(Request request)
	{
		string jsonParam=request.paramToJson();
		GamblingParam param=JsonReader.Deserialize<GamblingParam>(jsonParam);
		// A randType that TaskType.Convert does not know gives 0, which matches only subtasks
		// whose tasktype is 0.
		int toTaskType=TaskType.Convert(param.randType);
		if(mainTaskCtrl.todayMainTaskList.Count>0)
		{
			MainTaskUI tmpData;
			foreach(KeyValuePair<int,MainTaskUI> kvp in mainTaskCtrl.todayMainTaskList)
			{
				tmpData=kvp.Value;
				if(tmpData!=null&&tmpData.totalProgress<100&&tmpData.ListConfig!=null&&tmpData.ListConfig.Count>0)
				{
					foreach(MainSubTaskData subTaskData in tmpData.ListConfig)
					{
						// Both the act and the converted lottery kind must match, so a "free"
						// draw, which Convert maps to STONELOTTERY, counts only for subtasks of
						// that kind under the same act.
						if(subTaskData!=null&&request.Act==subTaskData.act&&toTaskType==subTaskData.tasktype&&subTaskData.progress<subTaskData.times)
						{
							subTaskData.progress++;
							if(subTaskData.progress==subTaskData.times)
							{
								tmpData.totalProgress+=subTaskData.grade;
							}
                            if(tmpData.totalProgress==100)
                            {
                                hasAddGrade=true;
                            }
						}
					}
				}
			}
		}

	}



	private void handleSubDungeons(Request request)
	{
		int actId=(int)RequestType.WINBATTLEREQUEST;//无论是关卡还是挑战都变为关卡请求 
		string jsonParam=request.paramToJson();
		WinBattleParam param=JsonReader.Deserialize<WinBattleParam>(jsonParam);
		// Subtask goals are compared with the floor id as returned by MathHelper.rmFirstPos, not
		// with the raw floorid.
		int subDungeonid=MathHelper.rmFirstPos(param.floorid);

		if(mainTaskCtrl.todayMainTaskList.Count>0)
		{
			MainTaskUI tmpData;
			foreach(KeyValuePair<int,MainTaskUI> kvp in mainTaskCtrl.todayMainTaskList)
			{
				tmpData=kvp.Value;
				if(tmpData!=null&&tmpData.totalProgress<100&&tmpData.ListConfig!=null&&tmpData.ListConfig.Count>0)
				{
					foreach(MainSubTaskData subTaskData in tmpData.ListConfig)
					{
                        // Matches on the normalized act, so a win and a smash count toward
                        // the same subtasks.
                        if (subTaskData!=null && actId == subTaskData.act && subDungeonid == subTaskData.goal && subTaskData.progress < subTaskData.times)
						{
							subTaskData.progress++;
							if(subTaskData.progress==subTaskData.times)
							{
								tmpData.totalProgress+=subTaskData.grade;
							}
                            if(tmpData.totalProgress==100)
                            {
                                hasAddGrade=true;
                            }
						}
					}
				}
			}
		}
	}


	private void handleAddNewFriend(Request request)
	{
		string jsonParam=request.paramToJson();
		HandleApplyParam param=JsonReader.Deserialize<HandleApplyParam>(jsonParam);
		// Only an accepted application counts, and it is then treated as an ordinary act-matched
		// step; a refusal leaves all progress unchanged.
		if(param!=null&&param.yes_no==Config.ACCEPT_FRIENDS)
		{
			handleCommonTask(request);
		}
	}

    /// <summary>
    /// Sends a reward request for every task already at 100 and unclaimed, without reading or
    /// clearing hasAddGrade.
    /// </summary>
    public void completeWhenLogin()
    {
        MainTaskUI tmpData;
        foreach (KeyValuePair<int, MainTaskUI> kvp in mainTaskCtrl.todayMainTaskList)
        {
            tmpData = kvp.Value;
            if (tmpData != null && tmpData.totalProgress == 100&&tmpData.hasGottenBefore==false)
            {
                    
                     onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(RequestFactory.instanceHttpRequest(RequestType.GETMAINTASKREWARD, new MainTaskRewardParam(onApplicationLaunched.playerController.ur_id,tmpData.MainTaskId)));
                
            }
        }
    }

    /// <summary>
    /// Counts one step for each daily-login subtask whose goal is at most continueDay; for example,
    /// goal 3 counts when continueDay is 5 but not when it is 2. It raises hasAddGrade but sends
    /// nothing itself, so the reward request waits for the next successful handleTaskTrigger call
    /// or for completeWhenLogin.
    /// </summary>
    public void handleLogin(int continueDay)
    {
        if (mainTaskCtrl.todayMainTaskList.Count > 0)
        {
            MainTaskUI tmpData;
            foreach (KeyValuePair<int, MainTaskUI> kvp in mainTaskCtrl.todayMainTaskList)
            {
                tmpData = kvp.Value;
                if (tmpData != null && tmpData.totalProgress < 100 && tmpData.ListConfig != null && tmpData.ListConfig.Count > 0)
                {
                    foreach (MainSubTaskData subTaskData in tmpData.ListConfig)
                    {
                        if (subTaskData!=null&&subTaskData.act==MainTaskActionType.DAILYLOGIN&&continueDay>=subTaskData.goal&&subTaskData.progress < subTaskData.times)
                        {
                            subTaskData.progress++;
                            if (subTaskData.progress == subTaskData.times)
                            {
                                tmpData.totalProgress += subTaskData.grade;
                            }
                            if (tmpData.totalProgress == 100)
                            {
                                hasAddGrade = true;
                            }
                        }
                    }
                }
            }
        }
    }
}
