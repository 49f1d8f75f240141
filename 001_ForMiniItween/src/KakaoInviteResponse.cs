/// <summary>
/// SEND_KAKAO_INVITE: whether the invitation went out; the friend list shows the error text if not.
/// </summary>
public class KakaoInviteResponse : Response
{
    public KakaoInviteResponse()
    {
    }
}
