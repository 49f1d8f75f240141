/// <summary>
/// One row of a ranking list: its place (ranking, below 1 for no place), the player, and the
/// player's team as a FriendList (shown by TeamDetailInfo and FriendTeamView).
/// </summary>
public class RankItemBaseData
{
    public int ranking;
    public RankPlayerInfo player;
    public FriendList petTeam;

    /// <summary>
    /// Fills the player from a friend entry and keeps the entry as the team.
    /// </summary>
    public void SetData(FriendList info)
    {
        petTeam = info;
        if (info == null)
        {
            return;
        }
        player = new RankPlayerInfo();
        player.playerID = info.ur_id;
        player.name = info.ur_name;
        player.icon = info.ur_icon;
        player.sex = info.ur_sex;
        player.level = info.ur_level;
        player.vip = info.ur_vip;
        player.id3 = info.ur_id3;
    }
}
