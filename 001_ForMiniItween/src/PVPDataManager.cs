// PVP data of the player: the PVP tables, the player's standing, the opponent chosen for the next battle, and the PVP requests and their replies.
using System.Collections.Generic;
using UnityEngine;
using JsonFx.Json;

public class PVPDataManager
{
    public delegate void PVPCallBack();

    private static PVPDataManager _instance;

    /// <summary>
    /// Opponent that PVPSystem picked; PvpManager starts the battle against it.
    /// </summary>
    public static LeaderboardItem PVPBattleData;

    /// <summary>
    /// Honour levels by level number (PVPLevel table).
    /// </summary>
    public static Dictionary<int, PVPLevelInfo> levelInfo;

    /// <summary>
    /// Score ranges of the honour levels (PVPScoreInfo table), lowest first.
    /// </summary>
    public static List<PVPLevelInfo> scoreInfo;

    /// <summary>
    /// Honour earned by ranking band (PVPRankInfo table).
    /// </summary>
    public static List<PVPRankConfig> rankConfig;

    /// <summary>
    /// Messages a player can leave after a fight (PVPCalcMsg table).
    /// </summary>
    public static List<PVPCalcMsgData> calcMsg;

    /// <summary>
    /// True while the PVP battle is a help battle: the player's first PVP fight, which the guide
    /// leads and which ends with PVP_FINISH instead of a result request.
    /// </summary>
    public bool IsPvPHelp;

    public PVPBaseInfo baseInfo;
    public PVPSearchInfo searchInfo;
    public PVPScanPet scanPet;
    public PVPReadyData readyInfo;
    public PVPCalcData calcInfo;
    public PVPRankInfo rankInfo;
    public PVPContestInfo contestInfo;
    public PVPShopData shopInfo;
    public PVPShopBuyInfo buyInfo;

    private static bool registered;
    private readonly object dataLock = new object();
    private readonly ReplyQueue<PVPCallBack> replies = new ReplyQueue<PVPCallBack>();
    private int revengePlayer = -1;
    private List<int> shopBuy;

    public static PVPDataManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PVPDataManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Reads the PVP tables (once) and starts listening to the PVP replies (once).
    /// </summary>
    public static void Init()
    {
        if (levelInfo == null)
        {
            InstanceOnce tables = InstanceOnce.St_Self;
            levelInfo = new Dictionary<int, PVPLevelInfo>();
            foreach (PVPLevelInfo info in ReadTable<PVPLevelInfo>(tables == null ? null : tables.text_PvpLevel))
            {
                levelInfo[info.level] = info;
            }
            scoreInfo = ReadTable<PVPLevelInfo>(tables == null ? null : tables.text_PvpScore);
            scoreInfo.Sort((a, b) => a.minScore.CompareTo(b.minScore));
            rankConfig = ReadTable<PVPRankConfig>(tables == null ? null : tables.text_PvpRank);
            calcMsg = ReadTable<PVPCalcMsgData>(tables == null ? null : tables.text_PvpCalcMsg);
        }
        if (!registered && onApplicationLaunched.eventCenter != null)
        {
            registered = true;
            onApplicationLaunched.eventCenter.registerEvent(DelegateType.HTTP_DELEGATE, EventReceiver.PVP, new NotifyHttpResponseDelegate(Instance.replies.Add));
        }
    }

    private static List<T> ReadTable<T>(TextAsset text)
    {
        List<T> rows = new List<T>();
        if (text == null)
        {
            Debug.LogWarning("Loss PVP Data!");
            return rows;
        }
        foreach (string line in TableReader.Lines(text.bytes))
        {
            try
            {
                T row = JsonReader.Deserialize<T>(line);
                if (row != null)
                {
                    rows.Add(row);
                }
            }
            catch (JsonDeserializationException)
            {
                Debug.LogError(line);
            }
        }
        return rows;
    }

    /// <summary>
    /// The honour level of a score: the PVPScoreInfo row whose range holds it; a score past the
    /// last row has the last level, one before the first row the first level (0 with no table).
    /// </summary>
    public static int GetHonorLevel(int score)
    {
        if (scoreInfo == null || scoreInfo.Count == 0)
        {
            return 0;
        }
        PVPLevelInfo level = scoreInfo[0];
        foreach (PVPLevelInfo info in scoreInfo)
        {
            if (score >= info.minScore)
            {
                level = info;
            }
            if (score <= info.maxScore)
            {
                break;
            }
        }
        return level.level;
    }

    /// <summary>
    /// The honour a ranking earns: the band of PVPRankInfo holding it (a band with maxRank below 0
    /// is open at the bottom); no band, or no ranking (below 1), earns 0.
    /// </summary>
    public static int GetRankHonor(int ranking)
    {
        if (rankConfig == null || ranking < 1)
        {
            return 0;
        }
        foreach (PVPRankConfig config in rankConfig)
        {
            if (ranking >= config.minRank && (config.maxRank < 0 || ranking <= config.maxRank))
            {
                return config.addHonor;
            }
        }
        return 0;
    }

    /// <summary>
    /// The text of a result message, empty for an unknown id.
    /// </summary>
    public static string GetCalcMsg(int id)
    {
        if (calcMsg != null)
        {
            foreach (PVPCalcMsgData msg in calcMsg)
            {
                if (msg.id == id)
                {
                    return msg.txt;
                }
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// The result messages offered after a fight of this kind (a revenge offers those of a win or
    /// a loss).
    /// </summary>
    public static List<PVPCalcMsgData> GetCalcMsgs(EPVPCalcMsgType type)
    {
        if (type == EPVPCalcMsgType.RevengeWin)
        {
            type = EPVPCalcMsgType.Win;
        }
        else if (type == EPVPCalcMsgType.RevengeLose)
        {
            type = EPVPCalcMsgType.Lose;
        }
        List<PVPCalcMsgData> list = new List<PVPCalcMsgData>();
        if (calcMsg != null)
        {
            foreach (PVPCalcMsgData msg in calcMsg)
            {
                if (msg.type == type)
                {
                    list.Add(msg);
                }
            }
        }
        return list;
    }

    #region requests

    private static void Send(RequestType type, object param, PVPCallBack callBack)
    {
        Init();
        Instance.replies.Wait(type, callBack);
        Request request = RequestFactory.instanceHttpRequest(type, param);
        onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(request);
    }

    /// <summary>
    /// Looks for an opponent. search is true for a search from the main view, false for a new
    /// search from the ready view.
    /// </summary>
    public static void RequestPVPSearchInfo(PVPCallBack callBack, bool search)
    {
        Send(RequestType.PVP_SEARCH_INFO, new RequestWithIntArray(new int[] { search ? 1 : 0 }), callBack);
    }

    /// <summary>
    /// Leaves the opponent found without fighting.
    /// </summary>
    public static void RequestPVPReadyBack()
    {
        Instance.searchInfo = null;
        Send(RequestType.PVP_READY_BACK, new RequestOnlyWithPlayerID(), null);
    }

    /// <summary>
    /// Uncovers the opponent's pet at place index.
    /// </summary>
    public static void RequestPVPScanMore(PVPCallBack callBack, int index)
    {
        Send(RequestType.PVP_SCAN_MORE, new RequestWithIntArray(new int[] { index }), callBack);
    }

    public static void RequestPVPRankInfo(PVPCallBack callBack)
    {
        Send(RequestType.PVP_RANK_INFO, new RequestOnlyWithPlayerID(), callBack);
    }

    public static void RequestPVPShopInfo(PVPCallBack callBack)
    {
        Send(RequestType.PVP_SHOP_INFO, new RequestOnlyWithPlayerID(), callBack);
    }

    /// <summary>
    /// Buys a shop item: param is { item id, count }.
    /// </summary>
    public static void RequestPVPShopBuy(PVPCallBack callBack, List<int> param)
    {
        Instance.buyInfo = null;
        Instance.shopBuy = param;
        Send(RequestType.PVP_SHOP_BUY, new RequestWithIntArray(param.ToArray()), callBack);
    }

    public static void RequestPVPInformation(PVPCallBack callBack)
    {
        Send(RequestType.PVP_HISTORY_INFO, new RequestOnlyWithPlayerID(), callBack);
    }

    public static void RequestPVPContestInfo(PVPCallBack callBack)
    {
        Send(RequestType.PVP_CONTEST_INFO, new RequestOnlyWithPlayerID(), callBack);
    }

    public static void RequestPVPContestReady(PVPCallBack callBack, int playerID)
    {
        Send(RequestType.PVP_CONTEST_READY, new RequestWithIntArray(new int[] { playerID }), callBack);
    }

    public static void RequestPVPContestBattle(PVPCallBack callBack, int playerID)
    {
        Send(RequestType.PVP_CONTEST_BATTLE, new RequestWithIntArray(new int[] { playerID }), callBack);
    }

    /// <summary>
    /// Asks for the runes of the player who beat this one, to take revenge on them.
    /// </summary>
    public static void RequestPVPInfoRevenge(PVPCallBack callBack, int playerID)
    {
        Instance.revengePlayer = playerID;
        Send(RequestType.PVP_REVENGE_INFO, new RequestWithIntArray(new int[] { playerID }), callBack);
    }

    public static void RequestPVPAddFriend(int playerID)
    {
        Send(RequestType.PVP_ADD_FRIEND, new RequestWithIntArray(new int[] { playerID }), null);
    }

    /// <summary>
    /// Leaves a message on a fight: param is { report id, message id, opponent's ur_id }.
    /// </summary>
    public static void RequestPVPSendMsg(List<int> param)
    {
        Send(RequestType.PVP_SEND_MSG, new RequestWithIntArray(param.ToArray()), null);
    }

    /// <summary>
    /// Ends the guided first fight; later fights are ordinary ones.
    /// </summary>
    public static void RequestPVPFinish()
    {
        Send(RequestType.PVP_FINISH, new RequestOnlyWithPlayerID(), null);
        Instance.IsPvPHelp = false;
    }

    #endregion

    #region replies

    /// <summary>
    /// Runs on the main thread (PVPSystem's Awake and Update): for each PVP reply received, an
    /// error is shown through PVPSystem.DealError, a success finishes a purchase and calls the
    /// request's callback.
    /// </summary>
    public void UpdateData()
    {
        Response response;
        PVPCallBack callBack;
        while (replies.Take(out response, out callBack))
        {
            if (response.status == Response.ERROR)
            {
                PVPSystem.DealError(response);
                continue;
            }
            GetShopResp2 buy = response as GetShopResp2;
            if (buy != null)
            {
                Bought(buy);
            }
            if (callBack != null)
            {
                callBack();
            }
        }
    }

    /// <summary>
    /// A purchase went through: the price is paid (honour, or coin), the item counts one more
    /// purchase, and buyInfo tells what was bought.
    /// </summary>
    private void Bought(GetShopResp2 resp)
    {
        if (shopBuy == null || shopBuy.Count < 2)
        {
            return;
        }
        int count = shopBuy[1];
        PVPShopItemData item = PVPSaveInformation.Instance.GetShopItem(shopBuy[0]);
        if (item != null)
        {
            if (item.useCoin)
            {
                onApplicationLaunched.playerController.ur_coin -= item.price * count;
            }
            else if (baseInfo != null)
            {
                baseInfo.honor -= item.price * count;
            }
            item.usedCount += count;
            PVPSaveInformation.Instance.ChangeShopItem(item);
            PVPSaveInformation.SaveData();
        }
        buyInfo = new PVPShopBuyInfo();
        buyInfo.id = shopBuy[0];
        buyInfo.count = count;
        if (resp.data != null)
        {
            buyInfo.type = resp.data.type;
            if (resp.data.data != null)
            {
                buyInfo.pets = new List<Gambling>(resp.data.data);
            }
        }
        shopBuy = null;
    }

    /// <summary>
    /// Takes in the data of a PVP reply (called by the replies as they are read): each part the
    /// reply holds replaces or updates the one kept here.
    /// </summary>
    public void Receive(Response response, PVPNetData data)
    {
        if (data == null)
        {
            return;
        }
        lock (dataLock)
        {
            if (data.baseInfo != null)
            {
                baseInfo = data.baseInfo;
                IsPvPHelp = baseInfo.totalCount == 0;
            }
            if (data.stone >= 0 && onApplicationLaunched.playerController != null)
            {
                onApplicationLaunched.playerController.ur_stone = data.stone;
            }
            if (data.coin >= 0 && onApplicationLaunched.playerController != null)
            {
                onApplicationLaunched.playerController.ur_coin = data.coin;
            }
            if (data.search != null)
            {
                searchInfo = data.search;
            }
            if (data.scan != null)
            {
                scanPet = data.scan;
            }
            if (data.rank != null)
            {
                rankInfo = data.rank;
            }
            if (data.contest != null)
            {
                if (data.contest.data == null)
                {
                    data.contest.data = new Dictionary<int, PVPContestReadyData>();
                }
                contestInfo = data.contest;
            }
            if (data.contestReady != null && data.contestReady.info != null && data.contestReady.info.player != null)
            {
                if (contestInfo == null)
                {
                    contestInfo = new PVPContestInfo();
                }
                contestInfo.data[data.contestReady.info.player.playerID] = data.contestReady;
            }
            if (data.history != null)
            {
                PVPSaveInformation save = PVPSaveInformation.Instance;
                // oldest first, so that the newest ends at the top of the list
                for (int i = data.history.Count - 1; i >= 0; --i)
                {
                    save.AddPVPInformation(data.history[i]);
                }
                save.CkeckPVPInformation();
                PVPSaveInformation.SaveData();
            }
            if (data.gifts != null && PVPSaveInformation.Instance.information != null)
            {
                foreach (PVPInformationItemData item in PVPSaveInformation.Instance.information)
                {
                    if (item.player != null && item.player.playerID == revengePlayer)
                    {
                        item.gifts = data.gifts;
                    }
                }
                PVPSaveInformation.SaveData();
            }
            if (data.shop != null)
            {
                shopInfo = new PVPShopData();
                shopInfo.items = new List<int>();
                foreach (PVPShopItemData item in data.shop)
                {
                    if (!PVPSaveInformation.Instance.AddShopItem(item))
                    {
                        PVPSaveInformation.Instance.ChangeShopItem(item);
                    }
                    shopInfo.items.Add(item.id);
                }
                PVPSaveInformation.SaveData();
            }
            if (data.infoID > 0 && calcInfo != null)
            {
                calcInfo.infoID = data.infoID;
            }
            if (response is PvpRevengeCalcResponse && calcInfo != null)
            {
                PVPSaveInformation.Instance.PVPInformationRevenge(calcInfo.win);
            }
        }
    }

    #endregion

    #region ready data

    /// <summary>
    /// The fight against the opponent a search found.
    /// </summary>
    public PVPReadyData TransToReady(PVPSearchInfo info)
    {
        if (info == null)
        {
            return null;
        }
        PVPReadyData ready = new PVPReadyData();
        ready.type = EPVPBattleType.Normal;
        ready.GUID = info.GUID;
        ready.otherID = info.otherID;
        ready.otherId3 = info.otherId3;
        ready.otherName = info.otherName;
        ready.otherIcon = info.otherIcon;
        ready.otherVip = info.otherVip;
        ready.otherGender = info.otherGender;
        ready.otherLevel = info.otherLevel;
        ready.otherScore = info.otherScore;
        ready.otherAttack = info.otherAttack;
        ready.bead = info.bead;
        ready.petList = info.petList == null ? new List<SimplePetList>() : new List<SimplePetList>(info.petList);
        ready.gifts = info.gifts == null ? new List<NetGifts>() : new List<NetGifts>(info.gifts);
        ready.winInfo = info.winInfo ?? new CalcScore();
        ready.loseInfo = info.loseInfo ?? new CalcScore();
        readyInfo = ready;
        return ready;
    }

    /// <summary>
    /// The challenge of a friend: a win gives the friend points of the contest (winPoint), a loss
    /// half of them.
    /// </summary>
    public PVPReadyData TransToReady(PVPContestReadyData data)
    {
        if (data == null || data.info == null)
        {
            return null;
        }
        PVPContestItemData info = data.info;
        PVPReadyData ready = new PVPReadyData();
        ready.type = EPVPBattleType.Friend;
        ready.GUID = info.GUID;
        SetOther(ready, info);
        ready.otherScore = info.score;
        ready.otherAttack = info.attack;
        ready.bead = info.bead;
        ready.petList = data.petList == null ? new List<SimplePetList>() : new List<SimplePetList>(data.petList);
        ready.gifts = data.gifts == null ? new List<NetGifts>() : new List<NetGifts>(data.gifts);
        ready.winInfo = new CalcScore();
        ready.winInfo.fValue = info.winPoint;
        ready.loseInfo = new CalcScore();
        ready.loseInfo.fValue = info.winPoint / 2;
        readyInfo = ready;
        return ready;
    }

    /// <summary>
    /// The revenge on the player of a report: a win gives what the report promises (winScore,
    /// winHonor), a loss takes nothing.
    /// </summary>
    public PVPReadyData TransToReady(PVPInformationItemData data)
    {
        if (data == null)
        {
            return null;
        }
        PVPReadyData ready = new PVPReadyData();
        ready.type = EPVPBattleType.Revenge;
        ready.GUID = data.GUID;
        SetOther(ready, data);
        ready.otherScore = data.playerScore;
        ready.otherAttack = data.playerAttack;
        ready.bead = data.playerBead;
        ready.petList = data.petTeam == null || data.petTeam.pets == null ? new List<SimplePetList>() : new List<SimplePetList>(data.petTeam.pets);
        ready.gifts = data.gifts == null ? new List<NetGifts>() : new List<NetGifts>(data.gifts);
        ready.winInfo = new CalcScore();
        ready.winInfo.score = data.winScore;
        ready.winInfo.honor = data.winHonor;
        ready.loseInfo = new CalcScore();
        readyInfo = ready;
        return ready;
    }

    private static void SetOther(PVPReadyData ready, RankItemBaseData data)
    {
        if (data.player != null)
        {
            ready.otherID = data.player.playerID;
            ready.otherId3 = data.player.id3;
            ready.otherName = data.player.name;
            ready.otherIcon = data.player.icon;
            ready.otherVip = data.player.vip;
            ready.otherGender = data.player.sex;
            ready.otherLevel = data.player.level;
        }
    }

    #endregion
}
