/// <summary>
/// INVITE_GIFT_KAKO: the gift for having invited Kakao friends.
/// </summary>
public class InviteKakaoGiftResponse : Response
{
    public InviteKakaoGiftData data;

    public InviteKakaoGiftResponse()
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
