/*
 * Shows the level reward list in a TALVENOScrollView backed by
 * NewLevelRewardManager.getInstance().levelRewardList. A row's claim button leads to
 * OnBtnInviteFriendWithIndex, which shows a busy indicator, subscribes to the manager's isReceived
 * event and requests the reward for that row's level. When the result arrives, onReceiveRewardEnd
 * unsubscribes and queues the UI refresh, which Update runs one task per frame under a lock.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// If you want to use the current class,please follow the next steps:
/// step1 : Use the NewLevelRewardUIManager will be painted.
/// step2 : Every time the NewLevelRewardUIManager appear, attention to  you have to refresh ui,For example, create static function to fresh ui.
/// </summary>
public class NewLevelRewardUIManager : MonoBehaviour,TALVENOScrollDelegate
{
    /// <summary>
    /// Create the reward list from its prefab
    /// </summary>
    /// <returns></returns>
    public static NewLevelRewardUIManager createNewRewardUI()
    {
        GameObject go;
         go = Instantiate(PrefabLoader.getCommonPrefab("Pack/robin/NewLevelList",LoadType.GAMEOBJECT)) as GameObject;
        if (go != null)
        {
            return go.GetComponent<NewLevelRewardUIManager>();
        }

        return null;
    }

    /// <summary>
    /// Init the Active View
    /// </summary>
    void Start ()
    {
        txt_Title.text = StringsController.GetString(192);
        mTableView.csDelegate = this;
        show();
	}

    void Update()
    {
        lock (_queueLock)
        {
            if (TaskQueue.Count > 0)
            {
                TaskQueue.Dequeue().Invoke();
            }
        }
    }

    void SheduleTask(Task newTask)
    {
        lock (_queueLock)
        {
            TaskQueue.Enqueue(newTask);
        }
    }

    public void show()
    {
        mTableView.AllReset();
        mTableView.reloadData();
        mTableView.UpdateHeight(true);
    }

    public TALVENOScrollViewCell TALVENOScrollCellWithIndex(TALVENOScrollView scrView, int index)
    {
        // All rows share identifier 1, so any cached row can be reused. The click handler is
        // attached only to newly created rows, which keeps a reused row from raising it twice.
        // Every returned row is refilled from the list entry at index.
        TALVENOScrollViewCell result = scrView.getCacheCellsWithIdentifier(1);

        NewlevelRewardItem csItem = result as NewlevelRewardItem;
        if (csItem == null)
        {
            csItem = NewlevelRewardItem.createItem();
            csItem.identifier = 1;
            csItem.myGetGiftWithIndex += OnBtnInviteFriendWithIndex;
        }
        csItem.FreshUIWithData(NewLevelRewardManager.getInstance().levelRewardList[index], index);

        return csItem;
    }

    public int NumberOfScrollCells()
    {
        return NewLevelRewardManager.getInstance().levelRewardList.Count;
    }

    public void selectScrollViewCellAndIndex(TALVENOScrollViewCell aCell, int index)
    {
        
    }

    public void holdScrollViewCellAndIndex(TALVENOScrollViewCell aCell, int index)
    {

    }

    public void updataShowScrollViewCell(TALVENOScrollViewCell aCell, int index)
    {

    }

    private void OnBtnInviteFriendWithIndex(int index)
    {
        // An out-of-range index or a null entry does nothing, and no request is sent.
        if (index < NewLevelRewardManager.getInstance().levelRewardList.Count)
        {
            NewLevelRewardData data = NewLevelRewardManager.getInstance().levelRewardList[index];
            if (data != null)
            {
                Conntecting.ShowView((int)(DialogLabel.InviteFriendEvent.NETWORKING));
                NewLevelRewardManager.getInstance().isReceived += onReceiveRewardEnd;
                NewLevelRewardManager.getInstance().ReceiveNewLevelReward(data.lv);
            }
        }
    }

    void onReceiveRewardEnd(ReceiveNewLevelRewardResponse response)
    {
        // Unsubscribing first makes this handler run once per request. The refresh is queued so
        // that Update performs the indicator hide, player refresh and list redraw.
        NewLevelRewardManager.getInstance().isReceived -= onReceiveRewardEnd;
        Task name = new Task(()=>{
            Conntecting.HiddenView();
            SQYUIPlayer.playerInstanse.freshPlayerInfo();
            show();
        });
        SheduleTask(name);
    }

    #region Variable
    [SerializeField]
    private MDSQYText txt_Title;
    [SerializeField]
    private TALVENOScrollView mTableView;
    //Queue of Tasks to be executed by the main thread
    private Queue<Task> TaskQueue = new Queue<Task>();
    private object _queueLock = new object();
    #endregion
}
