using System.Collections.Generic;

/// <summary>
/// GET_KAKAO_LEADERBOARD: the player's Kakao friends, so the server can rank those who play and list
/// those who do not, and the player's Kakao profile picture.
/// </summary>
public class KakaoLeaderBoardParam
{
    public int ur_id;
    public List<kakaoFriend> friends;
    public string imgUrl;

    public KakaoLeaderBoardParam()
    {
    }

    public KakaoLeaderBoardParam(int ur_id, List<kakaoFriend> friends, string imgUrl)
    {
        this.ur_id = ur_id;
        this.friends = friends;
        this.imgUrl = imgUrl;
    }
}
