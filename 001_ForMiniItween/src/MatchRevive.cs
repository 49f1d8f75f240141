// The player's team after a revive.

public class MatchRevive : BaseParameter
{
    public PetTeam FriendTeam;
    public MatchRevive() : base(OP_MATCH_REVIVE)
    {
    }
    public void appendMember(PetTeam team)
    {
    FriendTeam = team;
    }
}
