/// <summary>
/// AWARD_RESULT: the outcome of a wish; only the status is read here.
/// </summary>
public class AwardResultResponse : Response
{
    public int[] data;

    public AwardResultResponse()
    {
    }
}
