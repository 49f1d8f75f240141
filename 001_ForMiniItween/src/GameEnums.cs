/// <summary>
/// Declares the game's shared enumerations. Each member has an explicit integer value, so
/// conversions to and from int go by those numbers and not by declaration order. The types hold no
/// state and do not refer to one another. Some names recur across enums with different values, such
/// as REMOVE_FRIEND, which is 8 in EventReceiver and 18 in RequestType. Casting one enum to another
/// through int therefore does not keep the name.
/// </summary>
public enum EWishStringID {
    Name = 14201,
    CurrCost = 14202,
    Time_1 = 14203,
    Start = 14204,
    CurrGem = 14205,
    Count = 14206,
    Time_2 = 14207,
    Refresh = 14208,
    /// <summary>
    /// The numbers jump from 14208 to 14241 and from 14241 to 14251, so they are not consecutive,
    /// and casting a number inside those gaps gives an unnamed value.
    /// </summary>
    StatisticCost = 14241,
    GemLess = 14251,
    AlreadyUse = 14252,
    RewardTitle = 14253,
    RewardPrompt = 14254,
    RewardGemValue = 14255,
}

/// <summary>
/// Values run from 0 to 18 without gaps, so an int v names a member exactly when 0 &lt;= v &lt;=
/// 18. PPLONGIN is 17 here but 88 in RequestType.
/// </summary>
public enum EventReceiver {
    BATTLE = 0,
    SPLASH = 1,
    SHOP = 2,
    SHOPMENU = 3,
    DUNGEONS = 4,
    REWARDVIEW = 5,
    LOTTERY = 6,
    APPLYFDLIST = 7,
    REMOVE_FRIEND = 8,
    BATTLE_UI = 9,
    READMAIL = 10,
    EXCEPTION = 11,
    LEADERBOARD = 12,
    BINDFINISH = 13,
    QQDAILYREWARD = 14,
    EXCESS = 15,
    RECRUIT = 16,
    PPLONGIN = 17,
    PVP = 18,
}

/// <summary>
/// Values 0 to 6 are contiguous, but EVENT_ATTACK_RESULE jumps to 128, so the ints 7 to 127 have no
/// name.
/// </summary>
public enum Event_Type {
    EVENT_CAST_SKILL = 0,
    EVENT_LOCK_TARGET = 1,
    EVENT_UNLOCK_TARGET = 2,
    EVENT_ATTACK = 3,
    EVENT_REVIVE = 4,
    EVENT_LOCK_TARGET_PVP = 5,
    EVENT_UNLOCK_TARGET_PVP = 6,
    EVENT_ATTACK_RESULE = 128,
}

/// <summary>
/// Several values match TALVENO_HELP_STATE numbers, such as 202 and 203 for the talent steps, but
/// others do not. GT_GetEgg_Confirm is 100 here and HS_GetEgg_Confirm is 207, so the two enums
/// cannot be cast into each other in general.
/// </summary>
public enum GUIDE_TARGET {
    /// <summary>
    /// No member has the value 0, so default(GUIDE_TARGET) and an unset field hold 0, which is
    /// neither GT_NONE nor any other named member.
    /// </summary>
    GT_NONE = -1,
    GT_CommonDungeon = 1,
    GT_WillAddMerge = 2,
    GT_MergeOKBtn = 3,
    GT_WillToTeam = 4,
    GT_PetBoxOKBtn = 5,
    GT_WillMerge = 6,
    GT_SelectPet = 7,
    GT_WillEvolution = 8,
    GT_EvoOKBtn = 9,
    GT_TeamRank = 10,
    GT_GetEgg_Menu = 80,
    GT_GetEgg_Confirm = 100,
    GT_GetEgg_Lottery = 101,
    GT_GetEgg_ConfirmBegin = 102,
    GT_AdventureBtn = 200,
    GT_Talent_Talent = 202,
    GT_Talent_TalentConfirm = 203,
    GT_Talent_RetryRequest = 300,
    GT_TeamChangeBtn = 310,
    GT_FightWin = 400,
    GT_PVP_Search = 500,
    GT_PVP_ReadyToFight = 501,
}

/// <summary>
/// No member is 0, so a default Kind_Type is unnamed. ALL is 6, and 7 to 9 follow it, so ALL is not
/// the largest value.
/// </summary>
public enum Kind_Type {
    NONE = -1,
    ATTACK = 1,
    PHYSICAL = 2,
    RECOVERY = 3,
    DRAGON = 4,
    HOLY = 5,
    ALL = 6,
    EVOLUTION_MAT = 7,
    ENHANCE_COMBINE_MAT = 8,
    SKILL_COMBINE_MAT = 9,
}

/// <summary>
/// Numbering starts at 1, so default(Leaderboard_Type) is 0 and matches no member.
/// </summary>
public enum Leaderboard_Type {
    TOP10 = 1,
    ATTAK = 2,
    OTHER = 3,
    MY = 4,
}

/// <summary>
/// LoadFromMemory is 0 and GAMEOBJECT below is 0, so these are what unset fields of the two types
/// hold.
/// </summary>
public enum LoadFromWhere {
    LoadFromMemory = 0,
    LoadFromWWW = 1,
}

public enum LoadType {
    GAMEOBJECT = 0,
    TEXTURE_2D = 1,
    OTHER_RES = 2,
}

public enum MDAlertBehaviour {
    VIEW_WILL_SHOW = 0,
    VIEW_WILL_HIDDEN = 1,
    VIEW_DID_SHOW = 2,
    VIEW_DID_HIDDEN = 3,
    ANIM_MOVE_END = 4,
    CLICK_OK = 5,
    CLICK_CANCEL = 6,
    CLICK_OTHER = 7,
    ANIM_END = 8,
}

/// <summary>
/// There is no zero member. All is 6 and CurHp is 7, so CurHp sits past All rather than in the 1 to
/// 5 run.
/// </summary>
public enum Measurements {
    Hp = 1,
    Attack = 2,
    Recovery = 3,
    Defense = 4,
    Speed = 5,
    All = 6,
    CurHp = 7,
}

/// <summary>
/// NONE is 0, so it is the default value of this enum and of P4_STATUS below.
/// </summary>
public enum P4_Menus {
    NONE = 0,
    DailyEgg = 1,
    FriendEgg1 = 2,
    FriendEgg12 = 3,
    StoneEgg1 = 4,
    StoneEgg12 = 5,
    FestivalEgg = 6,
    DragonSoul = 7,
}

public enum P4_STATUS {
    NONE = 0,
    MainMenu = 1,
    DragonSoul = 2,
    DS_PetInfo = 3,
    DragonSoul_Eidtor = 4,
}

/// <summary>
/// ANDROID is 0, so an unset Platform_Device reads as ANDROID.
/// </summary>
public enum Platform_Device {
    ANDROID = 0,
    IOS = 1,
}

/// <summary>
/// NONE is -1 and HEART is 0, so an unset Property_Type reads as HEART, not NONE. The six specific
/// values 0 to 5 all come before All at 6.
/// </summary>
public enum Property_Type {
    NONE = -1,
    HEART = 0,
    FIRE = 1,
    WATER = 2,
    WOOD = 3,
    BRIGHT = 4,
    DARK = 5,
    All = 6,
}

/// <summary>
/// Declaration order differs from value order: END is declared second but is 4. Comparisons and
/// Enum.GetValues follow the values, giving BEGIN 0, CAST_SKILL 1, BEFORE_ATTACK 2, AFTER_ATTACK 3,
/// END 4 and SUFFER 5.
/// </summary>
public enum ROUND_PHASE {
    ROUND_PHASE_BEGIN = 0,
    ROUND_PHASE_END = 4,
    ROUND_PHASE_CAST_SKILL = 1,
    ROUND_PHASE_BEFORE_ATTACK = 2,
    ROUND_PHASE_AFTER_ATTACK = 3,
    ROUND_PHASE_SUFFER = 5,
}

/// <summary>
/// Market91 is 0, so it is the value an unset ReleaseToMarket holds.
/// </summary>
public enum ReleaseToMarket {
    Market91 = 0,
    AppStone = 1,
    TAiWAN = 2,
}

/// <summary>
/// Values run from 0 to 169 with no gaps, one per member, so an int v is a defined member exactly
/// when 0 &lt;= v &lt;= 169. For example, 100 is REMOVE_NEG_SKILL.
/// </summary>
public enum RequestType {
    SDK_UC = 0,
    MONTHLY_REWARD = 1,
    ADDUP_REWARD = 2,
    GET_BATTLE_INFO = 3,
    CHECK_MACADDRESS = 4,
    LOGIN = 5,
    MODIFY_NAME = 6,
    REGISTER_NEW_ACCOUNT = 7,
    EXTENED_BOX = 8,
    DestoryUser = 9,
    ONLINE_DURATION = 10,
    RETRIEVE_GEM_LIST = 11,
    RECOVERY_MANA = 12,
    RETRIEVE_FRIEND_LIST = 13,
    APPLY_A_FRIEND = 14,
    RETRIEVE_APPLY_LIST = 15,
    HANDLE_APPLY = 16,
    SEARCH_FRIEND = 17,
    REMOVE_FRIEND = 18,
    SEND_MESSAGE = 19,
    RETRIEVE_MESSAGE_LIST = 20,
    READ_MESSAGE = 21,
    DELETE_MESSAGE = 22,
    PRESENT_AS_A_GIFT = 23,
    LOOKUP_GIFT = 24,
    ACCEPT_GIFT = 25,
    GET_ASSISTANT = 26,
    GET_MAIL_COUNT = 27,
    ADVENTURE_STRANGER = 28,
    STRANGER_PET = 29,
    GET_PET_LIST = 30,
    GET_PET_TEAM_INFO = 31,
    ORGANIZE_INTO_TEAM = 32,
    SELL_TO_NPC = 33,
    PET_EVOLUTION = 34,
    PET_UPGRADE = 35,
    GAMBLING = 36,
    SKILL_UPGRADE = 37,
    SKILL_LEARN = 38,
    WIN_BATTLE = 39,
    GET_ACTIVITY = 40,
    REVIVE = 41,
    DEATH = 42,
    GET_SYSTEM_NOTICE = 43,
    GET_AIM_INFO = 44,
    UPGRADE_GIFT = 45,
    REMOVE_GIFT = 46,
    SPECIAL_DUNGONES = 47,
    QUICK_WIN = 48,
    BUY_ITEM = 49,
    GET_LEVEL_REWARD = 50,
    GET_DAILY_REWARD = 51,
    GET_REWARD_LIST = 52,
    GET_SYSTEM_REWARD = 53,
    BUY_POWER = 54,
    USE_POWER = 55,
    GET_WORLD_MESSAGE = 56,
    GET_PARTITION_SERVER = 57,
    TAOBAO = 58,
    SHUT_DOWN = 59,
    XING_CLOUD = 60,
    GET_VIP_INFO = 61,
    GET_AUCTION_LIST = 62,
    GET_AUCTION_DETAIL = 63,
    RISE_AUCTION = 64,
    GET_LEADERBOARD = 65,
    CASH_TO_91 = 66,
    GET_YOUR_RANK = 67,
    SHOP_ON_SALE = 68,
    DRAGONSOUL_SHOP_LIST = 69,
    DRAGONSOUL_SHOP_BUY = 70,
    CHECK_REGISTER = 71,
    REGISTER_WITH_THIRDPARTY_ACCOUNT = 72,
    FINISHED_USERGUIDE = 73,
    CASH_TO_APPSTONE = 74,
    GAMBLING12_FRIEND = 75,
    SECRET_SHOP_ITEM_LIST_FREE = 76,
    SECRET_SHOP_ITEM_LIST_BYPAY = 77,
    SECRET_SHOP_BUY_ITEM = 78,
    BIND_CHECKREGISTER = 79,
    BIND_REGISTER = 80,
    QQDAILY_REWARD = 81,
    QQDAILY_REWARD_GET = 82,
    GETTASKPERDAY = 83,
    GETTASKREWARD = 84,
    GETMAINTASK = 85,
    GETMAINTASKREWARD = 86,
    PURCHASE = 87,
    PPLONGIN = 88,
    AWARD_LIST = 89,
    AWARD_RESULT = 90,
    ACTIVITY_CONTENTS = 91,
    EXCESS_LIST = 92,
    WISH_STATE = 93,
    BLESSING_STATE = 94,
    BLESSING_PRIZE = 95,
    CONVENTION_STATE = 96,
    CONVENTION_PRIZE = 97,
    COMPOTE_STATE = 98,
    COMPOTE_PRIZE = 99,
    REMOVE_NEG_SKILL = 100,
    ENLARGE_NEG_SLOT = 101,
    NEW_LEVEL_REWARD = 102,
    RECEIVE_NEW_LEVEL_REWARD = 103,
    RECRUIT_STATE = 104,
    RECRUIT_INVITE = 105,
    RECRUIT_INVITING = 106,
    RECRUIT_INVITED = 107,
    RECRUIT_INVITE_DEAL = 108,
    RECRUIT_GIFT_LIST = 109,
    RECRUIT_GET_GIFT = 110,
    RECRUIT_GET_INVITE_GIFT = 111,
    RECRUIT_INVITE_REQUEST = 112,
    RECRUIT_INVITE_RESPONSE = 113,
    SUPER_EVO = 114,
    DAYMISSION_STATE = 115,
    DAYMISSION_PRIZE = 116,
    RANK_LIST = 117,
    RANK_UPLOAD = 118,
    RANK_INFO = 119,
    PUSH_TOKEN_TO_SERVER = 120,
    GET_ON_SALE = 121,
    BUY_VIP_ITEM = 122,
    CHANLLEGE_TEAM = 123,
    EXTEND_TEAM_COUNT = 124,
    EXTEND_PET_SLOT = 125,
    PVP_BASE_INFO = 126,
    PVP_BASE_INFO_UPDATE = 127,
    PVP_SEARCH_INFO = 128,
    PVP_READY_BACK = 129,
    PVP_SCAN_MORE = 130,
    PVP_CALC_INFO = 131,
    PVP_FINISH = 132,
    PVP_SEND_MSG = 133,
    PVP_RANK_INFO = 134,
    PVP_CONTEST_INFO = 135,
    PVP_CONTEST_READY = 136,
    PVP_CONTEST_BATTLE = 137,
    PVP_CONTEST_CALC = 138,
    PVP_HISTORY_INFO = 139,
    PVP_ADD_FRIEND = 140,
    PVP_REVENGE_INFO = 141,
    PVP_REVENGE_CALC = 142,
    PVP_SHOP_INFO = 143,
    PVP_SHOP_BUY = 144,
    GET_KAKAO_LEADERBOARD = 145,
    GIVE_GIFT_KAKAO = 146,
    SEND_KAKAO_INVITE = 147,
    INVITE_GIFT_KAKO = 148,
    KAKAO_ACCEPT_GIFT_SWITCH = 149,
    GET_KAKAO_GIFT = 150,
    DELETE_USER = 151,
    BULLETIN_INFO = 152,
    SHARED_FACEBOOK = 153,
    ANDROID_PURCHASE = 154,
    GOOGLE_LOGIN = 155,
    LIMITED_TIME_EVENT = 156,
    LIMITED_TIME_PURCHASE = 157,
    BUY_COIN = 158,
    PETLVLUPREQUEST = 159,
    PETEVOLUTIONREQUEST = 160,
    FDLOTTERY = 161,
    STONELOTTERY = 162,
    WINBATTLEREQUEST = 163,
    PETSMASH = 164,
    APPLYFRIENDREQUEST = 165,
    LOGINREQUEST = 166,
    GET_ALL_SYSTEM_NOTICE = 167,
    REGISTER = 168,
    GUEST_LOGIN = 169,
}

/// <summary>
/// FIRST to SIXTH are 0 to 5, so (int)THIRD is 2. NONE is -1, yet a default SELF_TARGET is FIRST,
/// because FIRST is the zero member.
/// </summary>
public enum SELF_TARGET {
    NONE = -1,
    FIRST = 0,
    SECOND = 1,
    THIRD = 2,
    FORTH = 3,
    FIVETH = 4,
    SIXTH = 5,
}

public enum SKILL_DES_TYPE {
    NONE = 0,
    Preference = 1,
    Bid = 2,
    OK = 3,
}

public enum TALVENOLogYT {
    PETEX = 0,
    TCH = 1,
    EAI = 2,
    ENEMYSKILL = 3,
    PETSKILL = 4,
    CALCDMG = 5,
    CALCATT = 6,
    PVPM = 7,
}

/// <summary>
/// Values form separate blocks: 0 to 30, 101, 200 to 209, 300 to 340, and 1000. The first block
/// leaves out 15 and 18, so casting 15 yields an unnamed value that Enum.IsDefined rejects.
/// </summary>
public enum TALVENO_HELP_STATE {
    /// <summary>
    /// HELP_STATE_END is the only negative value, so Enum.GetValues, which sorts by unsigned value,
    /// lists it last, after H2S_STATE_END at 1000.
    /// </summary>
    HELP_STATE_END = -1,
    HS_Registor = 0,
    HS_Registor1 = 1,
    HS_Registor2 = 2,
    HS_RegistorEnd = 3,
    HS_Part1Main = 4,
    HS_DungonsUINew1 = 5,
    HS_DungonsUINew11 = 6,
    HS_Helper1 = 7,
    HS_HelperConfirm = 8,
    HS_FightWin1 = 9,
    HS_FightWin2 = 10,
    HS_WillToPart2 = 11,
    HS_WillToTeam = 12,
    HS_InTeam = 13,
    HS_PetBox_SelectPet = 14,
    HS_WillToPart1 = 16,
    HS_Part1Main2 = 17,
    HS_WillMerge = 19,
    HS_WillAddMerge = 20,
    HS_PetBoxOKBtn = 21,
    HS_MergeOKBtn = 22,
    HS_MergeSuccess = 23,
    HS_WillEvolution = 24,
    HS_EvolutionEnd = 25,
    HS_TeamRank = 26,
    HS_TeamRankMsg = 27,
    HS_TryDungeons = 28,
    HS_TryDungeonsEnd = 29,
    HS_WillTalent = 30,
    HS_Msg_10003 = 101,
    HS_Talent_Start = 200,
    HS_Talent_Head = 201,
    HS_Talent_Talent = 202,
    HS_Talent_TalentConfirm = 203,
    HS_Talent_End = 204,
    HS_GetEgg_Start = 205,
    HS_GetEgg_Start2 = 206,
    HS_GetEgg_Confirm = 207,
    HS_GetEgg_Lottery = 208,
    HS_GetEgg_ConfirmBegin = 209,
    H2S_Lottery_End = 300,
    H2S_PlayCG = 305,
    HS_CommonDungeons1 = 320,
    HS_CommonDungeons1End = 325,
    HS_CommonDungeons2 = 330,
    HS_CommonDungeons2End = 335,
    H2S_WorldOpen = 340,
    H2S_STATE_END = 1000,
}

public enum SXLoadType {
    Country = 0,
    NoCountry = 1,
    Path = 2,
    UnPath = 3,
}

/// <summary>
/// Values 0 to 10 are contiguous. SORT_BY_ATTRIBUTE is 0, so it is what an unset SortType holds.
/// </summary>
public enum SortType {
    SORT_BY_ATTRIBUTE = 0,
    SORT_BY_PREFERENCE = 1,
    SORT_BY_ATTACK = 2,
    SORT_BY_HP = 3,
    SORT_BY_CURE = 4,
    SORT_BY_ID = 5,
    SORT_BY_GS = 6,
    SORT_BY_IN_TEAM = 7,
    SORT_BY_OVERLOAD = 8,
    SORT_BY_LEVEL = 9,
    SORT_BY_SPEED = 10,
}

public enum TargetArea {
    SINGLE = 0,
    ALL = 1,
}

public enum TargetType {
    FRIENDLY_FORCES = 0,
    ENEMY_FORCES = 1,
}

public enum TeamType {
    TEAM_SELF = 0,
    TEAM_PVPENEMY = 1,
    TEAM_PVESENEMY = 2,
}

/// <summary>
/// None and FirstPast share the value 0, so they compare equal and ToString on that value may
/// return either name. A stored value cannot tell the two apart.
/// </summary>
public enum UserRaidersType {
    None = 0,
    FirstPast = 0,
    MinAttack = 1,
    MinRound = 2,
    NearestPast = 3,
}

/// <summary>
/// Declared internal, so only code in the same assembly can use it. Values 0 to 14 run without
/// gaps, with IN_LOOK1 numbered after IN_SUPER_EVO.
/// </summary>
internal enum VIEWSTATES {
    NONE = 0,
    IN_MENU = 1,
    IN_PETBOX = 2,
    IN_TEAM = 3,
    IN_MERGE_1 = 4,
    IN_MERGE_2 = 5,
    IN_EVO1 = 6,
    IN_EVO2 = 7,
    IN_SKILL1 = 8,
    IN_SKILL2 = 9,
    IN_SKILL3 = 10,
    IN_SELL = 11,
    IN_LOOK = 12,
    IN_SUPER_EVO = 13,
    IN_LOOK1 = 14,
}
