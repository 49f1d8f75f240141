/// <summary>
/// One invitation gift of the Kakao invite event: given once the player has invited inv_count
/// friends; hasGotten once taken (INVITE_GIFT_KAKO).
/// </summary>
public class KakaoInvitationGift
{
    public int inv_count;
    public bool hasGotten;
}
