using System.Collections.Generic;

/// <summary>
/// The Kakao friends of the player, as the Kakao bridge reported them.
/// </summary>
public class KakaoFriendList : KakaoObj
{
    public List<kakaoFriend> friends = new List<kakaoFriend>();
}
