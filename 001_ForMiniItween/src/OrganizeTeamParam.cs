/// <summary>
/// ORGANIZE_INTO_TEAM: one team's members (leader and four more, ur_petids, 0 for an empty slot),
/// its combat value gs, and team_type, the team's 1-based number, which the sender sets afterwards.
/// </summary>
public class OrganizeTeamParam
{
    public int ur_id;
    public int team_id;
    public int cap_id;
    public int com1_id;
    public int com2_id;
    public int com3_id;
    public int com4_id;
    public int gs;
    public int team_type;

    public OrganizeTeamParam()
    {
    }

    public OrganizeTeamParam(int ur_id, int team_id, int cap_id, int com1_id, int com2_id, int com3_id, int com4_id, int gs)
    {
        this.ur_id = ur_id;
        this.team_id = team_id;
        this.cap_id = cap_id;
        this.com1_id = com1_id;
        this.com2_id = com2_id;
        this.com3_id = com3_id;
        this.com4_id = com4_id;
        this.gs = gs;
    }
}
