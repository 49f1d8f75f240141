/*
 * Keeps the recruit event's latest server results in one lazily created instance and sends the
 * event's HTTP requests. Every request method goes through Send, which queues the caller's
 * callback in `replies` and then sends the request. Replies reach the same queue through the
 * handler registered when the instance is made. UpdateData drains the queue on the main loop: an
 * error goes to RecruitSystem.DealError with no callback, and a success is turned by Store into
 * one of the public fields before its callback runs. Some requests clear their field first, so
 * after a failed reply the field is null rather than holding an earlier result.
 */
using System.Collections.Generic;

/// <summary>
/// The recruit event's data and its requests. Replies (EventReceiver.RECRUIT) are taken in on the
/// main loop by UpdateData, which RecruitSystem calls every frame: an error is shown through
/// RecruitSystem.DealError, a success is stored and the request's callback runs.
/// </summary>
public class RecruitDataManager
{
    /// <summary>
    /// Takes no arguments, so a callback reads its result from the matching public field of
    /// Instance after Store has filled it.
    /// </summary>
    public delegate void RecruitCallBack();

    /// <summary>
    /// Made by the first read of Instance and kept for the rest of the run.
    /// </summary>
    private static RecruitDataManager _instance;

    public RecruitStateInfo recruitState;
    public RecruitInviteList recruitInvite;
    public RecruitPlayerGridData recruitInviting;
    public List<RecruitPlayerGridData> recruitInvited;
    public RecruitDealInfo recruitInviteDeal;
    public RecruitGiftList recruitGiftList;
    public RecruitGetGift recruitGetGift;

    /// <summary>
    /// Pairs each queued callback with the reply it waits for. It is filled by the HTTP handler and
    /// by Send, and emptied only by UpdateData.
    /// </summary>
    private readonly ReplyQueue<RecruitCallBack> replies = new ReplyQueue<RecruitCallBack>();

    public static RecruitDataManager Instance
    {
        get
        {
            // The reply handler is registered only here, together with the creation, so it is
            // registered once and feeds this instance's queue.
            if (_instance == null)
            {
                _instance = new RecruitDataManager();
                // Every HTTP reply routed to EventReceiver.RECRUIT goes into the queue through Add
                // and is not handled until UpdateData runs.
                onApplicationLaunched.eventCenter.registerEvent(DelegateType.HTTP_DELEGATE, EventReceiver.RECRUIT, new NotifyHttpResponseDelegate(_instance.replies.Add));
            }
            return _instance;
        }
    }

    private static void Send(RequestType type, object param, RecruitCallBack callBack)
    {
        // The callback is queued before the request is sent, so the queue already holds it by the
        // time any reply comes in.
        Instance.replies.Wait(type, callBack);
        onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(RequestFactory.instanceHttpRequest(type, param));
    }

    public static void RequestRecruitState(RecruitCallBack callBack)
    {
        Send(RequestType.RECRUIT_STATE, new RequestOnlyWithPlayerID(), callBack);
    }

    /// <summary>
    /// The invitations received.
    /// </summary>
    public static void RequestRecruitInvite(RecruitCallBack callBack)
    {
        Send(RequestType.RECRUIT_INVITE, new RequestOnlyWithPlayerID(), callBack);
    }

    /// <summary>
    /// The senior who recruited the player.
    /// </summary>
    public static void RequestRecruitInviting(RecruitCallBack callBack)
    {
        Send(RequestType.RECRUIT_INVITING, new RequestOnlyWithPlayerID(), callBack);
    }

    /// <summary>
    /// The juniors the player recruited.
    /// </summary>
    public static void RequestRecruitInvited(RecruitCallBack callBack)
    {
        Send(RequestType.RECRUIT_INVITED, new RequestOnlyWithPlayerID(), callBack);
    }

    /// <summary>
    /// Answers an invitation: args is { senior's id, 1 accept or 0 refuse }.
    /// </summary>
    public static void RequestRecruitInviteDeal(RecruitCallBack callBack, List<int> args)
    {
        // Cleared so that a reply with an error, which skips Store, leaves null here instead of
        // the previous answer.
        Instance.recruitInviteDeal = null;
        Send(RequestType.RECRUIT_INVITE_DEAL, new RequestWithIntArray(args.ToArray()), callBack);
    }

    /// <summary>
    /// The reward tiers with one player: args is { player id, 1 invite rewards or 2 gift rewards }.
    /// </summary>
    public static void RequestRecruitGiftList(RecruitCallBack callBack, List<int> args)
    {
        Send(RequestType.RECRUIT_GIFT_LIST, new RequestWithIntArray(args.ToArray()), callBack);
    }

    /// <summary>
    /// Takes a gift reward tier: args is { player id, reward level }.
    /// </summary>
    public static void RequestRecruitGetGift(RecruitCallBack callBack, List<int> args)
    {
        // Both reward requests share this field, because both replies are read as
        // RecruitGetGiftResponse.
        Instance.recruitGetGift = null;
        Send(RequestType.RECRUIT_GET_GIFT, new RequestWithIntArray(args.ToArray()), callBack);
    }

    /// <summary>
    /// Takes an invite reward tier: args is { player id, reward level }.
    /// </summary>
    public static void RequestRecruitGetInviteGift(RecruitCallBack callBack, List<int> args)
    {
        Instance.recruitGetGift = null;
        Send(RequestType.RECRUIT_GET_INVITE_GIFT, new RequestWithIntArray(args.ToArray()), callBack);
    }

    public void UpdateData()
    {
        Response response;
        RecruitCallBack callBack;
        // Keeps going until the queue is empty, so all replies that came in since the last frame
        // are handled in this one call.
        while (replies.Take(out response, out callBack))
        {
            if (response.status == Response.ERROR)
            {
                RecruitSystem.DealError(response);
                // An error skips both Store and the callback, so a caller waiting on the callback
                // is not called back for that request.
                continue;
            }
            Store(response);
            if (callBack != null)
            {
                callBack();
            }
        }
    }

    private void Store(Response response)
    {
        if (response is RecruitStateResponse)
        {
            // A reply without data still yields a state object, so recruitState is never left null
            // after a successful reply.
            RecruitStateInfo state = ((RecruitStateResponse)response).data ?? new RecruitStateInfo();
            Preference prefs = onApplicationLaunched.playerController.prefs;
            // the first-visit prompts show once, until the player has seen them (kept in prefs)
            state.inviteFirst = state.state == ERecruitInvite.Invite && prefs.recruitInviteFirst == 0;
            state.invitedFirst = state.state == ERecruitInvite.Invited && prefs.recruitInvitedFirst == 0;
            recruitState = state;
        }
        else if (response is RecruitInviteResponse)
        {
            // A fresh list replaces the old one on each reply, and a null data list leaves it
            // empty rather than null.
            recruitInvite = new RecruitInviteList();
            List<RecruitInviteData> list = ((RecruitInviteResponse)response).data;
            if (list != null)
            {
                recruitInvite.list.AddRange(list);
            }
        }
        else if (response is RecruitInvitingResponse)
        {
            // Stored as sent, so this can be null when the reply carries no data.
            recruitInviting = ((RecruitInvitingResponse)response).data;
        }
        else if (response is RecruitInvitedResponse)
        {
            // A null list becomes an empty one, so RecruitInfo's lookups find nothing instead of
            // reading a stale list.
            recruitInvited = ((RecruitInvitedResponse)response).data ?? new List<RecruitPlayerGridData>();
        }
        else if (response is RecruitInviteDealResponse)
        {
            RecruitInviteDealData data = ((RecruitInviteDealResponse)response).data;
            recruitInviteDeal = new RecruitDealInfo();
            // True only when data exists and its state is exactly 1. A missing data object or any
            // other state, such as 0 or 2, gives false.
            recruitInviteDeal.state = data != null && data.state == 1;
            if (data != null && data.reward != null)
            {
                List<Gambling> pets = new List<Gambling>();
                foreach (RewardData reward in data.reward)
                {
                    if (reward != null && reward.rw_pet != null)
                    {
                        pets.Add(reward.rw_pet);
                    }
                }
                // Stays null when no reward carries a pet, and also when data or its reward list
                // is null, so callers test it for null rather than for length.
                recruitInviteDeal.petList = pets.Count == 0 ? null : pets.ToArray();
            }
        }
        else if (response is RecruitGiftListResponse)
        {
            // Each pair is { level, value }. Pairs that are null or not of length 2 are skipped,
            // and a repeated level keeps its last value: { {1,0}, {2,1}, {1,1} } gives { 1:1, 2:1
            // }.
            recruitGiftList = new RecruitGiftList();
            int[][] pairs = ((RecruitGiftListResponse)response).data;
            if (pairs != null)
            {
                foreach (int[] pair in pairs)
                {
                    if (pair != null && pair.Length == 2)
                    {
                        recruitGiftList.levelDict[pair[0]] = pair[1];
                    }
                }
            }
        }
        else if (response is RecruitGetGiftResponse)
        {
            PrizeData prize = ((RecruitGetGiftResponse)response).data;
            recruitGetGift = new RecruitGetGift();
            if (prize != null && prize.reward != null)
            {
                foreach (RewardData reward in prize.reward)
                {
                    if (reward == null)
                    {
                        continue;
                    }
                    // The order of the checks matters: a reward with a pet is added as a pet
                    // whatever its type. Only rewards without a pet are sorted by type into coin,
                    // gem, or a generic TALVENORewardType.
                    if (reward.rw_pet != null)
                    {
                        recruitGetGift.reward.Add(RewardDataTransform.WithGambling(reward.rw_pet));
                    }
                    else if (reward.type == (int)ERewardItemType.Coin)
                    {
                        recruitGetGift.reward.Add(RewardDataTransform.WithCoin(reward.value));
                    }
                    else if (reward.type == (int)ERewardItemType.Gem)
                    {
                        recruitGetGift.reward.Add(RewardDataTransform.WithStone(reward.value));
                    }
                    else
                    {
                        recruitGetGift.reward.Add(new TALVENORewardType(reward.type, reward.value));
                    }
                }
            }
        }
    }
}
