/// <summary>
/// Which teams PetDataController.CopyTeam copies between: the dungeon teams or the PVP team.
/// </summary>
public enum TEAM_TYPE
{
    TYPE_NORMAL,
    TYPE_PVP,
}
