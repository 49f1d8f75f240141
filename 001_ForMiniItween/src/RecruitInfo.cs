/*
 * Fills a fixed set of grid cells from RecruitDataManager.recruitInvited each time the view is
 * shown. Cells are matched by the players' pos field rather than by list order. A tap reports a
 * cell's position, which is looked up again in the current data before the reward detail opens.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The grid of the juniors the player recruited (RecruitDataManager.recruitInvited), one
/// RecruitPlayerGridInfo per place; a tap on a junior opens the gift rewards with that junior.
/// </summary>
public class RecruitInfo : UIRecruitBase
{
    public List<RecruitPlayerGridInfo> grids = new List<RecruitPlayerGridInfo>();
    public MDSQYText title;

    public override void SetVisible(bool visible, Transform trans)
    {
        if (visible)
        {
            if (title != null)
            {
                title.text = StringsController.GetString((int)ERecruitStringID.MainTitle);
            }
            List<RecruitPlayerGridData> players = RecruitDataManager.Instance.recruitInvited;
            for (int i = 0; i < grids.Count; ++i)
            {
                if (grids[i] == null)
                {
                    continue;
                }
                // The handler is set on every show, so a cell added to grids later still gets it
                // once the view is shown again.
                grids[i].OnItemClicked = OnClickedPlayer;
                // Cell i gets the player whose pos is i, or null when none matches, so gaps in pos
                // leave empty cells.
                grids[i].SetPlayerInfo(Find(players, i));
            }
        }
        // Runs after the cells are filled on show, and on hide it is the only work done.
        base.SetVisible(visible, trans);
    }

    /// <summary>
    /// Turns the taps on the grid on or off.
    /// </summary>
    public void SetCollider(bool enable)
    {
        foreach (RecruitPlayerGridInfo grid in grids)
        {
            if (grid != null && grid.collider != null)
            {
                grid.collider.enabled = enable;
            }
        }
    }

    /// <summary>
    /// Returns the first player with a matching pos, so with duplicate positions the later entries
    /// are never shown. A null list or no match gives null.
    /// </summary>
    private static RecruitPlayerGridData Find(List<RecruitPlayerGridData> players, int pos)
    {
        if (players != null)
        {
            foreach (RecruitPlayerGridData data in players)
            {
                if (data != null && data.pos == pos)
                {
                    return data;
                }
            }
        }
        return null;
    }

    private void OnClickedPlayer(int pos)
    {
        // Reads the data current at tap time, which can differ from what was drawn if
        // recruitInvited was replaced since the last show.
        RecruitPlayerGridData data = Find(RecruitDataManager.Instance.recruitInvited, pos);
        // A cell with no player, or with a playerID of 0 or less, opens nothing.
        if (data == null || data.playerID <= 0)
        {
            return;
        }
        RecruitRewardDetail detail = RecruitSystem.Instance.CreateRewardDetail();
        if (detail != null)
        {
            detail.ShowReward(false, data.playerID);
        }
    }
}
