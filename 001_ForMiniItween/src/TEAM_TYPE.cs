/// <summary>
/// Team numbers PetDataController.CopyTeam takes: TYPE_NORMAL is the first dungeon team (team type
/// 1, myTeams[0]) and TYPE_PVP the PVP team (team type 5, pvpTeam[0]); as the copy's friend mark
/// TYPE_PVP is neither BattleHelper.FRIEND nor STRANGER.
/// </summary>
public static class TEAM_TYPE
{
    public const int TYPE_NORMAL = 1;
    public const int TYPE_PVP = 5;
}
