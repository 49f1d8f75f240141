/// <summary>
/// The player's Kakao account: id, nickname and picture, whether gifts from friends are refused,
/// how many friends were invited, and how many friend gifts wait to be taken.
/// </summary>
public class KakaoAccount
{
    public string user_id;
    public string nickname;
    public string profile_image_url;
    public bool gift_blocked;
    public int InviteCount;
    public int giftCount;

    public string getProfileImgUrl()
    {
        return profile_image_url ?? string.Empty;
    }
}
