using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The reward inbox of the main menu: the gifts the player has (the reward list's entries of
/// type 3 level, 4 login day and 5 system, from PlayerController, as the main view counts them),
/// read again each time it is refreshed, each claimed by its tap (OnBtnGift), and the
/// panel of the gifts friends sent, which opens over it (OnBtnFriendPanel). Back first closes
/// that panel (OnBack is false then), and only then leaves the inbox (true). Its notices go to
/// myAlertViewBehaviour as MDBaseAlertView's. Made from the "RewardView" prefab.
/// </summary>
public class RewardView : MDBaseAlertView
{
    List<uReward> levelRewards = new List<uReward>();
    // the gifts on show, in the reward list's order: each one's kind and the gift
    List<KeyValuePair<uReward, uName>> gifts = new List<KeyValuePair<uReward, uName>>();
    bool friendPanelShown;
    // the gift of each claim request sent, marked collected when its reply is accepted
    Dictionary<RequestType, uName> claiming = new Dictionary<RequestType, uName>();
    NotifyHttpResponseDelegate httpResponseDelegate;

    void Awake()
    {
        httpResponseDelegate = new NotifyHttpResponseDelegate(http_OnReceive);
        onApplicationLaunched.eventCenter.registerEvent(DelegateType.HTTP_DELEGATE, EventReceiver.REWARDVIEW, httpResponseDelegate);
    }

    void OnDestroy()
    {
        if (onApplicationLaunched.eventCenter != null)
        {
            onApplicationLaunched.eventCenter.unRegisterEvent(DelegateType.HTTP_DELEGATE, EventReceiver.REWARDVIEW, httpResponseDelegate);
        }
    }

    /// <summary>
    /// Claims one gift of the inbox: a level gift (type 3) with GET_LEVEL_REWARD, a login-day gift
    /// (type 4) with GET_DAILY_REWARD, a system reward (type 5) with GET_SYSTEM_REWARD; the gift's
    /// id goes as the value. A gift collected already is not asked for.
    /// </summary>
    public void ClaimGift(uReward kind, uName gift)
    {
        if (kind == null || gift == null || gift.isGetten == 1)
        {
            return;
        }
        RequestType type;
        switch (kind.type)
        {
            case 3:
                type = RequestType.GET_LEVEL_REWARD;
                break;
            case 4:
                type = RequestType.GET_DAILY_REWARD;
                break;
            case 5:
                type = RequestType.GET_SYSTEM_REWARD;
                break;
            default:
                return;
        }
        lock (claiming)
        {
            claiming[type] = gift;
        }
        Send(type, new RequestWithOneInt(gift.id));
    }

    /// <summary>
    /// Sends a friend the day's gift (PRESENT_AS_A_GIFT).
    /// </summary>
    public void PresentGift(int friendId)
    {
        Send(RequestType.PRESENT_AS_A_GIFT, new RequestWithOneInt(friendId));
    }

    /// <summary>
    /// Takes the gifts friends sent (ACCEPT_GIFT); EventCenter adds what they hold.
    /// </summary>
    public void AcceptGifts()
    {
        Send(RequestType.ACCEPT_GIFT, new RequestOnlyWithPlayerID());
    }

    static void Send(RequestType type, object param)
    {
        onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(RequestFactory.instanceHttpRequest(type, param));
    }

    /// <summary>
    /// A claim's reply: a level gift's pets join the player's, a login-day gift's coins and friend
    /// points are added (a system reward's EventCenter added already), and the gift is marked
    /// collected. A refused claim leaves the gift as it was.
    /// </summary>
    void http_OnReceive(Response response)
    {
        if (response is GetRewardResp)
        {
            GetRewardResp level = (GetRewardResp)response;
            if (level.status != Response.ERROR && level.data != null)
            {
                foreach (LevelRewardData reward in level.data)
                {
                    if (reward != null && reward.pet != null)
                    {
                        foreach (Gambling pet in reward.pet)
                        {
                            onApplicationLaunched.petController.addNetPet(pet);
                        }
                    }
                }
            }
            Claimed(RequestType.GET_LEVEL_REWARD, level.status != Response.ERROR);
        }
        else if (response is GetContinueRewardResp)
        {
            GetContinueRewardResp daily = (GetContinueRewardResp)response;
            if (daily.status != Response.ERROR && daily.data != null)
            {
                foreach (GetContinueReward reward in daily.data)
                {
                    if (reward != null && reward.gift != null && reward.gift.Length > GetContinueReward.FRIEND_VALUE)
                    {
                        onApplicationLaunched.playerController.ur_coin += reward.gift[GetContinueReward.COIN_VALUE];
                        onApplicationLaunched.playerController.ur_fvalue += reward.gift[GetContinueReward.FRIEND_VALUE];
                    }
                }
            }
            Claimed(RequestType.GET_DAILY_REWARD, daily.status != Response.ERROR);
        }
        else if (response is GetSystemRewardResponse)
        {
            Claimed(RequestType.GET_SYSTEM_REWARD, response.status != Response.ERROR);
        }
    }

    void Claimed(RequestType type, bool accepted)
    {
        lock (claiming)
        {
            uName gift;
            if (claiming.TryGetValue(type, out gift))
            {
                claiming.Remove(type);
                if (accepted)
                {
                    gift.isGetten = 1;
                }
            }
        }
    }

    public List<uReward> LevelRewards
    {
        get { return levelRewards; }
    }

    public bool isFriendPanelShown
    {
        get { return friendPanelShown; }
    }

    /// <summary>
    /// The gifts on show: a level's, a login day's and a system reward's, in the reward list's order.
    /// </summary>
    public List<KeyValuePair<uReward, uName>> Gifts
    {
        get { return gifts; }
    }

    public void FreshRewards()
    {
        levelRewards = onApplicationLaunched.playerController.getlevelReward();
        gifts = new List<KeyValuePair<uReward, uName>>();
        foreach (uReward kind in onApplicationLaunched.playerController.RewardList)
        {
            if ((kind.type == 3 || kind.type == 4 || kind.type == 5) && kind.gifts != null)
            {
                foreach (uName gift in kind.gifts)
                {
                    gifts.Add(new KeyValuePair<uReward, uName>(kind, gift));
                }
            }
        }
    }

    /// <summary>
    /// Tap on the index-th gift on show: it is claimed.
    /// </summary>
    public void OnBtnGift(int index)
    {
        if (index >= 0 && index < gifts.Count)
        {
            ClaimGift(gifts[index].Key, gifts[index].Value);
        }
    }

    public void OnBtnFriendPanel()
    {
        friendPanelShown = true;
    }

    public void FriendPanel_Back()
    {
        friendPanelShown = false;
    }

    /// <summary>
    /// True when nothing of the inbox is left open, so the menu may leave it.
    /// </summary>
    public bool OnBack()
    {
        if (friendPanelShown)
        {
            FriendPanel_Back();
            return false;
        }
        return true;
    }

    public static RewardView CreateRewardView()
    {
        RewardView view = TALVENO.YEComponent<RewardView>("RewardView");
        if (view == null)
        {
            return null;
        }
        view.FreshRewards();
        return view;
    }
}
