/// <summary>
/// A Kakao friend of the player as the Kakao bridge reports it: the nickname, and the Kakao id by
/// which the server finds the friend among its players (GET_KAKAO_LEADERBOARD).
/// </summary>
public class kakaoFriend
{
    public string nickname;
    public string user_id;
}
