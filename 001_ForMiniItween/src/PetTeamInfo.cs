/// <summary>
/// One of the player's teams: its id, type (1..4 normal teams, 5 PVP), rank, and the ur_petid of
/// its leader (cap_id) and members (com1_id..com4_id), 0 for an empty slot.
/// </summary>
public class PetTeamInfo
{
    public int team_id;
    public int type;
    public int rank;
    public int cap_id;
    public int com1_id;
    public int com2_id;
    public int com3_id;
    public int com4_id;
}
