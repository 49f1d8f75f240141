/// <summary>
/// The answer to an invitation: state 1 when it was accepted, with the prizes that brings.
/// </summary>
public class RecruitInviteDealData
{
    public int state;
    public RewardData[] reward;
}
