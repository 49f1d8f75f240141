/// <summary>
/// RECRUIT_STATE: the recruit event's state (data).
/// </summary>
public class RecruitStateResponse : Response
{
    public RecruitStateInfo data;

    public RecruitStateResponse()
    {
    }
}
