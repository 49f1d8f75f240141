/// <summary>
/// Answers to a recruit invite, in button order.
/// </summary>
public enum ERecruitDealType
{
    Agree,
    Reject,
}
