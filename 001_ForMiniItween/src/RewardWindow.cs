/*
 * Fills a reward popup. Optional setters give the title, description, info and OK texts;
 * ShowReward builds one reward view per entry in one or two horizontal rows; and Close notifies
 * the listener before destroying the window. SetOKText must come before ShowReward, since the OK
 * label is written there.
 */
using UnityEngine;
using System.Collections.Generic;

public class RewardWindow : MonoBehaviour
{
    public const int RewardMaxOneLine = 5;

    // 标题
    public MDSQYText titleName;
    // 确定
    public MDSQYText sure;
    // 奖励描述
    public MDSQYText rewardDescribe;
    // 奖励信息
    public MDSQYText rewardInfo;
    // 显示奖励的容器 第一排 
    public MDPanelView viewPanel;
    // 显示扩展奖励容器 第二排
    public MDPanelView viewPanelEx;
    // 确定文本
    private string sureText;

    /// <summary>
    /// Called by Close before the window is destroyed.
    /// </summary>
    public onClickedClose OnClickedClose;

    public delegate void onClickedClose();
    /// <summary>
    /// 显示奖励
    /// </summary>
    /// <param name="list"></param>
    public void ShowReward(List<TALVENORewardType> list)
    {  
        // Both rows are reset before filling, so repeated calls do not stack views.
        viewPanel.InitPanelView();
        viewPanel.clearHorizontalCell();
        if (viewPanelEx != null)
        { 
            viewPanelEx.InitPanelView();
            viewPanelEx.clearHorizontalCell();
        }
       // 添加到list里
        for (int i = 0; i < list.Count; i ++)
        {
            TALVENOMsRewardView reward = TALVENOMsRewardView.CreateMsRewardView(list[i].loadType);
            // 设置位置
            reward.transform.parent = (i > 4 && viewPanelEx != null) ? viewPanelEx.transform : viewPanel.transform;
            reward.transform.localPosition = Vector3.zero;
            reward.FreshUIWithData(list[i]);
            ((i > 4 && viewPanelEx != null) ? viewPanelEx : viewPanel).addHorizontalCell(reward);
        }

        viewPanel.updateUIWithHorizontal();
        
        if (viewPanelEx != null)
        {
            viewPanelEx.updateUIWithHorizontal();
        }
        
        SetSuerText();
        // Each call resets the window to x and y 0 and z -25.
        transform.localPosition = new Vector3(0, 0, -25);
    }

    /// <summary>
    /// 设置标题名字
    /// </summary>
    /// <param name="title"></param>
    public void SetTitle(string title)
    {
        if (titleName != null)
        {
            // Null or empty text hides the label object; SetRewardDescribe and SetInfo follow the
            // same rule.
            NGUITools.SetActive(titleName.gameObject, !string.IsNullOrEmpty(title));
            titleName.text = title; 
        }
    }

    /// <summary>
    /// 设置奖励描述
    /// </summary>
    /// <param name="describe"></param>
    public void SetRewardDescribe(string describe)
    {
        if (rewardDescribe != null)
        {
            NGUITools.SetActive(rewardDescribe.gameObject, !string.IsNullOrEmpty(describe));
            rewardDescribe.text = describe;
        }
    }

    /// <summary>
    /// 设置信息
    /// </summary>
    /// <param name="info"></param>
    public void SetInfo(string info)
    {
        if (rewardInfo != null)
        {
            NGUITools.SetActive(rewardInfo.gameObject, !string.IsNullOrEmpty(info));
            rewardInfo.text = info;
        }
    }

    /// <summary>
    /// 确定按钮文本描述
    /// </summary>
    /// <param name="ok"></param>
    public void SetOKText(string ok)
    {
        // Empty input keeps the earlier text, which is read only when ShowReward runs.
        if (!string.IsNullOrEmpty(ok))
        {
            sureText = ok;
        }
    }

    private void SetSuerText()
    {
        if (sure != null)
        {
            // Falls back to string 14052 from the string table when no OK text was set.
            sure.text = (!string.IsNullOrEmpty(sureText)) ? sureText : StringsController.GetString(14052);
        }
    }

    /// <summary>
    /// 关闭
    /// </summary>
    private void Close()
    {
        if (this.OnClickedClose != null)
            this.OnClickedClose();

        Destroy(this.gameObject);
    }


    /// <summary>
    /// 创建 奖励窗口
    /// </summary>
    /// <returns></returns>
    public static RewardWindow CreateReawrdWindow(bool isEx = false)
    {
        // isEx selects the RewardWindowEx prefab instead of RewardWindow.
        GameObject pl = Instantiate(GalbelixLoadPrefab.GetPrefab("RewardWindow" + (isEx ? "Ex" : string.Empty))) as GameObject;
        RewardWindow sc = pl.GetComponent<RewardWindow>();
        return sc;
    }

}
