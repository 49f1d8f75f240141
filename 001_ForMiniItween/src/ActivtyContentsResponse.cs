/// <summary>
/// EXCESS_LIST / ACTIVITY_CONTENTS: the activities (EExcessType values) running now.
/// </summary>
public class ActivtyContentsResponse : Response
{
    public int[] data;

    public ActivtyContentsResponse()
    {
    }
}
