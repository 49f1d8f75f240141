/// <summary>
/// GETMAINTASK: the player's main tasks.
/// </summary>
public class MainTaskResp : Response
{
    public MainTaskInfo data;

    public MainTaskResp()
    {
    }
}
