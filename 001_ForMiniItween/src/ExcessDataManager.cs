using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The activities ("excess") of the player: which ones are on (excessList, from EXCESS_LIST at
/// login), the wish wheel, the blessing and the am/pm convention. Each request* sends its request
/// and keeps the callback; the reply comes through EventReceiver.EXCESS off the main thread, is
/// queued, and in Update its data is kept here and the callback is called.
/// </summary>
public class ExcessDataManager : MonoBehaviour
{
    public delegate bool ExcessOpen();
    public delegate void ExcessDone();
    public delegate void WishResult(int index);

    private static ExcessDataManager _instance;

    public static ExcessDataManager Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("ExcessDataManager");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<ExcessDataManager>();
            }
            return _instance;
        }
    }

    public List<ExcessListItemData> excessList;

    public WishState wishState;
    public WishItemData[] wishListData;
    public BlessingState blessingState;
    public BlessingPrize blessingPrize;
    public ConventionState conventionState;
    public ConventionPrize conventionPrize;

    public bool wishCurrState
    {
        get { return wishState != null && wishState.state; }
    }

    public int wishCurrCost
    {
        get { return wishState != null ? wishState.cost : 0; }
    }

    public int wishCurrRemainCount
    {
        get { return wishState != null ? wishState.count : 0; }
    }

    // A wish the server has answered, taken off the day's count only when the wheel or the list is
    // asked for after its reward: WishManager.RequestList reads the count as it stood before it.
    private bool wishMade;

    static void CountWishMade()
    {
        if (Instance.wishMade && Instance.wishState != null && Instance.wishState.count > 0)
        {
            Instance.wishState.count--;
        }
        Instance.wishMade = false;
    }

    // The callback waiting for each kind of reply; a new request of the same kind replaces it.
    private Dictionary<RequestType, System.Delegate> waiting = new Dictionary<RequestType, System.Delegate>();
    private Queue<Response> replies = new Queue<Response>();
    private object _queueLock = new object();
    private NotifyHttpResponseDelegate httpResponseDelegate;

    void Awake()
    {
        httpResponseDelegate = new NotifyHttpResponseDelegate(http_OnReceive);
        onApplicationLaunched.eventCenter.registerEvent(DelegateType.HTTP_DELEGATE, EventReceiver.EXCESS, httpResponseDelegate);
    }

    void OnDestroy()
    {
        if (onApplicationLaunched.eventCenter != null)
        {
            onApplicationLaunched.eventCenter.unRegisterEvent(DelegateType.HTTP_DELEGATE, EventReceiver.EXCESS, httpResponseDelegate);
        }
        if (_instance == this)
        {
            _instance = null;
        }
    }

    void http_OnReceive(Response response)
    {
        lock (_queueLock)
        {
            replies.Enqueue(response);
        }
    }

    void Update()
    {
        Response response = null;
        lock (_queueLock)
        {
            if (replies.Count > 0)
            {
                response = replies.Dequeue();
            }
        }
        if (response != null)
        {
            HandleReply(response);
        }
    }

    /// <summary>
    /// Keeps the reply's data and calls the callback of its request. An error shows the server's
    /// message and calls no callback.
    /// </summary>
    void HandleReply(Response response)
    {
        RequestType type = RequestTypeOf(response);
        System.Delegate callback;
        if (!waiting.TryGetValue(type, out callback))
        {
            return;
        }
        waiting.Remove(type);

        if (response.status == Response.ERROR)
        {
            UIPrompt.ShowErrorPrompt(response.errorCode, null);
            return;
        }

        switch (type)
        {
            case RequestType.WISH_STATE:
                wishState = ((WishStateResponse)response).data;
                wishMade = false;
                if (wishState != null)
                {
                    wishState.overTime = DateHelper.UnixTimeStampToDateTime(wishState.end, false);
                }
                ((ExcessOpen)callback)();
                break;
            case RequestType.AWARD_LIST:
                wishListData = ((AwardListResponse)response).data;
                ((ExcessOpen)callback)();
                break;
            case RequestType.AWARD_RESULT:
                int[] result = ((AwardResultResponse)response).data;
                wishMade = true;
                ((WishResult)callback)(result != null && result.Length > 0 ? result[0] : 0);
                break;
            case RequestType.BLESSING_STATE:
                blessingState = ((BlessingStateResponse)response).data;
                ((ExcessDone)callback)();
                break;
            case RequestType.BLESSING_PRIZE:
                blessingPrize = ToBlessingPrize(((BlessingPrizeResponse)response).data);
                if (blessingState != null)
                {
                    blessingState.used = true;
                }
                ((ExcessDone)callback)();
                break;
            case RequestType.CONVENTION_STATE:
                conventionState = ((ConventionStateResponse)response).data;
                ((ExcessDone)callback)();
                break;
            case RequestType.CONVENTION_PRIZE:
                conventionPrize = ((ConventionPrizeResponse)response).data;
                ((ExcessDone)callback)();
                break;
        }
    }

    /// <summary>
    /// Each EXCESS request has its own reply class.
    /// </summary>
    static RequestType RequestTypeOf(Response response)
    {
        if (response is WishStateResponse) return RequestType.WISH_STATE;
        if (response is AwardListResponse) return RequestType.AWARD_LIST;
        if (response is AwardResultResponse) return RequestType.AWARD_RESULT;
        if (response is BlessingStateResponse) return RequestType.BLESSING_STATE;
        if (response is BlessingPrizeResponse) return RequestType.BLESSING_PRIZE;
        if (response is ConventionStateResponse) return RequestType.CONVENTION_STATE;
        if (response is ConventionPrizeResponse) return RequestType.CONVENTION_PRIZE;
        return RequestType.ACTIVITY_CONTENTS;
    }

    /// <summary>
    /// The prizes as reward cells: coins, gems, pets and skill books. A reply without prizes is a
    /// blessing that gave nothing (state false).
    /// </summary>
    static BlessingPrize ToBlessingPrize(PrizeData data)
    {
        BlessingPrize prize = new BlessingPrize();
        prize.reward = new List<TALVENORewardType>();
        if (data != null && data.reward != null)
        {
            foreach (RewardData item in data.reward)
            {
                if (item == null)
                {
                    continue;
                }
                switch (item.type)
                {
                    case 0:
                        prize.reward.Add(RewardDataTransform.WithCoin(item.value));
                        break;
                    case 1:
                        prize.reward.Add(RewardDataTransform.WithStone(item.value));
                        break;
                    case 2:
                        prize.reward.Add(RewardDataTransform.WithGambling(item.rw_pet));
                        break;
                    case 3:
                        prize.reward.Add(RewardDataTransform.WithGamblingBook(item.rw_pet));
                        break;
                }
            }
        }
        prize.state = prize.reward.Count > 0;
        return prize;
    }

    static void Send(RequestType type, object param, System.Delegate callback)
    {
        Instance.waiting[type] = callback;
        Request request = RequestFactory.instanceHttpRequest(type, param);
        onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(request);
    }

    public static void requestWishState(ExcessOpen callback)
    {
        Send(RequestType.WISH_STATE, new RequestOnlyWithPlayerID(), callback);
    }

    public static void requestWishListInfo(ExcessOpen callback)
    {
        CountWishMade();
        Send(RequestType.AWARD_LIST, new RequestOnlyWithPlayerID(), callback);
    }

    public static void requestWishResult(WishResult callback)
    {
        Send(RequestType.AWARD_RESULT, new RequestOnlyWithPlayerID(), callback);
    }

    public static void requestBlessingState(ExcessDone callback)
    {
        Send(RequestType.BLESSING_STATE, new RequestOnlyWithPlayerID(), callback);
    }

    public static void requestBlessingPrize(ExcessDone callback)
    {
        Send(RequestType.BLESSING_PRIZE, new RequestOnlyWithPlayerID(), callback);
    }

    public static void requestConventionState(ExcessDone callback)
    {
        Send(RequestType.CONVENTION_STATE, new RequestOnlyWithPlayerID(), callback);
    }

    /// <summary>
    /// half: 1 the morning convention, 2 the afternoon one.
    /// </summary>
    public static void requestConventionPrize(ExcessDone callback, int half)
    {
        Send(RequestType.CONVENTION_PRIZE, new RequestWithOneInt(half), callback);
    }

    /// <summary>
    /// Asks again which activities are on (EXCESS_LIST); EventCenter keeps the answer in excessList.
    /// </summary>
    public static void requestExcessList()
    {
        CountWishMade();
        Request request = RequestFactory.instanceHttpRequest(RequestType.EXCESS_LIST, new RequestOnlyWithPlayerID());
        onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(request);
    }
}
