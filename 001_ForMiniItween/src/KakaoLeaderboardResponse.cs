/// <summary>
/// GET_KAKAO_LEADERBOARD: the player's Kakao friends; cached by KakaoFriendsManager for the Kakao
/// screens.
/// </summary>
public class KakaoLeaderboardResponse : Response
{
    public KakaoLeaderboardData data;

    public KakaoLeaderboardResponse()
    {
    }
}
