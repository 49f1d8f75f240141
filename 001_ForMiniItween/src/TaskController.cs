/*
 * Holds the achievement-task catalogue, today's task state and the running achievement score. The
 * constructor loads catalogue entries from a bundled text asset and then from a local file, with
 * one JSON object per line. fullfillByNetwork merges a daily server reply in several steps: it
 * appends newly described tasks to that local file and copies the server's act, goal, times, grade
 * and type onto catalogue entries. It then creates today's TaskDataUI records and indexes them by
 * act in taskConvenient, where TaskTrigger looks them up. hasTaskTriggerOk is raised only after a
 * reply has been merged without throwing.
 */
using UnityEngine;
using System.IO;
using System.Text;
using System.Collections.Generic;
using JsonFx.Json;

public class TaskController
{

	private static TaskController taskController;
	public int totalScore;//成就任务总分 由行为积累
	public int topLimitScore;//历史最高成就任务分数
	public bool hasTaskTriggerOk=false;
    /// <summary>
    /// After loading, this holds the id of the last line added from either source, which is not
    /// necessarily the largest id.
    /// </summary>
    public int max_ID=0;
	/// <summary>
	/// Each task id is appended once, when it first enters todayTaskList.
	/// </summary>
	public Dictionary<int, List<SimpleTask>> taskConvenient = new Dictionary<int, List<SimpleTask>> ();//缓存服务端返回的数据 己与配置文件对应 key-act value-List<SimpleTask>
	public Dictionary<int,TaskDataUI> todayTaskList=new Dictionary<int, TaskDataUI>();//logic 通过请求发送结果 记录下来的今天任务结果 key-id value-TaskDataUI
	public Dictionary<int,TaskData> allTaskCollection=new Dictionary<int, TaskData>();//记录所有类型的任务 key-id value-TaskData



	

	/// <summary>
	/// Runs loadFromFile, so the bundled asset InstanceOnce.St_Self.text_Task must be available on
	/// the first getInstance call.
	/// </summary>
	private TaskController()
	{
		totalScore=0;
		topLimitScore=0;
		hasTaskTriggerOk=false;
		loadFromFile();//有本地json文件配置的读取本地文件 

	}



	public static TaskController getInstance()
	{
		if(taskController==null)
		{
			taskController=new TaskController();
		}
		return taskController;
	}
	
	/// <summary>
	/// Counts today's TaskDataUI entries that are not marked finished; it returns 0 when
	/// todayTaskList is empty.
	/// </summary>
	public int getUnCompleteMainTask()
	{
		int unCompleteCount=0;
        foreach(TaskDataUI tmpData in todayTaskList.Values)
		{
			if(!tmpData.isFinish)
			{
				unCompleteCount++;
			}
		}
		return unCompleteCount;
	}

	/// <summary>
	/// Loads from file.
	/// </summary>
	private void loadFromFile()
	{
		GeneralDebugger.ConsoleDebug("#### load task data! ####");
        // Each line is parsed on its own, so a malformed line, or a duplicate id on which
        // Dictionary.Add throws, is logged and skipped without stopping the remaining lines.
        using (StreamReader sr = new StreamReader(new System.IO.MemoryStream(InstanceOnce.St_Self.text_Task.bytes)))
		{
			string tmpValue;
			while ((tmpValue = sr.ReadLine()) != null)
			{
				try
				{
					TaskData tmpTask=fastJSON.JSON.Instance.ToObject<TaskData>(tmpValue);
					allTaskCollection.Add(tmpTask.id,tmpTask);
                    max_ID=tmpTask.id;
				}catch(System.Exception ex)
				{
					Debug.LogError(tmpValue);
				}
			}
		}


		//如果有加载本地网络数据 则需要重新加载一遍
		GeneralDebugger.ConsoleDebug("#### load task data from document! #####");
		 string _configFile =  ConfigController.getInstance().getConfigFile(ConfigController.FILE_TASK_DATA);
		try{

			// The local file may be absent, in which case only the bundled entries remain.
			if(System.IO.File.Exists(_configFile))
			{
			using (StreamReader sr = new StreamReader(_configFile))
			{
				string tmpValue=null;
				while ((tmpValue = sr.ReadLine()) != null)
				{
					try
					{
					 TaskData tmpTask = fastJSON.JSON.Instance.ToObject<TaskData>(tmpValue);
						// Entries already loaded from the bundled asset win, and a local line with
						// the same id is ignored.
						if(tmpTask!=null&&!allTaskCollection.ContainsKey(tmpTask.id))
						{
							allTaskCollection.Add(tmpTask.id,tmpTask);
                            max_ID = tmpTask.id;
						}
					}catch(System.Exception ex)
					{
						Debug.LogError(tmpValue);
					}
					
				}
			}
			}
		}catch(System.Exception ex)
		{
			// Failures while opening or reading the local file are logged and keep whatever had
			// been loaded up to that point.
			GeneralDebugger.ConsoleDebug("ex : "+ex.ToString());
		}
	}

    private void addNewTask(TaskPerDayResponse response)
    {
        // Builds catalogue entries from the nw list carrying only id, names and descriptions; act,
        // goal, times, grade and tasktype stay 0 until fullfillByNetwork fills them in.
        if(response!=null&&response.data!=null&&response.data.nw!=null)
        {
            List<TaskData> newNetworkData = new List<TaskData>();
            StringBuilder newJsonData = new StringBuilder();
            foreach (NewTaskData tmpData in response.data.nw)
            {
                if (tmpData != null)
                {
                    TaskData tmpTask = new TaskData();
                    tmpTask.id = tmpData.id;
                    tmpTask.des = tmpData.desc;
                    tmpTask.taskname = tmpData.na;
                    tmpTask.goal_des = tmpData.com;
                    if (!allTaskCollection.ContainsKey(tmpTask.id))
                    {
                        allTaskCollection.Add(tmpTask.id, tmpTask);
                    }
                    // Every non-null entry is written out, including ids already in
                    // allTaskCollection, whose stored entry is kept unchanged.
                    newNetworkData.Add(tmpTask);
                }

            }
            foreach (TaskData tmpData in newNetworkData)
            {
                newJsonData.Append(JsonWriter.Serialize(tmpData)).Append("\n");
            }
            string _configFile = ConfigController.getInstance().getConfigFile(ConfigController.FILE_TASK_DATA);
            // Written one JSON object per line, the same format loadFromFile reads back, so these
            // entries exist on the next start before any network reply arrives.
            FileUtility.AppendFile(_configFile, newJsonData.ToString());
        }
    }

	public void fullfillByNetwork(TaskPerDayResponse response)
	{
        // Runs first so that task ids introduced in this same reply are already in
        // allTaskCollection for the lookup below.
        addNewTask(response);
		 if(response!=null&&response.data!=null&&response.data.task!=null)
		 {
		 	foreach(TaskPerDayData tmpData in response.data.task)
		 	{
		 		if(tmpData!=null)
				{
					TaskData configTask=null;
					// The catalogue entry is updated in place, so any TaskDataUI already holding
					// it sees the new values through its configData reference.
					if(allTaskCollection.TryGetValue(tmpData.id,out configTask))
					{
						configTask.act=tmpData.act;
						configTask.goal=tmpData.target;
						configTask.times=tmpData.tms;
						configTask.grade=tmpData.ft;
						configTask.tasktype=tmpData.tpe;
					}else
					{
						// An unknown id throws, which stops processing of the remaining entries
						// and leaves hasTaskTriggerOk unchanged.
						throw new DragonException(" No such Task! ");
					}
					//填充class进展数据
					bool isNewTask=!todayTaskList.ContainsKey(tmpData.id);
					// Only the first reply for an id creates a record; later replies keep the
					// existing progress and finish state.
					if(isNewTask)
					{
						TaskDataUI tmpTaskData=new TaskDataUI();
						tmpTaskData.configData=configTask;
						tmpTaskData.progress=tmpData.ctms;
						// Example: times 3 with a server count ctms of 3 marks the task finished
						// and adds its grade to totalScore at once.
						if(configTask.times <= tmpData.ctms)
						{
							tmpTaskData.isFinish=true;
							totalScore+=configTask.grade;
						}
						todayTaskList.Add(tmpData.id,tmpTaskData);
					}
					

					//填充task容器
					List<SimpleTask> tmpTaskList=null;
					if(isNewTask&&taskConvenient.TryGetValue(tmpData.act,out tmpTaskList))
					{
						tmpTaskList.Add(new SimpleTask(tmpData.id,tmpData.act));
					}else if(isNewTask)
					{
						// On a miss, TryGetValue sets the out value to null, so this branch always
						// builds a new list for an act seen for the first time.
						if(tmpTaskList==null)
						{
							tmpTaskList=new List<SimpleTask>();
						}
						tmpTaskList.Add(new SimpleTask(tmpData.id,tmpData.act));
						taskConvenient.Add(tmpData.act,tmpTaskList);
					}
				}
		 	}


		 }
		hasTaskTriggerOk=true;
	}
}
