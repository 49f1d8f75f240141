/// <summary>
/// RECRUIT_GIFT_LIST: the recruit gifts (data: [reward level, state] pairs).
/// </summary>
public class RecruitGiftListResponse : Response
{
    public int[][] data;

    public RecruitGiftListResponse()
    {
    }
}
