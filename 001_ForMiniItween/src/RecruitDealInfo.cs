/// <summary>
/// The answer to an invitation: accepted or not, and the pets the acceptance gave.
/// </summary>
public class RecruitDealInfo
{
    public bool state;
    public Gambling[] petList;
}
