using UnityEngine;

/// <summary>
/// The player ranking screen (RankDataManager.rankList): the player's own place on top, the other
/// players below, a prompt row last; a tap on a row shows that player's team.
/// </summary>
public class RankManager : UIRankBase
{
    public MDSQYText ownRank;
    public MDSQYText ownName;

    private bool showTeam;

    public static RankManager CreateRankManager()
    {
        return GalbelixLoadPrefab.GetPrefabClass<RankManager>();
    }

    public string getTitleName()
    {
        return StringsController.GetString(16635);
    }

    protected override void InitWidgets()
    {
        _type = ERankType.Player;
        hasPrompt = true;
        if (null == itemTemp)
        {
            itemTemp = GalbelixLoadPrefab.GetPrefab("RankItem");
        }
        OnClickItem = ShowTeam;
    }

    public override void SetVisible(bool visible)
    {
        // element 0 is the player's own row, shown above the list; the prompt takes the last row
        len = Mathf.Max(RankDataManager.rankList.Count - 1, 0) + (hasPrompt ? 1 : 0);
        base.SetVisible(visible);
    }

    protected override void InitData()
    {
        if (RankDataManager.rankList.Count == 0)
        {
            return;
        }
        RankItemBaseData own = RankDataManager.rankList[0];
        if (ownRank != null)
        {
            ownRank.text = own.ranking >= 1 ? own.ranking.ToString() : StringsController.GetString(16638);
        }
        if (ownName != null && own.player != null)
        {
            ownName.text = own.player.name;
        }
    }

    protected override RankItemBaseData GetItemData(int index)
    {
        return RankDataManager.rankList[index + 1];
    }

    private void ShowTeam(int index)
    {
        if (index + 1 >= RankDataManager.rankList.Count)
        {
            return;
        }
        FriendList team = RankDataManager.rankList[index + 1].petTeam;
        if (team != null)
        {
            if (FriendTeamView._fdteam != null)
            {
                FriendTeamView._fdteam.destory();
            }
            FriendTeamView.getInstance(team);
            showTeam = true;
        }
    }

    /// <summary>
    /// Back closes the team shown first; true once the screen itself may close.
    /// </summary>
    public bool onBack()
    {
        if (showTeam && FriendTeamView._fdteam != null)
        {
            FriendTeamView._fdteam.destory();
            showTeam = false;
            return false;
        }
        showTeam = false;
        return true;
    }
}
