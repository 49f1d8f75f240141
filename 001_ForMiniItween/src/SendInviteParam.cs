/// <summary>
/// SEND_KAKAO_INVITE: invites a Kakao friend, from the player's own Kakao id.
/// </summary>
public class SendInviteParam
{
    public int ur_id;
    public string myKakaoId;
    public string kakaoId;

    public SendInviteParam()
    {
    }

    public SendInviteParam(int ur_id, string myKakaoId, string kakaoId)
    {
        this.ur_id = ur_id;
        this.myKakaoId = myKakaoId;
        this.kakaoId = kakaoId;
    }
}
