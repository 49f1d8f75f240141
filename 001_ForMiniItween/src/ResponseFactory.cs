/*
 * Picks, for each RequestType, the Response class a reply body is read into. Types listed together
 * share one class. BUY_ITEM and GET_DAILY_REWARD choose their class from the body itself, and any
 * type without a case is read as a plain Response. Whatever the path, callers get a non-null
 * reply. handleResponse runs here at most once, and only for replies not marked ERROR, before the
 * reply is returned.
 */
using System;
using System.Collections.Generic;
using JsonFx.Json;
using UnityEngine;

/// <summary>
/// Reads a reply body into the Response subclass EventCenter.notifyHttpResponse casts to for the
/// request's RequestType, error replies included (the handlers read status from the typed reply),
/// then runs its handleResponse when the status is not ERROR. A body that is not a JSON object of
/// that class gives an ERROR reply of the class, with errorCode BAD_REPLY.
/// </summary>
public class ResponseFactory
{
    /// <summary>
    /// The errorCode given to replies built here when a body cannot be read, so callers can tell an
    /// unreadable body from an error sent by the server.
    /// </summary>
    public const int BAD_REPLY = -2;

    public static Response HandleResponse(RequestType type, string message)
    {
        // Stacked cases share one class. For example, RECRUIT_GET_GIFT and RECRUIT_GET_INVITE_GIFT
        // both yield RecruitGetGiftResponse, which is why RecruitDataManager stores both results
        // in the same field. A new RequestType needs its own case here to get its own class.
        switch (type)
        {
            case RequestType.GET_BATTLE_INFO: return parse<BattleResponse>(message);
            case RequestType.CHECK_REGISTER: return parse<CheckRegisterResponse>(message);
            case RequestType.CHECK_MACADDRESS: return parse<CheckMacResponse>(message);
            case RequestType.REGISTER_NEW_ACCOUNT:
            case RequestType.BIND_REGISTER:
            case RequestType.REGISTER_WITH_THIRDPARTY_ACCOUNT: return parse<RegisterAccountResponse>(message);
            case RequestType.LOGIN:
            case RequestType.GOOGLE_LOGIN: return parse<LoginResponse>(message);
            case RequestType.EXTENED_BOX: return parse<ExtendBoxResponse>(message);
            case RequestType.RETRIEVE_GEM_LIST: return parse<RetrieveGemList>(message);
            case RequestType.RECOVERY_MANA: return parse<RecoveryManaResponse>(message);
            case RequestType.RETRIEVE_FRIEND_LIST: return parse<RetrieveFriendListResponse>(message);
            case RequestType.RETRIEVE_APPLY_LIST: return parse<RetrieveApplyListResponse>(message);
            case RequestType.EXTEND_TEAM_COUNT: return parse<ExtendTeamCountResponse>(message);
            case RequestType.SEARCH_FRIEND: return parse<SearchFriendResponse>(message);
            case RequestType.GET_MAIL_COUNT: return parse<GetMailCountResponse>(message);
            case RequestType.RETRIEVE_MESSAGE_LIST: return parse<RetrieveMsgListResponse>(message);
            case RequestType.READ_MESSAGE:
            case RequestType.DELETE_MESSAGE: return parse<ReadMessageResponse>(message);
            case RequestType.PRESENT_AS_A_GIFT:
            case RequestType.ACCEPT_GIFT: return parse<PresentGiftResponse>(message);
            case RequestType.LOOKUP_GIFT: return parse<LookupGiftResponse>(message);
            case RequestType.GET_ASSISTANT: return parse<AssitantResponse>(message);
            case RequestType.ADVENTURE_STRANGER: return parse<AdventureStrangerResponse>(message);
            case RequestType.STRANGER_PET: return parse<StrangerPetResponse>(message);
            case RequestType.GET_PET_LIST:
            case RequestType.FINISHED_USERGUIDE: return parse<GetPetListResponse>(message);
            case RequestType.GET_PET_TEAM_INFO: return parse<PetTeamInfoResponse>(message);
            case RequestType.SELL_TO_NPC: return parse<SellPetResponse>(message);
            case RequestType.PET_EVOLUTION: return parse<PetEvolutionResponse>(message);
            case RequestType.PET_UPGRADE: return parse<PetUpgradeResponse>(message);
            case RequestType.GAMBLING:
            case RequestType.GAMBLING12_FRIEND: return parse<GamblingResponse>(message);
            case RequestType.SKILL_UPGRADE: return parse<SkillUpgradeResponse>(message);
            case RequestType.SKILL_LEARN: return parse<SkillLearnResponse>(message);
            case RequestType.WIN_BATTLE:
            case RequestType.QUICK_WIN: return parse<WinBattleReponse>(message);
            case RequestType.EXTEND_PET_SLOT: return parse<AddNegSlotResponse>(message);
            case RequestType.REVIVE: return parse<ReviveResponse>(message);
            case RequestType.GET_SYSTEM_NOTICE: return parse<SystemNoticeResponse>(message);
            case RequestType.GET_AIM_INFO: return parse<GetAimInfoResponse>(message);
            case RequestType.REMOVE_GIFT: return parse<RemoveGift>(message);
            case RequestType.SPECIAL_DUNGONES: return parse<SpecialDungonesResp>(message);
            // Goes through parseShopReply, which reads the body once to find data.type and a
            // second time into the chosen class.
            case RequestType.BUY_ITEM: return parseShopReply(message);
            case RequestType.DRAGONSOUL_SHOP_LIST: return parse<DrasonSoulShopListResponse>(message);
            case RequestType.DRAGONSOUL_SHOP_BUY: return parse<DragonSoulShopItemResponse>(message);
            case RequestType.BUY_VIP_ITEM: return parse<BuyVipItemResponse>(message);
            case RequestType.GET_VIP_INFO: return parse<ShopMenuResponse>(message);
            // Not read through parse, because GetDailyRewardRespHandle chooses the class itself.
            case RequestType.GET_DAILY_REWARD: return parseDailyReward(message);
            case RequestType.GET_LEVEL_REWARD: return parse<GetRewardResp>(message);
            case RequestType.GET_REWARD_LIST: return parse<RewardListResponse>(message);
            case RequestType.GET_SYSTEM_REWARD: return parse<GetSystemRewardResponse>(message);
            case RequestType.BUY_POWER: return parse<BuyPowerResponse>(message);
            case RequestType.MONTHLY_REWARD: return parse<MonthlyRewardResponse>(message);
            case RequestType.LIMITED_TIME_EVENT: return parse<LimitedTimeResponse>(message);
            case RequestType.ADDUP_REWARD: return parse<AddUpResponse>(message);
            case RequestType.USE_POWER: return parse<UsePowerResponse>(message);
            case RequestType.GET_WORLD_MESSAGE: return parse<GetWorldMessageResponse>(message);
            case RequestType.GET_PARTITION_SERVER: return parse<GetPartitionServerResponse>(message);
            case RequestType.TAOBAO: return parse<TaobaoResponse>(message);
            case RequestType.NEW_LEVEL_REWARD: return parse<NewLevelRewardResponse>(message);
            case RequestType.RECEIVE_NEW_LEVEL_REWARD: return parse<ReceiveNewLevelRewardResponse>(message);
            case RequestType.GET_AUCTION_LIST: return parse<AuctionListResponse>(message);
            case RequestType.RISE_AUCTION: return parse<RiseAuctionResponse>(message);
            case RequestType.LIMITED_TIME_PURCHASE: return parse<LimitedTimePurchaseResponse>(message);
            case RequestType.GET_LEADERBOARD: return parse<GetLeaderboardResponse>(message);
            case RequestType.PPLONGIN: return parse<PPLoginState>(message);
            case RequestType.CASH_TO_91:
            case RequestType.PURCHASE:
            case RequestType.ANDROID_PURCHASE: return parse<Cash91Response>(message);
            case RequestType.CASH_TO_APPSTONE: return parse<CashToAppStoneResponse>(message);
            case RequestType.GET_YOUR_RANK: return parse<RealTimeRankResponse>(message);
            case RequestType.SHOP_ON_SALE: return parse<ShopOnSaleResponse>(message);
            case RequestType.SECRET_SHOP_BUY_ITEM: return parse<BuySecretItemResponse>(message);
            case RequestType.SECRET_SHOP_ITEM_LIST_FREE:
            case RequestType.SECRET_SHOP_ITEM_LIST_BYPAY: return parse<SecretItemResponse>(message);
            case RequestType.BIND_CHECKREGISTER: return parse<BindCheckRegisterResponse>(message);
            case RequestType.CHANLLEGE_TEAM: return parse<GetFinishedSubDunTeamResponse>(message);
            case RequestType.GETTASKPERDAY: return parse<TaskPerDayResponse>(message);
            case RequestType.GETMAINTASK: return parse<MainTaskResp>(message);
            case RequestType.GETTASKREWARD:
            case RequestType.GETMAINTASKREWARD: return parse<GetTaskRewardResponse>(message);
            case RequestType.REMOVE_NEG_SKILL: return parse<RemoveNegSkillResponse>(message);
            case RequestType.GET_ON_SALE: return parse<OnSaleResponse>(message);
            case RequestType.QQDAILY_REWARD: return parse<QQDailyRewardResponse>(message);
            case RequestType.QQDAILY_REWARD_GET: return parse<QQDailyRewardGetResponse>(message);
            case RequestType.AWARD_LIST: return parse<AwardListResponse>(message);
            case RequestType.AWARD_RESULT: return parse<AwardResultResponse>(message);
            case RequestType.ACTIVITY_CONTENTS:
            case RequestType.EXCESS_LIST: return parse<ActivtyContentsResponse>(message);
            case RequestType.WISH_STATE: return parse<WishStateResponse>(message);
            case RequestType.BLESSING_STATE: return parse<BlessingStateResponse>(message);
            case RequestType.BLESSING_PRIZE: return parse<BlessingPrizeResponse>(message);
            case RequestType.CONVENTION_STATE: return parse<ConventionStateResponse>(message);
            case RequestType.CONVENTION_PRIZE: return parse<ConventionPrizeResponse>(message);
            case RequestType.COMPOTE_STATE: return parse<CompoteStateResponse>(message);
            case RequestType.COMPOTE_PRIZE: return parse<CompotePrizeResponse>(message);
            case RequestType.SDK_UC: return parse<GetStrResponse>(message);
            case RequestType.RECRUIT_STATE: return parse<RecruitStateResponse>(message);
            case RequestType.RECRUIT_INVITE: return parse<RecruitInviteResponse>(message);
            case RequestType.RECRUIT_INVITING: return parse<RecruitInvitingResponse>(message);
            case RequestType.RECRUIT_INVITED: return parse<RecruitInvitedResponse>(message);
            case RequestType.RECRUIT_INVITE_DEAL: return parse<RecruitInviteDealResponse>(message);
            case RequestType.RECRUIT_GIFT_LIST: return parse<RecruitGiftListResponse>(message);
            case RequestType.RECRUIT_GET_GIFT:
            case RequestType.RECRUIT_GET_INVITE_GIFT: return parse<RecruitGetGiftResponse>(message);
            case RequestType.RECRUIT_INVITE_REQUEST: return parse<RecruitInviteRequestResponse>(message);
            case RequestType.SUPER_EVO: return parse<SuperEVOResponse>(message);
            case RequestType.DAYMISSION_STATE: return parse<DayMissionStateResponse>(message);
            case RequestType.DAYMISSION_PRIZE: return parse<DayMissionPrizeResponse>(message);
            case RequestType.RANK_LIST: return parse<RankListResponse>(message);
            case RequestType.RANK_UPLOAD: return parse<RankUploadResponse>(message);
            case RequestType.RANK_INFO: return parse<RankInfoResponse>(message);
            case RequestType.PVP_BASE_INFO: return parse<PvpBaseInfoResponse>(message);
            case RequestType.PVP_BASE_INFO_UPDATE: return parse<PvpBaseInfoUpdateResponse>(message);
            case RequestType.PVP_SEARCH_INFO: return parse<PvpSearchInfoResponse>(message);
            case RequestType.PVP_SCAN_MORE: return parse<PvpScanMoreResponse>(message);
            case RequestType.PVP_CALC_INFO: return parse<PvpCalcInfoResponse>(message);
            case RequestType.PVP_CONTEST_INFO: return parse<PvpContestInfoResponse>(message);
            case RequestType.PVP_CONTEST_READY: return parse<PvpContestReadyResponse>(message);
            case RequestType.PVP_CONTEST_BATTLE: return parse<PvpContestBattleResponse>(message);
            case RequestType.PVP_CONTEST_CALC: return parse<PvpContestCalcResponse>(message);
            case RequestType.PVP_HISTORY_INFO: return parse<PvpInformationResponse>(message);
            case RequestType.PVP_REVENGE_INFO: return parse<PvpRevengeInfoResponse>(message);
            case RequestType.PVP_REVENGE_CALC: return parse<PvpRevengeCalcResponse>(message);
            case RequestType.PVP_RANK_INFO: return parse<PvpRankInfoResponse>(message);
            case RequestType.PVP_SHOP_INFO: return parse<PvpShopInfoResponse>(message);
            case RequestType.PVP_SHOP_BUY: return parse<GetShopResp2>(message);
            case RequestType.GET_KAKAO_LEADERBOARD: return parse<KakaoLeaderboardResponse>(message);
            case RequestType.SEND_KAKAO_INVITE: return parse<KakaoInviteResponse>(message);
            case RequestType.INVITE_GIFT_KAKO: return parse<InviteKakaoGiftResponse>(message);
            case RequestType.BULLETIN_INFO: return parse<BulletinInfoResponse>(message);
            // All of these are read as CommonResponse, so their handlers get only what that class
            // holds.
            case RequestType.DestoryUser:
            case RequestType.ONLINE_DURATION:
            case RequestType.APPLY_A_FRIEND:
            case RequestType.HANDLE_APPLY:
            case RequestType.SHARED_FACEBOOK:
            case RequestType.REMOVE_FRIEND:
            case RequestType.SEND_MESSAGE:
            case RequestType.ORGANIZE_INTO_TEAM:
            case RequestType.DEATH:
            case RequestType.MODIFY_NAME:
            case RequestType.UPGRADE_GIFT:
            case RequestType.PUSH_TOKEN_TO_SERVER:
            case RequestType.GIVE_GIFT_KAKAO:
            case RequestType.KAKAO_ACCEPT_GIFT_SWITCH:
            case RequestType.GET_KAKAO_GIFT:
            case RequestType.DELETE_USER: return parse<CommonResponse>(message);
            // An unlisted type still gets a reply with status and errorCode, but as the base
            // class, so a handler that expects a subclass will not receive one.
            default: return parse<Response>(message);
        }
    }

    /// <summary>
    /// The new() constraint lets the fallback below build an empty reply of the same class T, which
    /// the handlers can still treat as T.
    /// </summary>
    private static T parse<T>(string message) where T : Response, new()
    {
        T response = null;
        try
        {
            // Only JsonDeserializationException is caught. Any other exception, here or from
            // handleResponse, passes on to the caller.
            response = JsonReader.Deserialize<T>(message);
        }
        catch (JsonDeserializationException e)
        {
            Debug.LogError("Unreadable " + typeof(T).Name + " reply: " + e.Message);
        }
        // Covers both a body that failed to parse and one that read as null. In either case the
        // reply is an ERROR of class T with errorCode BAD_REPLY.
        if (response == null)
        {
            response = new T();
            response.status = Response.ERROR;
            response.errorCode = BAD_REPLY;
            // Returns early, so handleResponse never runs on a made-up reply.
            return response;
        }
        // Server error replies are returned as read, with their own status and errorCode, and
        // handleResponse is not run on them.
        if (response.status != Response.ERROR)
        {
            response.handleResponse();
        }
        return response;
    }

    /// <summary>
    /// BUY_ITEM answers in one of three forms, told apart by data.type: 1 coins (GetShopResp1),
    /// 3 batteries (GetShopResp3), anything else items or pets (GetShopResp2).
    /// </summary>
    private static Response parseShopReply(string message)
    {
        // Stays 0 unless the body has a data object whose type reads as an int. That value is then
        // compared like any other.
        int kind = 0;
        try
        {
            Dictionary<string, object> reply = JsonReader.Deserialize(message) as Dictionary<string, object>;
            object data;
            if (reply != null && reply.TryGetValue("data", out data))
            {
                Dictionary<string, object> fields = data as Dictionary<string, object>;
                object type;
                // Only a boxed int counts. If the reader produced another numeric type or a string
                // such as "1", kind stays 0.
                if (fields != null && fields.TryGetValue("type", out type) && type is int)
                {
                    kind = (int)type;
                }
            }
        }
        catch (JsonDeserializationException)
        {
            // parse below turns the body into an ERROR reply
        }
        // With data.type 3 the reply is checked against TYPE_COIN and then TYPE_BATTERY. Any value
        // matching neither, including the default 0, ends in GetShopResp2.
        if (kind == GetShopResp1.TYPE_COIN)
        {
            return parse<GetShopResp1>(message);
        }
        if (kind == GetShopResp3.TYPE_BATTERY)
        {
            return parse<GetShopResp3>(message);
        }
        // Also the path for an unreadable body, which parse then turns into an ERROR reply of
        // class GetShopResp2.
        return parse<GetShopResp2>(message);
    }

    /// <summary>
    /// GET_DAILY_REWARD: GetDailyRewardRespHandle picks the class from the body's flag and type.
    /// </summary>
    private static Response parseDailyReward(string message)
    {
        Response response = null;
        try
        {
            response = new GetDailyRewardRespHandle().getResponse(message);
        }
        catch (Exception e)
        {
            Debug.LogError("Unreadable daily reward reply: " + e.Message);
        }
        if (response == null)
        {
            // The fallback is a plain Response, because no subclass is known when getResponse
            // fails or returns null.
            response = new Response();
            response.status = Response.ERROR;
            response.errorCode = BAD_REPLY;
            return response;
        }
        // As in parse, handleResponse runs only on a reply not marked ERROR, and only once, before
        // the reply is handed back.
        if (response.status != Response.ERROR)
        {
            response.handleResponse();
        }
        return response;
    }
}
