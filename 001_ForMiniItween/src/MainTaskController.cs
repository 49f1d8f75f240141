/*
 * Keeps the main-quest catalogue and today's quest progress for the UI. At construction the single
 * instance merges quest names and sub-quest definitions from built-in strings, a bundled asset and
 * a local config file. fullfillByNetwork then takes a server response and appends newly sent
 * quests to that file and to the catalogue. It also replaces the reward table, rebuilds
 * todayMainTaskList from catalogue entries overwritten with server progress, starts countdown
 * timers and requests rewards for finished quests. getMainTaskReward marks the quest named in a
 * reward request as claimed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Rewards for one main quest, stored in MainTaskGiftList under the quest id.
/// </summary>
public class MainTaskGift
{
    public int mainTask_id;
    public List<Main_Gift_Data> reward = new List<Main_Gift_Data>();    
}


/// <summary>
/// Sub-quest definition plus server state. belongsTo is the parent main quest id, and progress is
/// the completed count compared against times.
/// </summary>
public class MainSubTaskData : TaskData
{
    public int belongsTo;
    public int progress;
}

/// <summary>
/// Per-quest UI row. totalProgress sums the grade of each completed sub-quest, and a total of 100
/// marks the quest finished.
/// </summary>
public class MainTaskUI
{
    public const int MAIN_TASK_FINISHED = 100;

    public bool hasGottenBefore = false; //该主线任务是否已经被点击了领取
    public int MainTaskId;
    public string MainTaskName;
    public int totalProgress;
    public List<MainSubTaskData> ListConfig = new List<MainSubTaskData>();
}

public class MainTaskController
{
    /// <summary>
    /// Id of the most recently added main quest, which is not necessarily the largest id.
    /// </summary>
    public int max_ID;
    private static MainTaskController mainTaskCtrl;
    public Dictionary<int, MainTaskGift> MainTaskGiftList = new Dictionary<int, MainTaskGift>();
    /// <summary>
    /// Rebuilt from scratch on every fullfillByNetwork call.
    /// </summary>
    public Dictionary<int, MainTaskUI> todayMainTaskList = new Dictionary<int, MainTaskUI>();
    /// <summary>
    /// Main quest id mapped to display name.
    /// </summary>
    public Dictionary<int, string> allMainTaskCollection = new Dictionary<int, string>();
    /// <summary>
    /// Sub-quest id mapped to definition. These objects are shared with todayMainTaskList rows and
    /// updated in place from server data.
    /// </summary>
    public Dictionary<int, MainSubTaskData> allSubTaskCollection = new Dictionary<int, MainSubTaskData>();
    
    /// <summary>
    /// Set at the end of every fullfillByNetwork call, including calls with a null or error
    /// response.
    /// </summary>
    public bool hasTaskTriggerOk = false;
    /// <summary>
    /// Main quests load before sub-quests. The two loaders fill separate dictionaries but read the
    /// same config file.
    /// </summary>
    private MainTaskController() {
        this.max_ID = 0;
        loadMainTaskFromFile();
        loadMainSubTaskFromFile();
    }

    public static MainTaskController getInstance()
    {
        if (mainTaskCtrl == null)
        {
            mainTaskCtrl = new MainTaskController();
        }
        return mainTaskCtrl;
    }

    /// <summary>
    /// Counts sub-quests whose progress is below times, but only inside quests with totalProgress
    /// under 100. Example: a quest at 60 with sub-quests at 3/3, 1/5 and 0/2 adds 2.
    /// </summary>
    public int getUnCompleteMainTask() {
        int uncompleteNum = 0;

        foreach (MainTaskUI data in todayMainTaskList.Values) {
            if (data != null && data.totalProgress < 100 && data.ListConfig != null && data.ListConfig.Count > 0) {
                foreach (MainSubTaskData subData in data.ListConfig) {
                    if (subData != null && subData.progress < subData.times) {
                        uncompleteNum++;
                    }
                }
            }
        }

        return uncompleteNum;
    }

    /// <summary>
    /// Built-in quests 1 to 3 are added first, so entries with those ids in the config file are
    /// ignored.
    /// </summary>
    private void loadMainTaskFromFile() {
        GeneralDebugger.ConsoleDebug("#### load main task data! ####");
        allMainTaskCollection.Add(1, StringsController.GetString(131));
        allMainTaskCollection.Add(2, StringsController.GetString(132));
        allMainTaskCollection.Add(3, StringsController.GetString(133));
        this.max_ID = 3;
        GeneralDebugger.ConsoleDebug("#### load main task data from documents! ####");
        // Config file 1 holds one serialized New_Main_Task per line, as appended by addNewTask.
        string file = ConfigController.getInstance().getConfigFile(1);
        try {
            if (File.Exists(file)) {
                using (StreamReader reader = new StreamReader(file)) {
                    String line = null;
                    while ((line = reader.ReadLine()) != null) {
                        try {
                            New_Main_Task ms = fastJSON.JSON.Instance.ToObject<New_Main_Task>(line);

                            // Lines without a name, or with an id already present, are skipped;
                            // only additions move max_ID.
                            if (ms != null && !string.IsNullOrEmpty(ms.n) && !allMainTaskCollection.ContainsKey(ms.id)) {
                                this.max_ID = ms.id;
                                allMainTaskCollection.Add(ms.id, ms.n);
                            }
                        } catch (Exception) {
                            Debug.LogError(line);
                        }
                    }
                }
            }
        } catch (Exception ex) {
            GeneralDebugger.ConsoleDebug("ex : " + ex.ToString());
        }
    }

    private void loadMainSubTaskFromFile() {
        GeneralDebugger.ConsoleDebug("#### load main-sub task data! ####");
        // Bundled definitions load first, so they take precedence over sub-quests saved in the
        // config file.
        using (StreamReader count_mining_fileIterator = new StreamReader(new MemoryStream(InstanceOnce.St_Self.text_MainTask.bytes))) {
            string count_mining_txtLine;
            while ((count_mining_txtLine = count_mining_fileIterator.ReadLine()) != null) {

                try {
                    MainSubTaskData config_Subtask = fastJSON.JSON.Instance.ToObject<MainSubTaskData>(count_mining_txtLine);
                    // Dictionary.Add throws on a repeated id; the catch logs the line and the
                    // first definition is kept.
                    allSubTaskCollection.Add(config_Subtask.id, config_Subtask);
                } catch (Exception) {
                    Debug.LogError(count_mining_txtLine);
                }              
            }
        }
        GeneralDebugger.ConsoleDebug("#### load main-sub task data from document! #####");
        {
            string file = ConfigController.getInstance().getConfigFile(1);
            try {
                if (File.Exists(file)) {
                    using (StreamReader reader = new StreamReader(file)) {
                        String line = null;
                        while ((line = reader.ReadLine()) != null) {

                            try {
                                // Reads the same lines as loadMainTaskFromFile but through JsonFx.
                                // Each quest's sub array is expanded into MainSubTaskData entries
                                // with belongsTo set to the parent id.
                                New_Main_Task tempMain = JsonFx.Json.JsonReader.Deserialize<New_Main_Task>(line);
                                if (tempMain != null && tempMain.sub != null && tempMain.sub.Length > 0) {
                                    foreach (New_Main_Sub_Task subt in tempMain.sub) {
                                        if (subt != null) {
                                            MainSubTaskData subMain = new MainSubTaskData();
                                            subMain.id = subt.id;
                                            subMain.act = subt.act;
                                            subMain.belongsTo = tempMain.id;
                                            subMain.des = subt.dec;
                                            subMain.goal_des = subt.title;
                                            subMain.taskname = subt.n;
                                            // An id that is already known keeps its earlier
                                            // definition.
                                            if (!allSubTaskCollection.ContainsKey(subt.id)) {
                                                allSubTaskCollection.Add(subt.id, subMain);
                                            }
                                        }
                                    }
                                }
                            } catch (Exception) {
                                Debug.LogError(line);
                            }
                        }
                    }
                }
            } catch (Exception ex) {
                GeneralDebugger.ConsoleDebug("ex : " + ex.ToString());
            }
        }
    }

    /// <summary>
    /// Registers each received quest and sub-quest not yet known, then appends every non-null
    /// received quest to the config file so a later launch can rebuild them. Repeated lines in the
    /// file do no harm because both loaders skip known ids.
    /// </summary>
    private void addNewTask(MainTaskResp response) {
        if (response != null && response.data != null && response.data.nw != null) {
            List<New_Main_Task> newTasks = new List<New_Main_Task>();
            StringBuilder sb = new StringBuilder();
            foreach (New_Main_Task ms in response.data.nw)
            {
                if (ms != null)
                {
                    newTasks.Add(ms);

                    if (!allMainTaskCollection.ContainsKey(ms.id))
                    {
                        this.max_ID = ms.id;
                        allMainTaskCollection.Add(ms.id, ms.n);
                    }

                    if (ms.sub != null && ms.sub.Length > 0)
                    {
                        foreach (New_Main_Sub_Task subt in ms.sub)
                        {
                            if (subt != null)
                            {

                                MainSubTaskData subMain = new MainSubTaskData();
                                subMain.id = subt.id;
                                subMain.act = subt.act;
                                subMain.belongsTo = ms.id;
                                subMain.des = subt.dec;
                                subMain.goal_des = subt.title;
                                subMain.taskname = subt.n;
                                if (!allSubTaskCollection.ContainsKey(subt.id))
                                {
                                    allSubTaskCollection.Add(subt.id, subMain);
                                }
                            }
                        }
                    }
                }
            }

            foreach (New_Main_Task item in newTasks) {
                sb.Append(JsonFx.Json.JsonWriter.Serialize(item)).Append("\n");
            }
            //将服务器下发的主线任务存入documents文件中
            string file = ConfigController.getInstance().getConfigFile(1);
            FileUtility.AppendFile(file, sb.ToString());

        }
    }

    /// <summary>
    /// Replaces the whole reward table only when the response carries gift data; otherwise the
    /// previous table stays. For duplicate keys the first gift wins.
    /// </summary>
    private void addTaskGift(MainTaskResp response) {
        if (response != null && response.data != null && response.data.gift != null) {
            MainTaskGiftList.Clear();
            foreach (Main_Gift g in response.data.gift) {
                MainTaskGift gift = new MainTaskGift();
                gift.mainTask_id = g.k;
                foreach (Main_Gift_Data m in g.d) {
                    gift.reward.Add(m);
                }
                if (!MainTaskGiftList.ContainsKey(g.k)) {
                    MainTaskGiftList.Add(g.k, gift);
                }
            }
        }
    }

    /// <summary>
    /// The UI list is cleared before anything else, so a null or error response leaves it empty.
    /// New quests are registered before rows are built, so names and sub-quests sent in the same
    /// response resolve.
    /// </summary>
    public void fullfillByNetwork(MainTaskResp response) {

        this.todayMainTaskList.Clear(); //清空旧的ui数据，再添加新的
        
        addNewTask(response);

        addTaskGift(response);

        if (response != null && response.status != Response.ERROR && response.data.task != null && response.data.task.Length > 0) {
            List<MainTaskTimeTick> listMainTasks = new List<MainTaskTimeTick>();

            foreach (Main_Task mainTask in response.data.task) {
                if (mainTask != null) {

                    MainTaskUI ui = new MainTaskUI();

                    ui.hasGottenBefore = false;

                    ui.MainTaskId = mainTask.id;
                    // An unknown id leaves MainTaskName null.
                    allMainTaskCollection.TryGetValue(mainTask.id, out ui.MainTaskName);
                    if (mainTask.sd != null && mainTask.sd.Length > 0) {
                        MainSubTaskData subTaskConfig = null;
                        // Sub-quests missing from allSubTaskCollection are left out of the row.
                        foreach (Main_Sub_Task sub in mainTask.sd) {
                            subTaskConfig = null;
                            // The catalogue object itself is overwritten with server values and
                            // added to the row. Later reads through allSubTaskCollection therefore
                            // see the same progress.
                            if (allSubTaskCollection.TryGetValue(sub.id, out subTaskConfig)){
                                subTaskConfig.act = sub.act; //根据传下来的 act 跳转
                                subTaskConfig.tasktype = sub.type;
                                subTaskConfig.goal = sub.target;
                                subTaskConfig.times = sub.tms;
                                subTaskConfig.progress = sub.ctms;
                                subTaskConfig.grade = sub.grade;

                                ui.ListConfig.Add(subTaskConfig);
                                // Each finished sub-quest adds its grade: grades 30, 30 and 40
                                // with the first two finished give 60.
                                if (subTaskConfig.times == subTaskConfig.progress) {
                                    ui.totalProgress += subTaskConfig.grade;
                                }
                            }
                        }
                    }

                    this.todayMainTaskList.Add(mainTask.id, ui);

                    // Time left is the deadline ed minus the current server Unix time.
                    listMainTasks.Add(new MainTaskTimeTick(mainTask.id, mainTask.ed - AdjustLocalTime.getServerUnixTimeNow()));
                }
            }

            if (listMainTasks.Count > 0) {
                onApplicationLaunched.timerController.setMainTaskLeftTiming(listMainTasks);
            }

            // Rows are new objects with hasGottenBefore false. Each call therefore requests the
            // reward again for every quest at exactly 100.
            if (this.todayMainTaskList != null) {
                foreach (MainTaskUI temp in todayMainTaskList.Values) {
                    if (temp != null && temp.totalProgress == 100 && temp.hasGottenBefore == false) {
                        onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(RequestFactory.instanceHttpRequest(RequestType.GETMAINTASKREWARD, new MainTaskRewardParam(onApplicationLaunched.playerController.ur_id, temp.MainTaskId)));
                    }
                }
            }
        }
        this.hasTaskTriggerOk = true;
    }

    /// <summary>
    /// The task id is recovered by serializing the request parameters to JSON and reading them back
    /// as MainTaskRewardParam.
    /// </summary>
    public void getMainTaskReward(Request request) {
        if (request != null) {
            string jsonParam = request.paramToJson();
            MainTaskRewardParam param = JsonFx.Json.JsonReader.Deserialize<MainTaskRewardParam>(jsonParam);
            if (param != null) {
                int taskId = param.taskId;

                MainTaskUI ui = null;
                if (todayMainTaskList.TryGetValue(taskId, out ui)) {
                    // The flag lives only on the current row, and the next fullfillByNetwork
                    // replaces the row and resets it.
                    ui.hasGottenBefore = true;
                }
            }
        }
    }
}
