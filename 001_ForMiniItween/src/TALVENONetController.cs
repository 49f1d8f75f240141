/*
 * Sends the game's HTTP requests and hands each reply back to screen code through Update, which
 * Unity calls once per frame on the main thread. Most public Request methods build a parameter
 * object around the player's ur_id, turn it into a Request with RequestFactory and pass it to the
 * shared HTTP engine. A few leave the work to another controller, and the get variants return the
 * Request unsent so it can go out later through RetryWithRequest. Start registers http_OnReceive
 * with the event center, which wraps every reply in a Task and queues it under a lock. Update runs
 * the queued tasks in order, and TaskHttp_OnReceive logs each reply, refreshes player info and
 * routes it by act. Most acts go to the respondEnd listener taken from the list that
 * RegisterRespondMethod fills, so a screen must register before its reply is handled and delete
 * itself to let the next one take over.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;



public class TALVENONetController : MonoBehaviour {

    /// <summary>
    /// Listeners receive the Response typed as object, so they cast it back before reading act or
    /// its data; the same delegate type serves every act.
    /// </summary>
    public delegate void RespondEnd(object obj);
    /// <summary>
    /// Deferred unit of work: http_OnReceive wraps a reply in one and Update runs it.
    /// </summary>
    public delegate void Task();

    /// <summary>
    /// Shared between SheduleTask and Update; every access takes _queueLock, so a reply can be
    /// queued from the thread that delivers it while Update drains the queue.
    /// </summary>
    private Queue<Task> TaskQueue = new Queue<Task>();
    private object _queueLock = new object();

    /// <summary>
    /// Listeners keyed by act, filled and emptied only through the private overloads below; the
    /// table is created in Start, so those overloads need Start to have run first.
    /// </summary>
    private Dictionary<int, RespondEnd> Dic_RespondEnd;

    private NotifyHttpResponseDelegate _httpResponseDelegate;
    private EventCenter _eventCenter;
    private HttpThread _httpEngine;

    private PlayerController pCtrl;
    private PetDataController pdCtrl;
    /// <summary>
    /// Points at the most recently awakened instance; each Awake overwrites it, so with two
    /// controllers in a scene static callers reach only the later one.
    /// </summary>
    public static TALVENONetController netCtrlInstance;

    /// <summary>
    /// Runs before any Start, so netCtrlInstance is usable early, but pCtrl, _httpEngine and the
    /// other fields set in Start are still null until this object's Start runs.
    /// </summary>
    void Awake() {
        netCtrlInstance = this;
    }

	// Use this for initialization
	void Start () {
        // Copies the shared controllers and the HTTP engine from onApplicationLaunched, which must
        // already hold them when this Start runs; every Request method below relies on pCtrl or
        // _httpEngine set here.
        pCtrl = onApplicationLaunched.playerController;
        pdCtrl = onApplicationLaunched.petController;
        Dic_RespondEnd = new Dictionary<int,RespondEnd>();
        _eventCenter = onApplicationLaunched.eventCenter;
        _httpEngine = onApplicationLaunched.networkEngine.httpEngine;
        // Kept in a field so Destory unregisters the very delegate object registered on the next
        // line.
        _httpResponseDelegate = new NotifyHttpResponseDelegate(http_OnReceive);
        // Replies arrive under EventReceiver.DUNGEONS with the HTTP delegate type; Destory removes
        // the same pairing.
        _eventCenter.registerEvent(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, _httpResponseDelegate);
	}

    /// <summary>
    /// Waiting listeners in registration order; only index 0 is ever moved into respondEnd.
    /// </summary>
    List<RespondEnd> lstResponeEnd = new List<RespondEnd>();
    /// <summary>
    /// Active listener chain read by TaskHttp_OnReceive. It is null when nothing is active, which
    /// each forwarding case checks before invoking; it gains entries only from lstResponeEnd[0] or
    /// through myRespondEnd.
    /// </summary>
    RespondEnd respondEnd;
    /// <summary>
    /// Private wrapper over respondEnd; outside code attaches through RegisterRespondMethod instead.
    /// </summary>
    private event RespondEnd myRespondEnd {
        add {
            respondEnd += value;
        }
        remove {
            respondEnd -= value;
        }
    }
    /// <summary>
    /// Does no handling where the event center delivers the reply; it only captures response in a
    /// closure and queues it, so the real work happens later in Update.
    /// </summary>
    void http_OnReceive(Response response) {
        Task httpTask = delegate {
            TaskHttp_OnReceive(response);
        };
        SheduleTask(httpTask);
    }

    void TaskHttp_OnReceive(Response response) {
        // Only the first listener in lstResponeEnd is ever attached here, and only while respondEnd is
        // empty; later registrations stay in the list until earlier ones are deleted and a new
        // reply arrives.
        if (lstResponeEnd.Count > 0 && respondEnd == null) {
            respondEnd += lstResponeEnd[0];
        }
        // Every reply is logged in full as JSON before any routing, whatever its act.
        TALVENO.Log("##==" + JsonFx.Json.JsonWriter.Serialize(response));
        ExceptionResponse ex = response as ExceptionResponse;
        // Runs for every act, including 303, 118, 126 and 129, which skip respondEnd, and before
        // the listener sees the reply; it needs SQYUIPlayer.playerInstanse to be set.
        SQYUIPlayer.playerInstanse.freshPlayerInfo();
        // Of all the listed cases only 303, 126, 129 and 118 do something different; every other
        // listed case has the same body as default. For example, act 408 and an unlisted act 999
        // both end as respondEnd(response).
        switch (response.act) {
            case 299:
                // A null respondEnd means no listener was registered when this reply ran, and the
                // reply is then dropped without error.
                if (null != respondEnd) {
                    respondEnd(response);
                }
                break;
            case 304:
                if (null != respondEnd) {
                    respondEnd(response);
                }
                break;
            case 305:
                if (null != respondEnd) {
                    respondEnd(response);
                }
                break;
            case 306:
                if (null != respondEnd) {
                    respondEnd(response);
                }
                break;
            case 307:
                if (null != respondEnd) {
                    respondEnd(response);
                }
                break;
            case 308:
                if (null != respondEnd) {
                    respondEnd(response);
                }
                break;
            case 309:
                if (null != respondEnd) {
                    respondEnd(response);
                }
                break;
            // 303 only hides the connecting view and is not forwarded to respondEnd.
            case 303:
                Conntecting.HiddenView();
                break;
            case 310:
                if (null != respondEnd) {
                    respondEnd(response);
                }
                break;
            case 301:
                if (null != respondEnd) {
                    respondEnd(response);
                }
                break;
            case 300:
                if (null != respondEnd) {
                    respondEnd(response);
                }
                break;
            case 200:
                if (null != respondEnd) {
                    respondEnd(response);
                }
                break;
            case 206:
                if (null != respondEnd) {
                    respondEnd(response);
                }
                break;
            case 207:
                if (null != respondEnd) {
                    respondEnd(response);
                }
                break;
            case 201:
                if (null != respondEnd) {
                    respondEnd(response);
                }
                break;
            case 302:
                if (null != respondEnd) {
                    respondEnd(response);
                }
                break;
            case 122:
                if (null != respondEnd) {
                    respondEnd(response);
                }
                break;
            case 123:
                if (null != respondEnd) {
                    respondEnd(response);
                }
                break;
            // 126 and 129 bypass respondEnd and go to the mission controller. They differ only in bSecret,
            // which is false for 126 and true for 129, and it must be set before
            // showMissionRewardComplete reads the reply.
            case 126:
                TALVENOMissionController.getInstance().missionRewardResponse = response;
                TALVENOMissionController.getInstance().bSecret = false;
                TALVENOMissionController.getInstance().showMissionRewardComplete();
                break;
            case 129:
                TALVENOMissionController.getInstance().missionRewardResponse = response;
                TALVENOMissionController.getInstance().bSecret = true;
                TALVENOMissionController.getInstance().showMissionRewardComplete();
                break;

            case 112:
                if (null != respondEnd) {
                    respondEnd(response);
                }
                break;
            case 113:
                if (null != respondEnd) {
                    respondEnd(response);
                }
                break;
            case 109:
                if (null != respondEnd) {
                    respondEnd(response);
                }
                break;
            case 216:
                if (null != respondEnd) {
                    respondEnd(response);
                }
                break;
            case 213:
                if (null != respondEnd) {
                    respondEnd(response);
                }
                break;

            case 103:
                if (null != respondEnd) {
                    respondEnd(response);
                }
                break;
            case 105:
                if (null != respondEnd) {
                    respondEnd(response);
                }
                break;
            case 1001:
                if (null != respondEnd) {
                    respondEnd(response);
                }
                break;
            case 1000:
                if (null != respondEnd) {
                    respondEnd(response);
                }
                break;
            case 1002:
                if (null != respondEnd) {
                    respondEnd(response);
                }
                break;
            case 710:
                if (null != respondEnd) {
                    respondEnd(response);
                }
                break;
            case 712:
                if (null != respondEnd) {
                    respondEnd(response);
                }
                break;
            case 1010:
                if (null != respondEnd) {
                    respondEnd(response);
                }
                break;
            case 1011:
                if (null != respondEnd) {
                    respondEnd(response);
                }
                break;
            case 1012:
                if (null != respondEnd) {
                    respondEnd(response);
                }
                break;
            case 400:
                if (null != respondEnd) {
                    respondEnd(response);
                }
                break;
            case 401:
                if (null != respondEnd) {
                    respondEnd(response);
                }
                break;
            // 118 is not forwarded to respondEnd. It only refreshes the daily reward count, and only when
            // part one and its main view both exist.
            case 118:
                if (null != TALVENOPart1Controller.part1Instance && null != TALVENOPart1Controller.part1Instance.csMainView) {
                    TALVENOPart1Controller.part1Instance.csMainView.updateDailyRewardCount();
                }
                break;
            case 408:
                if (null != respondEnd) {
                    respondEnd(response);
                }
                break;

            // Any act not listed also reaches respondEnd, so a new code needs a case only if it must be
            // handled differently.
            default:
                if (null != respondEnd) {
                    respondEnd(response);
                }
                break;
        }
    }

    /// <summary>
    /// Fire and forget: the method returns right after sendHttpRequest, and the reply comes back
    /// later through http_OnReceive to whichever listener is active at that time.
    /// </summary>
    public void RequestHelpFriendList() {
        CommonParam param = new CommonParam(pCtrl.ur_id);
        Request request = RequestFactory.instanceHttpRequest(RequestType.GET_ASSISTANT, param);
        _httpEngine.sendHttpRequest(request);
    }

    /// <summary>
    /// Builds two parallel arrays, pet ids and pet numbers, from the chosen team's filled slots in
    /// slot order, followed by the helper pet. With slots 0, 1 and 3 filled by pets a, b and d and
    /// helper h, pid is [a, b, d, h] and pnumber matches it position for position.
    /// </summary>
    public void RequestEnterDungones(SubDungeons subDungeouns,int isSpec) {
        BattleRequestParam param = null;
        List<int> pid = new List<int>();
        List<int> pnumber = new List<int>();
        PetTeam t = null;
        // mPetTeamIndex is read as 1-based here: 1 picks myTeams[0] and 4 picks myTeams[3].
        if (TALVENODataManager.getInstance().mPetTeamIndex >= 0 && TALVENODataManager.getInstance().mPetTeamIndex <= 4) {
            t = pdCtrl.myTeams[TALVENODataManager.getInstance().mPetTeamIndex - 1];
        }
        // Visits slot indexes 0 through TEAM_MEMBER_COUNT; a slot whose getMember result is null
        // adds nothing to either list, so both lists always stay the same length.
        for (int i = 0; i < Consts.TEAM_MEMBER_COUNT + 1; i++) {
            Pet cp = t.getMember(i);
            if (null != cp) {
                pid.Add(cp.id);
                pnumber.Add(cp.number);
            }
        }
        // The helper is appended after the loop, so it is always the last entry of both arrays;
        // mHelperPet must be set before this call.
        pid.Add(TALVENODataManager.getInstance().mHelperPet.id);
        pnumber.Add(TALVENODataManager.getInstance().mHelperPet.number);
        // Any isSpec other than 0 selects getSpecFloorId, not only 1.
        if (isSpec == 0)
        {
            param = new BattleRequestParam(pCtrl.ur_id, subDungeouns.getFloorId(), pid.ToArray(), pnumber.ToArray());
        }
        else
        {
            param = new BattleRequestParam(pCtrl.ur_id, subDungeouns.getSpecFloorId(), pid.ToArray(), pnumber.ToArray());
        }
        Request request = RequestFactory.instanceHttpRequest(RequestType.GET_BATTLE_INFO, param);
        _httpEngine.sendHttpRequest(request);
    }

    /// <summary>
    /// Builds the same WIN_BATTLE request as getRequestCompeleteDungones and sends it at once, so a
    /// change to one should be mirrored in the other. Battle data comes from TemporyData as it
    /// stands at call time, with battlePetStatics turned into an array when the param is built.
    /// </summary>
    public void RequestCompeleteDungones(SubDungeons subDungeouns,int aim_id,int flag,int isSpec) {
        WinBattleParam param = null;
        TemporyData td = TemporyData.getInstance();
        if (isSpec == 0)
        {
            param = new WinBattleParam(pCtrl.ur_id, subDungeouns.getFloorId(), aim_id, flag, td.autoBattle, td.battlePetStatics.ToArray(), td.statictisParam);
        }
        else
        {
            param = new WinBattleParam(pCtrl.ur_id, subDungeouns.getSpecFloorId(), aim_id, flag, td.autoBattle, td.battlePetStatics.ToArray(), td.statictisParam);
        }
       
        Request request = RequestFactory.instanceHttpRequest(RequestType.WIN_BATTLE, param);
        _httpEngine.sendHttpRequest(request);
    }

    /// <summary>
    /// Returns the request without sending it, so the caller can hold it and resend the same object
    /// through RetryWithRequest.
    /// </summary>
    public Request getRequestCompeleteDungones(SubDungeons subDungeouns, int aim_id, int flag, int isSpec)
    {
        WinBattleParam param = null;
        TemporyData td = TemporyData.getInstance();
        if (isSpec == 0)
        {
            param = new WinBattleParam(pCtrl.ur_id, subDungeouns.getFloorId(), aim_id, flag, td.autoBattle, td.battlePetStatics.ToArray(), td.statictisParam);
        }
        else
        {
            param = new WinBattleParam(pCtrl.ur_id, subDungeouns.getSpecFloorId(), aim_id, flag, td.autoBattle, td.battlePetStatics.ToArray(), td.statictisParam);
        }
        return RequestFactory.instanceHttpRequest(RequestType.WIN_BATTLE, param);
    }

    /// <summary>
    /// Unlike the dungeon-complete requests, this takes no spec flag and always uses getFloorId.
    /// </summary>
    public void RequestQuickWin(SubDungeons subDungeouns,int aim_id,int flag) {
        QuickWinParam param = new QuickWinParam(pCtrl.ur_id, subDungeouns.getFloorId(), aim_id, flag);
        Request request = RequestFactory.instanceHttpRequest(RequestType.QUICK_WIN, param);
        _httpEngine.sendHttpRequest(request);
    }

    /// <summary>
    /// pets holds four or five entries (the fifth slot opens with GiftBattle.openFivePet); a missing
    /// fifth is sent as 0.
    /// </summary>
    public void RequestChangeTeam(int teamid, int teamtype, int[] pets, int gs) {
        OrganizeTeamParam param = new OrganizeTeamParam(pCtrl.ur_id, teamid, pets[0], pets[1], pets[2], pets[3], pets.Length > 4 ? pets[4] : 0, gs);
        // team_type is set after construction because the constructor call here takes no team
        // type.
        param.team_type = teamtype;
        Request request = RequestFactory.instanceHttpRequest(RequestType.ORGANIZE_INTO_TEAM, param);
        _httpEngine.sendHttpRequest(request);
    }

    /// <summary>
    /// Sends nothing itself; gift study and removal are left entirely to pCtrl.giftController.
    /// </summary>
    public void RequestStudyGift(int giftID) {
        pCtrl.giftController.prepareUpgradeGift(giftID);
    }

    public void RequestRemoveGift() {
        pCtrl.giftController.removeGift();
    }

    /// <summary>
    /// Paired with getRequestEvolution, which builds the identical PET_EVOLUTION request but
    /// returns it unsent.
    /// </summary>
    public void RequestEvolution(int petId, int[] mat) {
        PetEvolutionParam param = new PetEvolutionParam(pCtrl.ur_id, petId, mat);
        Request request = RequestFactory.instanceHttpRequest(RequestType.PET_EVOLUTION, param);
        _httpEngine.sendHttpRequest(request);
    }

    public Request getRequestEvolution(int petId, int[] mat)
    {
        PetEvolutionParam param = new PetEvolutionParam(pCtrl.ur_id, petId, mat);
        return RequestFactory.instanceHttpRequest(RequestType.PET_EVOLUTION, param);
    }

    public void RequestStudySkill(int pet_id, int skill_id) {
        SkillLearnParam param = new SkillLearnParam(pCtrl.ur_id, pet_id, skill_id);
        Request request = RequestFactory.instanceHttpRequest(RequestType.SKILL_LEARN, param);
        _httpEngine.sendHttpRequest(request);
    }

    public void RequestUpgradeSkill(int pet_id, int[] skill_ids) {
        SkillUpgradeParam param = new SkillUpgradeParam(pCtrl.ur_id, pet_id, skill_ids);
        Request request = RequestFactory.instanceHttpRequest(RequestType.SKILL_UPGRADE, param);
        _httpEngine.sendHttpRequest(request);
    }

    /// <summary>
    /// Leaves the sale to pdCtrl.prepareSell; no request is built here.
    /// </summary>
    public void RequestSellPet(int[] petsId) {
        pdCtrl.prepareSell(petsId);
    }

    public void RequestSendPresentWith(int weID,string msg) {
        SendMsgParam param = new SendMsgParam(pCtrl.ur_id, weID, msg);
        Request request = RequestFactory.instanceHttpRequest(RequestType.SEND_MESSAGE, param);
        _httpEngine.sendHttpRequest(request);
    }

    public void RequestRecover() {
        CommonParam param = new CommonParam(pCtrl.ur_id);
        Request request = RequestFactory.instanceHttpRequest(RequestType.RECOVERY_MANA, param);
        _httpEngine.sendHttpRequest(request);
    }
    //TAOBAO,//淘宝充值
    public void RequestTaoBao(string content) {
        Request request = RequestFactory.instanceHttpRequest(RequestType.TAOBAO, new TaobaoParam(pCtrl.ur_id, content));
        _httpEngine.sendHttpRequest(request);
    }

    public void RequesPPLogin(string token_key) {
        Request request = RequestFactory.instanceHttpRequest(RequestType.PPLONGIN,new PPParam(token_key));
        _httpEngine.sendHttpRequest(request);
    }

    /// <summary>
    /// These shop and auction requests read ur_id through onApplicationLaunched.playerController,
    /// the source Start copied into pCtrl, and they read it fresh on each call.
    /// </summary>
    public void Init_Merchant()
    {
        Request request = RequestFactory.instanceHttpRequest(RequestType.SECRET_SHOP_ITEM_LIST_FREE, new CommonParam(onApplicationLaunched.playerController.ur_id));
        _httpEngine.sendHttpRequest(request);
    }
    public void Refresh_Merchant()
    {
        Request request = RequestFactory.instanceHttpRequest(RequestType.SECRET_SHOP_ITEM_LIST_BYPAY, new CommonParam(onApplicationLaunched.playerController.ur_id));
        _httpEngine.sendHttpRequest(request);
    }
    public void Buy_Merchant(int ItemID)
    {
        Request request = RequestFactory.instanceHttpRequest(RequestType.SECRET_SHOP_BUY_ITEM, new BuySecretItemParam(onApplicationLaunched.playerController.ur_id, ItemID));
        _httpEngine.sendHttpRequest(request);
    }
    public void Buy91ToStone(string order, string userName)
    {
        Request request = RequestFactory.instanceHttpRequest(RequestType.CASH_TO_91, new Cash91Param(onApplicationLaunched.playerController.ur_id, order, userName));
        _httpEngine.sendHttpRequest(request);
    }
    public void AuctionShop()
    {
        Request request = RequestFactory.instanceHttpRequest(RequestType.GET_AUCTION_LIST, new CommonParam(onApplicationLaunched.playerController.ur_id));
        _httpEngine.sendHttpRequest(request);
    }

    /// <summary>
    /// Price and cashType go out as given; nothing here checks them against the player's funds.
    /// </summary>
    public void AuctionBuy(int ItemID, int Price, int cashType)
    {
        Request request = RequestFactory.instanceHttpRequest(RequestType.RISE_AUCTION, new RiseAuctionParam(onApplicationLaunched.playerController.ur_id, ItemID, Price, cashType));
        _httpEngine.sendHttpRequest(request);
    }





    /// <summary>
    /// Leaves bottle use to BatteryController; nothing is sent from this class.
    /// </summary>
    public void RequestUsePowerBottle(int bottleNumber)
    {
        BatteryController.getInstance().useBattery(bottleNumber);
    }
    //Modify Name and Awater
    public void RequestChangeAvatarAndNickName(int AvatarIndex, string name)
    {
        // ModifyNameParam takes the name before the avatar index, the reverse of this method's
        // parameter order.
        Request request = RequestFactory.instanceHttpRequest(RequestType.MODIFY_NAME, new ModifyNameParam(this.pCtrl.ur_id, name, AvatarIndex));
        this._httpEngine.sendHttpRequest(request);
    }
    //扩充玩家随身献品容量
    public void RequestExtendPetBoxNumber()
    {
        Request request = RequestFactory.instanceHttpRequest(RequestType.EXTENED_BOX, new CommonParam(pCtrl.ur_id));
        _httpEngine.sendHttpRequest(request);

    }
    /// <summary>
    /// 发送好友请求，安卓暂定通过玩家ID 添加好友
    /// </summary>
    public void RequestAddFriend(int afriendId)
    {
        Request request = RequestFactory.instanceHttpRequest(RequestType.APPLY_A_FRIEND, new ApplyAFriendParam(pCtrl.ur_id, afriendId));
        _httpEngine.sendHttpRequest(request);
    }
    /// <summary>
    /// iOS添加
    /// 好友请求，通过玩家ID和口令进行添加
    /// type为1时表示通过好友请求发送者的玩家ID和口令添加好友，类型为2时表示玩家将请求转移出去，玩家亲手输入对方ID和口令来添加自己为好友
    /// </summary>
    public void RequestAddFriend(string afriendId, int type)
    {
        // Differs from the int overload by carrying the id as text plus type; both post
        // APPLY_A_FRIEND.
        Request request = RequestFactory.instanceHttpRequest(RequestType.APPLY_A_FRIEND, new ApplyAFriendParam(pCtrl.ur_id, afriendId, type));
        _httpEngine.sendHttpRequest(request);
    }
    //请求刷新返回实时排名
    public void RequestFreshTeamRank(int teamType, int score)
    {
        Request request = RequestFactory.instanceHttpRequest(RequestType.GET_YOUR_RANK, new RealTimeRankParam(pCtrl.ur_id, teamType, score));
        _httpEngine.sendHttpRequest(request);
    }

    //请求商店促销信息
    public void RequestShopOnSale()
    {
        // Besides ur_id, the param carries AccountManager's PlatformId, read at call time.
        Request request = RequestFactory.instanceHttpRequest(RequestType.SHOP_ON_SALE, new ShopOnSaleParam(pCtrl.ur_id, AccountManager.getInstance().PlatformId));
        _httpEngine.sendHttpRequest(request);
    }
    //验证苹果内购
    public void RequestCheckProductWithRecepit(string recepit, string productID)
    {
        Request request = RequestFactory.instanceHttpRequest(RequestType.CASH_TO_APPSTONE, new CashToAppStoneParam(pCtrl.ur_id, recepit, productID));
        _httpEngine.sendHttpRequest(request);
    }
    //重试nuihttp 请求
    public void RetryWithRequest(Request request)
    {
        // Resends a Request as is, for example one kept from getRequestCompeleteDungones or
        // getRequestEvolution; nothing is rebuilt, so the player and battle data are those
        // captured when it was made.
        _httpEngine.sendHttpRequest(request);
    }
    //重设技能
    public void RequestResetPetSkill(int petId, int skIndex)
    {
        Request request = RequestFactory.instanceHttpRequest(RequestType.REMOVE_NEG_SKILL, new RemoveNegSkillParam(pCtrl.ur_id, petId, skIndex));
        _httpEngine.sendHttpRequest(request);
    }
    //超级进化
    public void RequestSuperEVO(int _targetID,List<int> _foodList)
    {
        // This param is built from the target and the food list only; no ur_id is passed in from
        // this class.
        Request request = RequestFactory.instanceHttpRequest(RequestType.SUPER_EVO, new RequestSuperEVO(_targetID,_foodList));
        _httpEngine.sendHttpRequest(request);
    }

    #region daily mission
      //每日任务
    //请求每日任务状态
    public void RequestDayMissionState()
    {
        // RequestOnlyWithPlayerID and RequestWithOneInt get no ur_id from here, so any player id
        // they carry comes from their own code.
        Request request = RequestFactory.instanceHttpRequest(RequestType.DAYMISSION_STATE, new RequestOnlyWithPlayerID());
        _httpEngine.sendHttpRequest(request);
    }
    //请求每日任务奖励
    public void RequestDayMissionPrize(int index)
    {
        Request request = RequestFactory.instanceHttpRequest(RequestType.DAYMISSION_PRIZE, new RequestWithOneInt(index));
        _httpEngine.sendHttpRequest(request);
    }
    #endregion
    #region Team Rank
    //请求排名列表
    public void RequestRankList()
    {
        Request request = RequestFactory.instanceHttpRequest(RequestType.RANK_LIST, new RequestOnlyWithPlayerID());
        _httpEngine.sendHttpRequest(request);
    }
    //上传排名数据
    public void UploadRankInfo()
    {
        // RankUploadInfo is built with no arguments, so whatever it uploads is gathered by that
        // class when it is constructed.
        Request request = RequestFactory.instanceHttpRequest(RequestType.RANK_UPLOAD, new RankUploadInfo());
        _httpEngine.sendHttpRequest(request);
    }

    //请求排名信息
    public void RequestRankInfo(int type)
    {
        Request request = RequestFactory.instanceHttpRequest(RequestType.RANK_INFO, new RequestWithOneInt(type));
        _httpEngine.sendHttpRequest(request);
    }
    #endregion
    //请求商店物品
    public void RequestBuyShopItem(int itemId, int count)
    {
        Request request = RequestFactory.instanceHttpRequest(RequestType.BUY_ITEM, new ShopParam(pCtrl.ur_id, itemId, count));
        _httpEngine.sendHttpRequest(request);
    }

    //请求pvp基本信息
    public void RequestPVPBaseInfo()
    {
        // Uses the first PVP team, falling back to myTeams[0] when it is null or its team_id is 0
        // or below.
        PetTeam t = onApplicationLaunched.petController.pvpTeam[0];
        if ((null == t) || (t.team_id <= 0))
        {
            t = onApplicationLaunched.petController.myTeams[0];
        }
        // Values are positional: level, team gs, icon. With level 30, gs 5200 and icon 7, the list
        // is [30, 5200, 7], sent together with ur_name.
        List<int> param = new List<int>();
        param.Add(onApplicationLaunched.playerController.ur_level);
        param.Add(t.getTeamGs());
        param.Add(onApplicationLaunched.playerController.ur_icon);
        Request request = RequestFactory.instanceHttpRequest(RequestType.PVP_BASE_INFO, new RequestWithIntArrString(param, onApplicationLaunched.playerController.ur_name));
        _httpEngine.sendHttpRequest(request);
    }

    public void RequestPVPBaseInfoUpdate()
    {
        PetTeam t = onApplicationLaunched.petController.pvpTeam[0];
        if ((null == t) || (t.team_id <= 0))
        {
            t = onApplicationLaunched.petController.myTeams[0];
        }
        // Same team choice as RequestPVPBaseInfo, but only level and gs are sent, so the list has
        // two entries, not three.
        List<int> param = new List<int>();
        param.Add(onApplicationLaunched.playerController.ur_level);
        param.Add(t.getTeamGs());
        Request request = RequestFactory.instanceHttpRequest(RequestType.PVP_BASE_INFO_UPDATE, new RequestWithIntArrString(param, onApplicationLaunched.playerController.ur_name));
        _httpEngine.sendHttpRequest(request);
    }

    public void RequestKakaoSwitch()
    {
        Request request = RequestFactory.instanceHttpRequest(RequestType.KAKAO_ACCEPT_GIFT_SWITCH, new CommonParam(pCtrl.ur_id));
        _httpEngine.sendHttpRequest(request);
    }

    //请求报名pvp
    public void RequestPVPCalcInfo(int[] param)
    {
        // The caller's array is passed through unchanged, so its layout is set by the caller.
        Request request = RequestFactory.instanceHttpRequest(RequestType.PVP_CALC_INFO, new RequestWithIntArray(param));
        _httpEngine.sendHttpRequest(request);
    }
    //请求好友对战
    public void RequestPVPFriendCalc(int[] param)
    {
        Request request = RequestFactory.instanceHttpRequest(RequestType.PVP_CONTEST_CALC, new RequestWithIntArray(param));
        _httpEngine.sendHttpRequest(request);
    }
    //请求复仇战
    public void RequestPVPRevengeCalc(int[] param)
    {
        Request request = RequestFactory.instanceHttpRequest(RequestType.PVP_REVENGE_CALC, new RequestWithIntArray(param));
        _httpEngine.sendHttpRequest(request);
    }


    //请求kakao reward
    public void RequestGetKakaoGift(int who, bool isAll)
    {
        Request request = RequestFactory.instanceHttpRequest(RequestType.GET_KAKAO_GIFT, new GetKakaoGiftParam(pCtrl.ur_id, who, isAll));
        _httpEngine.sendHttpRequest(request);
    }
    //请求发送kakao好友请求
    public void RequestSendKakaoInvite(string kakaoId, string myKakaoId)
    {
        // The param receives the second argument before the first, the reverse of this method's
        // parameter order.
        Request request = RequestFactory.instanceHttpRequest(RequestType.SEND_KAKAO_INVITE, new SendInviteParam(pCtrl.ur_id, myKakaoId, kakaoId));
        _httpEngine.sendHttpRequest(request);
    }

    //扩充神宠装备狼牙装备栏
    public void RequestExtendPassiveSlot(int petId)
    {
        Request request = RequestFactory.instanceHttpRequest(RequestType.EXTEND_PET_SLOT, new AddNegSlotParam(pCtrl.ur_id, petId));
        _httpEngine.sendHttpRequest(request);
    }
    /// <summary>
    /// iOS  请求连续登录奖励
    /// </summary>
    public void RequestContinuousDayReward()
    {
        Request request = RequestFactory.instanceHttpRequest(RequestType.ADDUP_REWARD, new CommonParam(pCtrl.ur_id));
        _httpEngine.sendHttpRequest(request);
    }

    public void RequestGetLimitedTimeEvent()
    {
        Debug.LogError("test Http resquest for limited time event");
        Request request = RequestFactory.instanceHttpRequest(RequestType.LIMITED_TIME_EVENT, new CommonParam(pCtrl.ur_id));
        _httpEngine.sendHttpRequest(request);
    }

    public void RequestGetMonthlyReward()
    {
        Debug.LogError("test Http resquest for Monthly Reward");
        Request request = RequestFactory.instanceHttpRequest(RequestType.MONTHLY_REWARD, new CommonParam(pCtrl.ur_id));
        _httpEngine.sendHttpRequest(request);
    }

    //验证苹果 限时活动 内购
    public void RequestCheckLimitedTimePurchaseWithRecepit(string recepit, string productID)
    {
        Debug.Log("KAI send request RequestCheckLimitedTimePurchaseWithRecepit LIMITED: " + RequestType.LIMITED_TIME_EVENT);

        // Uses the same receipt param type as RequestCheckProductWithRecepit but posts
        // LIMITED_TIME_PURCHASE.
        Request request = RequestFactory.instanceHttpRequest(RequestType.LIMITED_TIME_PURCHASE, new CashToAppStoneParam(pCtrl.ur_id, recepit, productID));
        _httpEngine.sendHttpRequest(request);
    }

    public void RequestBulletinInfo()
    {
        Request request = RequestFactory.instanceHttpRequest(RequestType.BULLETIN_INFO,new RequestOnlyWithPlayerID());
        _httpEngine.sendHttpRequest(request);
    }
    //请求分享facebook奖励
    public void RequestShareFacebookReward() {
        Request request = RequestFactory.instanceHttpRequest(RequestType.SHARED_FACEBOOK, new CommonParam(pCtrl.ur_id));
        _httpEngine.sendHttpRequest(request);
    }

    /// <summary>
    /// Adds to the candidate list only. The listener becomes active when TaskHttp_OnReceive next
    /// finds respondEnd empty and this is the first entry.
    /// </summary>
    public void RegisterRespondMethod(RespondEnd aMethod) {
        lstResponeEnd.Add(aMethod);
    }

    private void RegisterRespondMethod(int act, RespondEnd aMethod) {
        // Dictionary.Add throws ArgumentException when act already has a listener, so each act
        // holds one; Dic_RespondEnd exists only after Start.
        Dic_RespondEnd.Add(act, aMethod);
    }

    /// <summary>
    /// Removes the method from the active chain and from the waiting list, so on the next reply the
    /// new first entry, if any, is promoted. Removing a method that is in neither does nothing.
    /// List.Remove drops only the first match, so a method registered twice stays listed once.
    /// </summary>
    public void DeleteRespondEventMethod(RespondEnd aMethod) {
        respondEnd -= aMethod;
        lstResponeEnd.Remove(aMethod);
    }

    private void DeleteRespondEventMethodWithKey(int act) {
        // Dictionary.Remove returns false and changes nothing for an act that has no entry.
        Dic_RespondEnd.Remove(act);
    }

    /// <summary>
    /// Unity calls OnDestroy, not this name, so the owner has to call Destory itself; until then
    /// replies keep being queued for this object.
    /// </summary>
    public void Destory() {
        _eventCenter.unRegisterEvent(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, _httpResponseDelegate);
    }

	// Update is called once per frame
	void Update () {
        // Runs at most one queued task per frame, so three replies that arrive together are
        // handled over three frames, in arrival order. The task runs while the lock is held, so
        // SheduleTask on another thread waits for it; a task that queues more work on this thread
        // re-enters the lock, which Monitor allows.
        lock (_queueLock)
        {
            if (TaskQueue.Count > 0)
            {
                Task newTask = TaskQueue.Dequeue();
                newTask();
            }
        }
	}
    /// <summary>
    /// Enqueue order is the order Update will run tasks, so replies are handled first in, first
    /// out.
    /// </summary>
    void SheduleTask(Task newTask)
    {
        lock (_queueLock)
        {
            TaskQueue.Enqueue(newTask);
        }
    }
}
