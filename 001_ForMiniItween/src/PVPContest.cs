/*
 * Plugs PVP contest data into the shared UIRankBase list. It sets the list type, row prefab and
 * row count, then fills the header labels and each row from PVPDataManager.Instance.contestInfo.
 */
using UnityEngine;

/// <summary>
/// The friends the player can challenge (PVPDataManager.contestInfo.friend), with the challenges
/// left and the friend points won today.
/// </summary>
public class PVPContest : UIRankBase
{
    public MDSQYText count;
    public MDSQYText point;

    protected override void InitWidgets()
    {
        hasPrompt = false;
        _type = ERankType.PVP;
        // The row prefab is loaded only when none is set yet.
        if (null == itemTemp)
        {
            itemTemp = GalbelixLoadPrefab.GetPrefab("PVPContestItem");
        }
    }

    public override void SetVisible(bool visible)
    {
        PVPContestInfo info = PVPDataManager.Instance.contestInfo;
        // len is set before base.SetVisible so the base list sees the current friend count. A
        // missing info or friend list gives zero rows.
        len = info != null && info.friend != null ? info.friend.Count : 0;
        base.SetVisible(visible);
    }

    protected override void InitData()
    {
        PVPContestInfo info = PVPDataManager.Instance.contestInfo;
        if (info == null)
        {
            return;
        }
        if (count != null)
        {
            count.text = info.usedCount.ToString();
        }
        if (point != null)
        {
            point.text = info.winPoint.ToString();
        }
    }

    protected override RankItemBaseData GetItemData(int index)
    {
        // There is no null check here; the count taken in SetVisible is what limits which indexes
        // are asked for.
        return PVPDataManager.Instance.contestInfo.friend[index];
    }
}
