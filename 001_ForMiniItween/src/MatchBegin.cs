// Start of a match: the player's team.

public class MatchBegin : BaseParameter
{
    public PetTeam FriendTeam;
    public MatchBegin() : base(OP_MATCH_BEGIN)
    {
    }
    public void appendMember(PetTeam team)
    {
    FriendTeam = team;
    }
}
