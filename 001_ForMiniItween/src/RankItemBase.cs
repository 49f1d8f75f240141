using UnityEngine;

/// <summary>
/// A row of a ranking list (PVPRankItem, PVPInfoItem, TeamDetailInfo): shows the place, the
/// player's name, level and head. The player's own row gets a background of its own unless
/// changeColor is cleared.
/// </summary>
public class RankItemBase : TALVENOScrollViewCell
{
    public MDSQYText rankLabel;
    public MDSQYText nameLabel;
    public MDSQYText levelLabel;
    public TALVENOHeadView1 head;
    public SXSprite background;

    public bool changeColor = true;

    /// <summary>
    /// The row's index in its list, set by the list before InitItem.
    /// </summary>
    public int Index
    {
        get { return index; }
        set { index = value; }
    }

    /// <summary>
    /// Fills the row; rank below 1 takes the row's own place (UIRankBase passes 0), and a place
    /// below 1 shows none.
    /// </summary>
    public virtual void InitItem(RankItemBaseData _data, int rank)
    {
        if (rank < 1 && _data != null)
        {
            rank = _data.ranking;
        }
        if (rankLabel != null)
        {
            rankLabel.text = rank >= 1 ? rank.ToString() : string.Empty;
        }
        if (_data == null || _data.player == null)
        {
            return;
        }
        if (nameLabel != null)
        {
            nameLabel.text = _data.player.name;
        }
        if (levelLabel != null)
        {
            levelLabel.text = "LV." + _data.player.level;
        }
        if (head != null)
        {
            head.headICON = _data.player.icon;
            head.SexICON = _data.player.sex;
            head.vipICON = _data.player.vip;
        }
        if (background != null)
        {
            bool own = changeColor && onApplicationLaunched.playerController != null
                && _data.player.playerID == onApplicationLaunched.playerController.ur_id;
            background.setSpriteName(own ? "RankItemSelf.png" : "RankItem.png");
        }
    }
}
