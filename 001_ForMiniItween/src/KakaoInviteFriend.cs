/// <summary>
/// The result of a Kakao invite: the Kakao id of the friend invited.
/// </summary>
public class KakaoInviteFriend : KakaoObj
{
    public string receiverKakaoId;
}
