/// <summary>
/// RECRUIT_GIFT_LIST: the recruit gifts; only the status is read here.
/// </summary>
public class RecruitGiftListResponse : Response
{
    public RecruitGiftListResponse()
    {
    }
}
