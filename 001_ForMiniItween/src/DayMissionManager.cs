/*
 * Builds and drives the daily-mission list panel. Each time it becomes visible, it destroys the
 * old rows and creates one DayMissionItem per configured mission, in ascending index order. A
 * row's claim goes through requestGetPrize, which stores the index in reIndex and registers
 * ShowPrize for the network response. After the reward window closes, ChangeState marks that
 * mission claimed locally, redraws its row and unregisters the handler.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DayMissionManager : MonoBehaviour
{
    public TALVENOScrollView list;

    private GameObject itemTemp;

    /// <summary>
    /// Keyed by mission index, so ChangeState can find the row to redraw.
    /// </summary>
    private Dictionary<int, DayMissionItem> items = new Dictionary<int, DayMissionItem>();

    /// <summary>
    /// 重置索引
    /// </summary>
    private int reIndex = -1;

    public string getTitleName()
    {
        return StringsController.GetString(16151);
    }

    /// <summary>
    /// 设置可见
    /// </summary>
    /// <param name="visible"></param>
    public void SetVisible(bool visible)
    {
        if(visible)
        {
            DestoryItems();

            // Clears any pending claim index from an earlier opening. Hiding the panel does
            // nothing here.
            reIndex = -1;

            InitItems();
        }
    }

    /// <summary>
    /// 初始化结点
    /// </summary>
    private void InitItems()
    {
        if (DayMissionDataManager.MissionData != null)
        {
            // Clears the scroll view before rows are added again.
            list.AllReset();
            foreach (var _state in DayMissionDataManager.MissionData.Values)
            {
                if (itemTemp == null)
                {
                    itemTemp = GalbelixLoadPrefab.GetPrefab("DayMissionItem");
                }
                if (itemTemp != null)
                {
                    GameObject node = Instantiate(itemTemp) as GameObject;
                    if (node != null)
                    {
                        DayMissionItem item = node.GetComponent<DayMissionItem>();
                        if (item != null)
                        {
                            item.InitItem(_state);
                            item.OnClickGetPrize = requestGetPrize;
                            node.transform.localPosition = list.GetPos(_state.index);
                            // Clone names become the prefab name plus 10 + index. For example,
                            // index 3 gives "DayMissionItem13".
                            node.name = node.name.Replace("(Clone)", (10 + _state.index).ToString());
                            list.AddScrollItem(node);
                            items.Add(_state.index, item);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 销毁节点
    /// </summary>
    private void DestoryItems()
    {
        if (items != null && items.Count > 0)
        {
            foreach (var item in items.Values)
            {
                Destroy(item.gameObject);
            }
            items.Clear();
        }
    }

    /// <summary>
    /// 领取
    /// </summary>
    /// <param name="index"></param>
    private void requestGetPrize(int index)
    {
        // reIndex links the later response to the row that made the request, so only one claim is
        // tracked at a time.
        reIndex = index;
        // Removing before registering keeps ShowPrize registered only once across repeated claims.
        TALVENONetController.netCtrlInstance.DeleteRespondEventMethod(ShowPrize);
        TALVENONetController.netCtrlInstance.RegisterRespondMethod(ShowPrize);
        TALVENONetController.netCtrlInstance.RequestDayMissionPrize(index);
    }

    /// <summary>
    /// 显示奖励
    /// </summary>
    /// <param name="obj"></param>
    private void ShowPrize(object obj)
    {
        DayMissionPrizeResponse r = obj as DayMissionPrizeResponse;
        if (r != null)
        {
            if(r.status == Response.ERROR)
            {
                UIPrompt.ShowErrorPrompt(r.errorCode, null);
            }
            else
            {
                string str = StringsController.GetString(16158);
                if(!string.IsNullOrEmpty(str))
                {
                    // The message shows a 1-based number. For example, index 0 fills "#" with "1".
                    str = str.Replace("#", (reIndex+1).ToString());
                }

                // TransData credits coins and gems as it builds the list, and the following
                // refresh shows the new totals. ChangeState runs as the window's close callback.
                UIPrompt.ShowRewardWindow(StringsController.GetString(16157), str, StringsController.GetString(16159), r.TransData(), ChangeState);

                SQYUIPlayer.playerInstanse.freshPlayerInfo();
            }
        }
    }

    /// <summary>
    /// 改变领取状态
    /// </summary>
    private void ChangeState()
    {
        // Only updates the state locally. The mission's data is set to AlreadyGet and its row
        // redrawn, without asking the server again.
        if(items.ContainsKey(reIndex) && DayMissionDataManager.MissionData.ContainsKey(reIndex))
        {
            DayMissionItemData _data = DayMissionDataManager.MissionData[reIndex];
            _data.state = (int)EDayMissionType.AlreadyGet;
            items[reIndex].InitItem(_data);
        }
        TALVENONetController.netCtrlInstance.DeleteRespondEventMethod(ShowPrize);
    }

    /// <summary>
    /// 创建每日必做
    /// </summary>
    /// <returns></returns>
    public static DayMissionManager CreateDayMission()
    {
        // Returns the component from a fresh instance, or null if instantiation gave no
        // GameObject.
        GameObject obj = Instantiate(GalbelixLoadPrefab.GetPrefab("DayMissionManager")) as GameObject;

        if (obj != null)
        {
            DayMissionManager stu = obj.GetComponent<DayMissionManager>();

            return stu;
        }
        return null;
    }
}
