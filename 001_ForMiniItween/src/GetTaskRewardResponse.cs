/// <summary>
/// GETTASKREWARD / GETMAINTASKREWARD: the daily or main task reward taken.
/// </summary>
public class GetTaskRewardResponse : Response
{
    public TaskRewardRespData data;

    public GetTaskRewardResponse()
    {
    }

    public override void handleResponse()
    {
        if (data != null)
        {
            SuperEVOResponse.TransNetPets(data.p);
        }
    }
}
