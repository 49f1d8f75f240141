using System.Collections.Generic;

/// <summary>
/// The player's Kakao friends: those who play, by level rank, and those who do not.
/// </summary>
public class KakaoLeaderboardData
{
    public List<KakaoUser> sortedLeaderBoard;
    public List<kakaoFriend> notInstalled;
}
