using System.Collections.Generic;

/// <summary>
/// The gifts of the Kakao invite event, by number of friends invited (privote, fewest first).
/// </summary>
public class KakaoInvatationGiftManager
{
    private static KakaoInvatationGiftManager _instance;

    public List<KakaoInvitationGift> privote = new List<KakaoInvitationGift>();

    public static KakaoInvatationGiftManager getInstance()
    {
        if (_instance == null)
        {
            _instance = new KakaoInvatationGiftManager();
        }
        return _instance;
    }
}
