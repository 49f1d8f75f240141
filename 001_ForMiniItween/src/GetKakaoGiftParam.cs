/// <summary>
/// GET_KAKAO_GIFT: takes the gift a Kakao friend sent, or all of them.
/// </summary>
public class GetKakaoGiftParam
{
    public int ur_id;
    public int who;
    public bool isAll;

    public GetKakaoGiftParam()
    {
    }

    public GetKakaoGiftParam(int ur_id, int who, bool isAll)
    {
        this.ur_id = ur_id;
        this.who = who;
        this.isAll = isAll;
    }
}
