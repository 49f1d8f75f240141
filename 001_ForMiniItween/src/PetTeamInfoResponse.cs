/// <summary>
/// GET_PET_TEAM_INFO: the player's teams.
/// </summary>
public class PetTeamInfoResponse : Response
{
    public PetTeamInfo[] data;

    public PetTeamInfoResponse()
    {
    }
}
