/// <summary>
/// RECRUIT_STATE: the recruit event's state; only the status is read here.
/// </summary>
public class RecruitStateResponse : Response
{
    public RecruitStateResponse()
    {
    }
}
