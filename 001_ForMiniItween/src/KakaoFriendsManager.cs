using System.Collections.Generic;
using UnityEngine;
using JsonFx.Json;

/// <summary>
/// The player's Kakao friends as the Kakao bridge reports them, the friend leaderboard the server
/// made from them (mCacheLeardboard), and the daily gifts to friends.
/// </summary>
public class KakaoFriendsManager
{
    private static KakaoFriendsManager _instance;

    public KakaoLeaderboardResponse mCacheLeardboard;

    private List<kakaoFriend> friends = new List<kakaoFriend>();

    public static KakaoFriendsManager getInstance()
    {
        if (_instance == null)
        {
            _instance = new KakaoFriendsManager();
        }
        return _instance;
    }

    public List<kakaoFriend> getKakaoFriends()
    {
        return friends;
    }

    /// <summary>
    /// Reads the friend list from the bridge's JSON (an array of friends); null when it can't be
    /// read.
    /// </summary>
    public KakaoFriendList parseFromKakaoFriend(string json)
    {
        if (string.IsNullOrEmpty(json))
        {
            return null;
        }
        try
        {
            kakaoFriend[] list = JsonReader.Deserialize<kakaoFriend[]>(json);
            if (list == null)
            {
                return null;
            }
            KakaoFriendList result = new KakaoFriendList();
            result.friends.AddRange(list);
            friends = result.friends;
            return result;
        }
        catch (JsonDeserializationException e)
        {
            Debug.LogError("kakao friends: " + e.Message);
        }
        return null;
    }

    /// <summary>
    /// Sends today's gift to a friend; false (nothing sent) when the friend is not on the
    /// leaderboard or already had today's gift.
    /// </summary>
    public bool sendGift(int ur_id, string kakao_id)
    {
        KakaoUser user = findUser(ur_id);
        if (user == null || user.getTodaySendGift())
        {
            return false;
        }
        onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(RequestFactory.instanceHttpRequest(
            RequestType.GIVE_GIFT_KAKAO, new SendKakaoGiftParam(onApplicationLaunched.playerController.ur_id, ur_id, kakao_id)));
        return true;
    }

    /// <summary>
    /// GIVE_GIFT_KAKAO went through: the friend had today's gift.
    /// </summary>
    public void sendGiftSuccess(Request request)
    {
        SendKakaoGiftParam param = request == null ? null : request.Param as SendKakaoGiftParam;
        if (param == null)
        {
            return;
        }
        KakaoUser user = findUser(param.who);
        if (user != null)
        {
            user.sf = 1;
        }
    }

    private KakaoUser findUser(int ur_id)
    {
        if (mCacheLeardboard == null || mCacheLeardboard.data == null || mCacheLeardboard.data.sortedLeaderBoard == null)
        {
            return null;
        }
        foreach (KakaoUser user in mCacheLeardboard.data.sortedLeaderBoard)
        {
            if (user != null && user.ur_id == ur_id)
            {
                return user;
            }
        }
        return null;
    }
}
