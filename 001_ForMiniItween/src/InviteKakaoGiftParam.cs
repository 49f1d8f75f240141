/// <summary>
/// INVITE_GIFT_KAKO: claims the gift for having invited lv Kakao friends.
/// </summary>
public class InviteKakaoGiftParam
{
    public int ur_id;
    public int lv;

    public InviteKakaoGiftParam()
    {
    }
}
