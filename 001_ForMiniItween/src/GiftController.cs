/*
 * Holds the game's gift (talent) catalogue and the player's learned gifts in memory, and decides
 * whether a gift may be learned next. One lazily created instance loads the catalogue into
 * totalGifts when it is built, keyed by gift_id. A login response then fills learnedGifts from an
 * "id:level" list, and upgrade and reset responses change levels, gift points and stones on the
 * shared player controller. learnedGifts holds the same Dgift objects as totalGifts, so a level
 * set through one dictionary shows in the other. canLearnGift follows the prerequisite chain
 * through previous_id, with gift 1 as the root, and reports a status code through its ref
 * parameter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using JsonFx.Json;
using UnityEngine;

public class GiftController
{
    #region Constants
    public const  int GIFTSPOINTNOTENOUGH = 4100;

    public const  int GIFTSNOTEXIST = 4101;

    public const  int GIFTSREACHMAXLEVEL = 4102;

    public const  int GIFTSCANNTLEARN = 4103;

    /*达到最高级 不能学习*/
    public const  int STATU_LEVEL_MAX = 1;

    /*学习条件已经达到，并能立刻学习*/
    public const  int STATU_IS_LEARNING = 2;

    /*还有同类天赋未达到最高等级*/
    public const  int STATU_SUPER_NOT_MAX = 3;

    /*同类天赋达到最高等级*/
    public const  int STATU_SUPER_MAX = 4;

    /*其他天赋进行升级中*/
    public const  int STATU_OTHER_LEARNING = 5;

    /// <summary>
    /// Group states that getGroupStateGift reports for a branch directly under gift 1.
    /// </summary>
    private const int GROUP_ERRO = 0;

    private const int GROUP_LEARNING = 1;

    private const int GROUP_NO_LEARN = 2;

    private const int GROUP_MAX = 3;

    #endregion

    #region  Variables
    /*游戏中的所有天赋 :将不同等级下的相同天赋 看作不同天赋来对待  */
    public Dictionary<int, Dgift> totalGifts;

    /*玩过已经学习的天赋:将不同等级下的相同天赋 看作同一天赋来对待*/
    public Dictionary<int, Dgift> learnedGifts;

    /// <summary>
    /// Set once by getInstance; every caller shares this instance and both dictionaries.
    /// </summary>
    private static GiftController _giftManager;
    #endregion

    #region Constructonr

    private GiftController ()
    {
        totalGifts = new Dictionary<int, Dgift> ();
        learnedGifts = new Dictionary<int, Dgift> ();
        // Loaded in the constructor so any instance from getInstance already has the catalogue.
        this.loadFromFile ();
    }

    public static GiftController getInstance ()
    {
        if (_giftManager == null) {
            _giftManager = new GiftController ();
        }
        return _giftManager;
    }

    #endregion 

    #region Public methods

    /// <summary>
    ///  Load gifts data from local file.
    /// </summary> 
    public void loadFromFile ()
    {
        GeneralDebugger.ConsoleDebug ("#######  Load Gift data here.. ########");
        // Each line of the config bytes is one JSON Dgift. A bad line or a repeated gift_id throws
        // inside the try, is logged with the line, and loading goes on with the next line.
        using (StreamReader sr = new StreamReader (new MemoryStream (InstanceOnce.St_Self.config_Gift_Bytes))) {  
            string line;
            while ((line = sr.ReadLine ()) != null) {
                try {
                    Dgift gift = fastJSON.JSON.Instance.ToObject<Dgift> (line);                  
                    totalGifts.Add (gift.gift_id, gift);
                } catch (Exception e) {
                    Debug.LogError (e.ToString () + line);
                }
            }
        }
    }

    /// <summary>
    ///  Load gifts data from network.
    /// </summary>  
    public void loadFromNetwork (LoginResponse response)
    {
        // Acts only when exactly one data record is present, and clears first so the list replaces
        // the learned set.
        if (response != null && response.data != null && response.data.Length == 1) {
            this.learnedGifts.Clear ();
            string ur_skills = response.data [0].ur_skills;
            if (!string.IsNullOrEmpty (ur_skills)) {
                // For example "3:2,5:1" gives gift 3 at level 2 and gift 5 at level 1. Entries
                // without a colon are skipped. A non-numeric part, an id missing from totalGifts
                // or a repeated id throws, and nothing here catches it.
                string[] allgifts = ur_skills.Split (',');
                foreach (string gift in allgifts) {
                    if (gift.Contains (":")) {
                        string[] giftKind = gift.Split (':');
                        int gift_id = int.Parse (giftKind [0]);
                        int level = int.Parse (giftKind [1]);
                        Dgift g = totalGifts [gift_id];
                        // Sets the level on the catalogue object itself, which is now also the
                        // learned entry.
                        g.level = level;
                        this.learnedGifts.Add (gift_id, g);
                    }
                }
            }
        }
    }

    /// <summary>
    /// upgrade Gift when upgrade specified gift return the result is ok will be update
    /// </summary>
    public void loadFromNetwork (Request request, CommonResponse Resp)
    {
        // Each successful upgrade spends one point, and the total is clamped at 0. The gift id is
        // read back by turning the request parameters into JSON and deserializing them.
        if (Resp != null && Resp.status != Response.ERROR) {
            /*get point to  upgrading skill */
            onApplicationLaunched.playerController.totalGiftPoint --;
            onApplicationLaunched.playerController.totalGiftPoint = onApplicationLaunched.playerController.totalGiftPoint >= 0 ? onApplicationLaunched.playerController.totalGiftPoint : 0;
            string requestJson = request.paramToJson ();
            UpgradeGiftParam p = JsonReader.Deserialize<UpgradeGiftParam> (requestJson);
            int giftId = p.skill_id;
            Dgift g = null;

            /*1.learnedGifts have*/
            if (learnedGifts.TryGetValue (giftId, out g)) {
                learnedGifts.Remove (giftId);
                g.level ++;
                // The level is capped at max_level: at level 3 with max 3, the increment gives 4,
                // which is set back to 3.
                g.level = g.level <= g.max_level ? g.level : g.max_level;   
                learnedGifts.Add (giftId, g);
            }
            /*2.learnedGifts not have; totalGifts  have*/
            else if (totalGifts.TryGetValue (giftId, out g)) {
                // A first learn always starts at level 1.
                g.level = 1;
                learnedGifts.Add (giftId, g);
            }
            /*3.uppgrade skill is not in game service database*/
            else {
                // Reached after the point has already been taken above.
                throw new DragonException ("No such kind of gifts.");
            }
        }
    }

    /// <summary>
    /// reset all learned gifts when the remove gift result is ok
    /// </summary>
    public void loadFromNetWork (Request request, RemoveGift Resp)
    {
   
        // Result[0] is the number of points returned and Result[1] the stones charged. Stones are
        // clamped at 0.
        if (Resp != null && Resp.status != Response.ERROR &&  Resp.data != null) {
            int pointGift = Resp.Result [0];
            int stone = Resp.Result [1];
            onApplicationLaunched.playerController.totalGiftPoint +=  pointGift;
            onApplicationLaunched.playerController.ur_stone -=  stone; 
            onApplicationLaunched.playerController.ur_stone = onApplicationLaunched.playerController.ur_stone >= 0 ? onApplicationLaunched.playerController.ur_stone : 0;
            // Levels are zeroed before clearing because these objects are also the catalogue
            // entries. Without this, getBaseGift would still show the old levels.
            foreach (var g in this.learnedGifts.Values) {
                g.level = 0;
            }
            this.learnedGifts.Clear ();
        }
    }

    /// <summary>
    ///  Gets the gift by specified gift.
    /// </summary>
    public Dgift getGift (int giftId)
    {
        // Returns null when the gift is not learned; getBaseGift returns null when the id is not
        // in the catalogue.
        Dgift g = null;
        learnedGifts.TryGetValue (giftId, out g);
        return g;
    }

    /// <summary>
    ///  Gets the base gift by specified gift.
    /// </summary>
    public Dgift getBaseGift (int giftId)
    {
        Dgift g = null;
        totalGifts.TryGetValue (giftId, out g);
        return g;
    }

    /*檢查該天賦玩家是否已經學習*/
    public bool checkIfLearn (int giftId)
    {
        return learnedGifts.ContainsKey (giftId);
    }

    /*獲取用戶目前可用 各類天賦 天賦點數總數  */
    public int getTotalGiftPoint ()
    {
        // Unspent points plus all learned levels. For example, 2 unspent points with gifts at
        // levels 3 and 1 give 6.
        int giftPoinTotal = onApplicationLaunched.playerController.totalGiftPoint;
        if (learnedGifts != null) {
            foreach (var gift in learnedGifts.Values) {
                giftPoinTotal += gift.level;
            }
        }
        return giftPoinTotal;
    }

    /// <summary>
    /// Check the identified gift whether can be learned yet.
    /// </summary>
    /// <param name="giftId">Gift identifier.</param>
    /// <param name="errorCode">Error code.</param>
    public bool canLearnGift (int giftId, ref int errorCode)
    {
        /* 1. =========BI bird*******/   
        if (giftId == 1) {
            Dgift bi11 = getBaseGift (1);
            if (checkIfLearn (1)) {
                bi11 = getGift (1);
                if (bi11.level >= bi11.max_level) {
                    errorCode = STATU_LEVEL_MAX;
                    return false;
                } else {
                    errorCode = STATU_IS_LEARNING;
                    return true;
                }
            } else {
                
                errorCode = STATU_SUPER_MAX;
                return true;
            }

        }
        /* 2. =========BI ==> others*******/
        /*0.base gift is BI bird */
        Dgift bi1 = getBaseGift (1);

        /*1. check BI Bird level */
        if (checkIfLearn (1)) {
            bi1 = getGift (1); 
        }  

        /*2.schek the gift which want upgrade*/
        if (checkIfLearn (giftId)) {
            Dgift comGift = getGift (giftId);
            if (comGift.level >= comGift.max_level) {
                errorCode = STATU_LEVEL_MAX;
                return false;
            } 
            errorCode = STATU_IS_LEARNING;
            return true;
        }

        // Gift not learned                           
        Dgift aimGift = getBaseGift (giftId);

        // A direct child of gift 1 needs gift 1 at max level, and no sibling branch may be in
        // progress. For example, gift 1 has upgrade_id {2,3,4} and we ask about 3. If gift 2 is
        // learned at level 1 of 3, its group is GROUP_LEARNING, so the result is
        // STATU_OTHER_LEARNING and false.
        if (aimGift.previous_id == 1) {
            if (bi1.level >= bi1.max_level) {              
                List<int> gifts = new List<int> ();
                for (int i = 0; i < bi1.upgrade_id.Length; i++) {
                    if (aimGift.gift_id != bi1.upgrade_id [i]) {
                        gifts.Add (this.getGroupStateGift (bi1.upgrade_id [i]));
                    }
                }

                if (gifts.Contains (GROUP_LEARNING)) {
                    errorCode = STATU_OTHER_LEARNING;
                    return false;
                } else {                    
                    errorCode = STATU_SUPER_MAX;
                    return true;
                }
            } else {
                errorCode = STATU_SUPER_NOT_MAX;
                return false;
            }
        }
        // Deeper gifts recurse on their prerequisite. Only a prerequisite at STATU_LEVEL_MAX,
        // meaning learned and maxed, allows learning. Any other status gives STATU_SUPER_NOT_MAX,
        // and the default case leaves errorCode unchanged.
        int state = 0;
        canLearnGift (aimGift.previous_id, ref state);

        switch (state) {
        case STATU_LEVEL_MAX:
            errorCode = STATU_SUPER_MAX;
            return true;
        case STATU_IS_LEARNING:
        case STATU_SUPER_NOT_MAX:
        case STATU_SUPER_MAX:
        case STATU_OTHER_LEARNING:
            errorCode = STATU_SUPER_NOT_MAX;
            return false;
        default:
            return false;
        }
    }

    /// <summary>
    /// A gift that is not a direct child of gift 1 gives GROUP_ERRO. An unlearned one gives
    /// GROUP_NO_LEARN, and a learned one below max gives GROUP_LEARNING. A maxed one counts as
    /// GROUP_MAX only when the last gift of its upgrade chain is also learned and maxed.
    /// </summary>
    private int getGroupStateGift (int giftId)
    {
        var gift = this.getBaseGift (giftId);
        if (gift.previous_id != 1) {
            /* error when there is not BI Bird level */
            return GROUP_ERRO;
        }

        if (this.checkIfLearn (giftId)) {
            gift = this.getGift (giftId);
            if (gift.level < gift.max_level) {
                /* in learning stage */
                return GROUP_LEARNING;
            } else {
                var baseGift = gift;
                // Follows the first upgrade_id of each gift until one whose first entry is 0,
                // which ends the chain. Each step needs a non-empty upgrade_id and a catalogue
                // entry for the next id.
                while (baseGift.upgrade_id [0] != 0) {
                    baseGift = this.getBaseGift (baseGift.upgrade_id [0]);
                }
                if (this.checkIfLearn (baseGift.gift_id)) {
                    // Checks the catalogue object's level, which matches the learned level because
                    // the objects are shared.
                    if (baseGift.level >= baseGift.max_level) {
                        /* learned */
                        return GROUP_MAX;
                    }
                    /* in learning stage */
                    return GROUP_LEARNING;
                } else {
                    /* in learning stage */
                    return GROUP_LEARNING;
                }
            }
        }

        /* leave for the following gifts in this group */
        return GROUP_NO_LEARN;
    }

    /// <summary>
    /// Prepares the upgrade gift to send request.
    /// </summary>
    /// <param name="giftId">gift id.</param>
    public void prepareUpgradeGift (int giftId)
    {
        // Only sends the request; nothing in the dictionaries or the points changes here.
        onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest (RequestFactory.instanceHttpRequest (RequestType.UPGRADE_GIFT, new UpgradeGiftParam (onApplicationLaunched.playerController.ur_id, giftId)));
    }

    public Request getPrepareUpgradeGift (int giftId)
    {
        // Builds the same upgrade request as prepareUpgradeGift but returns it unsent.
        return RequestFactory.instanceHttpRequest (RequestType.UPGRADE_GIFT,new UpgradeGiftParam (onApplicationLaunched.playerController.ur_id, giftId));
    }

    /// <summary>
    /// Prepares the remove gift.
    /// </summary>
    public void removeGift ()
    {
        // The reset request carries only the player id; the local state is left as it is here.
        onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest (RequestFactory.instanceHttpRequest (RequestType.REMOVE_GIFT, new CommonParam (onApplicationLaunched.playerController.ur_id)));
    }

    #endregion

}
