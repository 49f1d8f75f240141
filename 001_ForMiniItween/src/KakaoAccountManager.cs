using UnityEngine;
using JsonFx.Json;

/// <summary>
/// The player's Kakao account as the Kakao bridge reports it, and the friend gifts taken.
/// Until the bridge reports a sign-in the account is empty.
/// </summary>
public class KakaoAccountManager
{
    private static KakaoAccountManager _instance;

    public KakaoAccount accountInfo = new KakaoAccount();

    public static KakaoAccountManager getInstance()
    {
        if (_instance == null)
        {
            _instance = new KakaoAccountManager();
        }
        return _instance;
    }

    /// <summary>
    /// Reads the account from the bridge's JSON; null when it can't be read.
    /// </summary>
    public KakaoAccount parseDataFromKakaoAPI(string json)
    {
        if (string.IsNullOrEmpty(json))
        {
            return null;
        }
        try
        {
            KakaoAccount account = JsonReader.Deserialize<KakaoAccount>(json);
            if (account != null && !string.IsNullOrEmpty(account.user_id))
            {
                accountInfo = account;
                return account;
            }
        }
        catch (JsonDeserializationException e)
        {
            Debug.LogError("kakao user: " + e.Message);
        }
        return null;
    }

    /// <summary>
    /// GET_KAKAO_GIFT went through: data[0] is the friend points the gifts gave. One gift, or all
    /// when the request asked for all, is no longer waiting.
    /// </summary>
    public void getKakaoFriendGift(Request request, CommonResponse response)
    {
        GetKakaoGiftParam param = request == null ? null : request.Param as GetKakaoGiftParam;
        if (response != null && response.data != null && response.data.Length > 0)
        {
            onApplicationLaunched.playerController.ur_fvalue += response.data[0];
        }
        if (param != null && param.isAll)
        {
            accountInfo.giftCount = 0;
        }
        else if (accountInfo.giftCount > 0)
        {
            accountInfo.giftCount--;
        }
    }
}
