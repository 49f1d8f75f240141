/// <summary>
/// GIVE_GIFT_KAKAO: the player sends today's gift to a Kakao friend who plays (the friend's ur_id
/// and Kakao id).
/// </summary>
public class SendKakaoGiftParam
{
    public int ur_id;
    public int who;
    public string kakaoId;

    public SendKakaoGiftParam()
    {
    }

    public SendKakaoGiftParam(int ur_id, int who, string kakaoId)
    {
        this.ur_id = ur_id;
        this.who = who;
        this.kakaoId = kakaoId;
    }
}
