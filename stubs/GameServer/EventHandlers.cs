// Stand-in for the game's server: the reward inbox (level, player and system gifts) and the gifts between friends,
// the activities (wish wheel, blessing, convention, compote), the bulletin and the raiders (the teams that cleared a floor).
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
    public class LevelGiftDto
    {
        public PetDto[] pet;
    }

    public class ContinueGiftDto
    {
        public int flag;
        // [coins, friend points] (GetContinueReward.COIN_VALUE, FRIEND_VALUE)
        public int[] gift;
    }

    public class SystemGiftDto
    {
        public int coin;
        public int stone;
        public PetDto[] pets;
    }

    /// <summary>
    /// A system reward the server gave a player, waiting in the inbox (type 5) until claimed.
    /// </summary>
    public class SystemGift
    {
        public int Id;
        public int Coin;
        public int Stone;
        public int[] Pets = new int[0];
    }

    public class WishStateDto
    {
        public bool state;
        public int cost;
        public int count;
        public long end;
    }

    public class WishItemDto
    {
        // ERewardItemType: 0 coins, 1 gems
        public int type;
        public int value;
    }

    public class BlessingStateDto
    {
        public int currCount;
        public int maxCount;
        public int minMaxCount;
        public bool used;
        public bool discontinuous;
    }

    public class PrizeListDto
    {
        public PrizeDto[] reward;
    }

    public class ConventionStateDto
    {
        public int amStart;
        public int amEnd;
        public bool amUsed;
        public int pmStart;
        public int pmEnd;
        public bool pmUsed;
    }

    public class ConventionPrizeDto
    {
        public int value;
    }

    public class BulletinDto
    {
        // picture, jump type (EBulletinJumpType), link
        public string tc;
        public int lty;
        public string tl;
    }

    public class RaiderTeamDto
    {
        // [number, level, leader skill, is leader, exp, slots]
        public int[] p;
        // [hp, attack, recover, speed]
        public short[] add;
        // [[skill id, level], …]
        public int[][] sk;
        // [passive id, level, exp]
        public int[] psk;
    }

    public class RaiderDto
    {
        // [id, head, gs, rounds, revives, level, sex]
        public int[] a;
        // [[talent id, level], …]
        public int[][] g;
        public string n;
        public RaiderTeamDto[] t;
        public string facebookid;
    }

    public class ChallengeTeamDto
    {
        public RaiderDto fst;
        public RaiderDto pwr;
        public RaiderDto bout;
        public RaiderDto[] lately;
    }

    /// <summary>
    /// One won battle of a floor as the raiders show it: who, with what, in how many rounds.
    /// </summary>
    public class FloorClear
    {
        public long Time;
        public int Gs;
        public int Rounds;
        public RaiderDto Raider;
    }

    /// <summary>
    /// A player's activity and gift days: what was used today and the blessing streak.
    /// </summary>
    public class EventRecord
    {
        public long Day = -1;
        public int WishesUsed;
        public bool BlessedToday;
        public bool AmTaken;
        public bool PmTaken;
        public bool CompoteTaken;
        // friends given a gift today
        public HashSet<int> PresentedTo = new HashSet<int>();
        public int BlessStreak;
        public long LastBlessDay = -1;
        // ids of the friends whose gifts wait to be accepted
        public List<int> GiftsWaiting = new List<int>();
        public List<SystemGift> SystemGifts = new List<SystemGift>();
    }

    public partial class Server
    {
        // RequestType values of this group
        public const int PRESENT_AS_A_GIFT = 23;
        public const int LOOKUP_GIFT = 24;
        public const int ACCEPT_GIFT = 25;
        public const int GET_LEVEL_REWARD = 50;
        public const int GET_DAILY_REWARD = 51;
        public const int GET_SYSTEM_REWARD = 53;
        public const int AWARD_LIST = 89;
        public const int AWARD_RESULT = 90;
        public const int ACTIVITY_CONTENTS = 91;
        public const int WISH_STATE = 93;
        public const int BLESSING_STATE = 94;
        public const int BLESSING_PRIZE = 95;
        public const int CONVENTION_STATE = 96;
        public const int CONVENTION_PRIZE = 97;
        public const int COMPOTE_STATE = 98;
        public const int COMPOTE_PRIZE = 99;
        public const int CHANLLEGE_TEAM = 123;
        public const int BULLETIN_INFO = 152;

        // errorCode values of this group
        public const int EVENT_NOT_RUNNING = 9060;
        public const int NO_WISHES_LEFT = 9061;
        public const int OUT_OF_WINDOW = 9062;
        public const int NO_GIFT_WAITING = 9063;
        public const int GIFT_SENT_TODAY = 9064;

        // the activities (the client's EExcessType: 1 wish, 2 blessing, 3 convention; 4 compote, which it shows no view for)
        public const int EVENT_WISH = 1;
        public const int EVENT_BLESSING = 2;
        public const int EVENT_CONVENTION = 3;
        public const int EVENT_COMPOTE = 4;

        // reward-list kinds (uReward.type) the inbox shows
        public const int GIFTS_LEVEL = 3;
        public const int GIFTS_PLAYER = 4;
        public const int GIFTS_SYSTEM = 5;

        // rules of the stand-in
        public const int LEVEL_GIFT_STEP = 10;
        public const int DAILY_GIFT_COIN = 100;
        public const int DAILY_GIFT_FRIEND = 5;
        public const int WISH_COST = 10;
        public const int WISHES_PER_DAY = 3;
        // the wish wheel's gem prizes
        public static readonly int[] WISH_GEMS = new int[] { 2, 5, 8, 10, 12, 15, 20, 30 };
        public const int BLESS_DAYS = 7;
        // the convention's windows (hours of the server's day) and the power each gives
        public int AmStart = 12;
        public int AmEnd = 14;
        public int PmStart = 18;
        public int PmEnd = 20;
        public const int CONVENTION_POWER = 20;
        // the friends' gift: one power bottle of the smallest kind
        public const int GIFT_BOTTLE = 6001;
        public const int RAIDERS_LATELY = 5;

        // the activities the server runs now (EXCESS_LIST lists them)
        public readonly HashSet<int> RunningEvents = new HashSet<int> { EVENT_WISH, EVENT_BLESSING, EVENT_CONVENTION };
        // the bulletin's entries, newest last
        public readonly List<BulletinDto> Bulletins = new List<BulletinDto>();

        private readonly Dictionary<int, EventRecord> events = new Dictionary<int, EventRecord>();
        // floor id → its won battles, oldest first
        private readonly Dictionary<int, List<FloorClear>> floorClears = new Dictionary<int, List<FloorClear>>();
        private readonly Random wheel = new Random();
        private int nextSystemGiftId = 1;

        /// <summary>
        /// The player's activity record for the day of now (yesterday's uses are forgotten).
        /// </summary>
        private EventRecord Events(Player player, long now)
        {
            EventRecord record;
            if (!events.TryGetValue(player.Id, out record))
            {
                record = new EventRecord();
                events.Add(player.Id, record);
            }
            long day = now / 86400;
            if (record.Day != day)
            {
                record.Day = day;
                record.WishesUsed = 0;
                record.BlessedToday = false;
                record.AmTaken = false;
                record.PmTaken = false;
                record.CompoteTaken = false;
                record.PresentedTo.Clear();
            }
            return record;
        }

        #region reward inbox

        /// <summary>
        /// A system reward for a player (what the game's operators hand out): it waits in the inbox
        /// until claimed with GET_SYSTEM_REWARD. Its id.
        /// </summary>
        public int GiveSystemReward(Player player, int coin, int stone, int[] pets)
        {
            SystemGift gift = new SystemGift();
            gift.Id = nextSystemGiftId++;
            gift.Coin = coin;
            gift.Stone = stone;
            gift.Pets = pets ?? new int[0];
            Events(player, DateTimeOffset.UtcNow.ToUnixTimeSeconds()).SystemGifts.Add(gift);
            return gift.Id;
        }

        /// <summary>
        /// GET_REWARD_LIST: the inbox: the gifts of each LEVEL_GIFT_STEP-th level reached (type 3, id the
        /// level), one gift per login day (type 4, id the day) and the system rewards given (type 5, id
        /// the reward's); isGetten 1 once claimed.
        /// </summary>
        private RewardDto[] RewardInbox(Call call, Player player)
        {
            List<int> levels = new List<int>();
            for (int level = LEVEL_GIFT_STEP; level <= player.Level; level += LEVEL_GIFT_STEP)
            {
                levels.Add(level);
            }
            List<int> days = new List<int>();
            for (int day = 1; day <= player.TotalDay; day++)
            {
                days.Add(day);
            }
            List<int> system = Events(player, call.Now).SystemGifts.ConvertAll(g => g.Id);
            return new RewardDto[] { Gifts(player, GIFTS_LEVEL, levels), Gifts(player, GIFTS_PLAYER, days), Gifts(player, GIFTS_SYSTEM, system) };
        }

        private static RewardDto Gifts(Player player, int type, List<int> ids)
        {
            RewardDto reward = new RewardDto();
            reward.type = type;
            reward.gifts = new RewardGiftDto[ids.Count];
            for (int i = 0; i < ids.Count; i++)
            {
                RewardGiftDto gift = new RewardGiftDto();
                gift.id = ids[i];
                gift.isGetten = Collected(player, type, ids[i]) ? 1 : 0;
                reward.gifts[i] = gift;
            }
            return reward;
        }

        private static bool Collected(Player player, int type, int id)
        {
            HashSet<int> collected;
            return player.CollectedRewards.TryGetValue(type, out collected) && collected.Contains(id);
        }

        /// <summary>
        /// Marks a gift collected; false when it was already.
        /// </summary>
        private static bool Collect(Player player, int type, int id)
        {
            HashSet<int> collected;
            if (!player.CollectedRewards.TryGetValue(type, out collected))
            {
                collected = new HashSet<int>();
                player.CollectedRewards.Add(type, collected);
            }
            return collected.Add(id);
        }

        /// <summary>
        /// GET_LEVEL_REWARD {ur_id, value: level}: the gift of a LEVEL_GIFT_STEP-th level reached, once:
        /// a pet of the pet table (in turn, one place per step).
        /// </summary>
        [Handles(GET_LEVEL_REWARD)]
        private Reply LevelGift(Call call, Player player)
        {
            int level = Tables.Int(call.Param, "value", -1);
            if (level < LEVEL_GIFT_STEP || level % LEVEL_GIFT_STEP != 0 || Tables.Pets.Count == 0)
            {
                return Error(BAD_PARAMETER);
            }
            if (player.Level < level)
            {
                return Error(NOT_REACHED);
            }
            if (!Collect(player, GIFTS_LEVEL, level))
            {
                return Error(ALREADY_TAKEN);
            }
            int number = Tables.Int(Tables.Pets[(level / LEVEL_GIFT_STEP - 1) % Tables.Pets.Count], "number");
            RewardGainDto gain = Grant(player, new RewardItemDto[] { Item(REWARD_PET, number) });
            LevelGiftDto gift = new LevelGiftDto();
            gift.pet = gain.p;
            return Ok(new LevelGiftDto[] { gift });
        }

        /// <summary>
        /// GET_DAILY_REWARD {ur_id, value: day}: the gift of a login day, once: DAILY_GIFT_COIN coins per
        /// day counted and DAILY_GIFT_FRIEND friend points, as flag 1 (GetContinueRewardResp).
        /// </summary>
        [Handles(GET_DAILY_REWARD)]
        private Reply DailyGift(Call call, Player player)
        {
            int day = Tables.Int(call.Param, "value", -1);
            if (day < 1)
            {
                return Error(BAD_PARAMETER);
            }
            if (player.TotalDay < day)
            {
                return Error(NOT_REACHED);
            }
            if (!Collect(player, GIFTS_PLAYER, day))
            {
                return Error(ALREADY_TAKEN);
            }
            int coins = DAILY_GIFT_COIN * day;
            int friend = Math.Min(DAILY_GIFT_FRIEND, FRIEND_POINTS_MAX - player.FriendPoints);
            player.Coin += coins;
            player.FriendPoints += friend;
            ContinueGiftDto gift = new ContinueGiftDto();
            gift.flag = 1;
            gift.gift = new int[] { coins, friend };
            return Ok(new ContinueGiftDto[] { gift });
        }

        /// <summary>
        /// GET_SYSTEM_REWARD {ur_id, value: id}: a system reward given to the player, once: its coins,
        /// gems and pets.
        /// </summary>
        [Handles(GET_SYSTEM_REWARD)]
        private Reply SystemGiftClaim(Call call, Player player)
        {
            int id = Tables.Int(call.Param, "value", -1);
            SystemGift gift = Events(player, call.Now).SystemGifts.Find(g => g.Id == id);
            if (gift == null)
            {
                return Error(BAD_PARAMETER);
            }
            if (!Collect(player, GIFTS_SYSTEM, id))
            {
                return Error(ALREADY_TAKEN);
            }
            List<RewardItemDto> items = new List<RewardItemDto>();
            items.Add(Item(REWARD_COIN, gift.Coin));
            items.Add(Item(REWARD_STONE, gift.Stone));
            foreach (int number in gift.Pets)
            {
                items.Add(Item(REWARD_PET, number));
            }
            RewardGainDto gain = Grant(player, items);
            SystemGiftDto data = new SystemGiftDto();
            data.coin = gain.coin;
            data.stone = gain.stone;
            data.pets = gain.p;
            return Ok(data);
        }

        /// <summary>
        /// PRESENT_AS_A_GIFT {ur_id, value: friend id}: a gift to a friend, one a day to each; it waits
        /// for the friend to accept it. The giver gets nothing (no items).
        /// </summary>
        [Handles(PRESENT_AS_A_GIFT)]
        private Reply PresentGift(Call call, Player player)
        {
            int friendId = Tables.Int(call.Param, "value", -1);
            Player friend = State.ById(friendId);
            if (friend == null || !player.Friends.Contains(friendId))
            {
                return Error(NOT_A_FRIEND);
            }
            if (!Events(player, call.Now).PresentedTo.Add(friendId))
            {
                return Error(GIFT_SENT_TODAY);
            }
            Events(friend, call.Now).GiftsWaiting.Add(player.Id);
            return Ok(new PetDto[0]);
        }

        /// <summary>
        /// LOOKUP_GIFT {ur_id}: accepted when friends' gifts wait, else NO_GIFT_WAITING.
        /// </summary>
        [Handles(LOOKUP_GIFT)]
        private Reply LookupGift(Call call, Player player)
        {
            int waiting = Events(player, call.Now).GiftsWaiting.Count;
            return waiting > 0 ? Ok(new int[] { waiting }) : Error(NO_GIFT_WAITING);
        }

        /// <summary>
        /// ACCEPT_GIFT {ur_id}: all the friends' gifts waiting: one GIFT_BOTTLE power bottle each (in the
        /// pet form the client reads: pet_num the bottle, pet_level the count).
        /// </summary>
        [Handles(ACCEPT_GIFT)]
        private Reply AcceptGift(Call call, Player player)
        {
            EventRecord record = Events(player, call.Now);
            if (record.GiftsWaiting.Count == 0)
            {
                return Error(NO_GIFT_WAITING);
            }
            int count = record.GiftsWaiting.Count;
            record.GiftsWaiting.Clear();
            player.Batteries[GIFT_BOTTLE - BOTTLE_SMALL] += count;
            PetDto bottles = new PetDto();
            bottles.pet_num = GIFT_BOTTLE;
            bottles.pet_level = count;
            return Ok(new PetDto[] { bottles });
        }

        #endregion

        #region activities

        /// <summary>
        /// EXCESS_LIST / ACTIVITY_CONTENTS {ur_id}: the activities the server runs now.
        /// </summary>
        [Handles(ACTIVITY_CONTENTS)]
        private Reply ExcessList(Call call, Player player)
        {
            List<int> running = new List<int>(RunningEvents);
            running.Sort();
            return Ok(running.ToArray());
        }

        /// <summary>
        /// WISH_STATE {ur_id}: the wheel is open (state) while the wish event runs and wishes are left
        /// today; a wish costs WISH_COST gems; the event's day ends at the next midnight (UTC).
        /// </summary>
        [Handles(WISH_STATE)]
        private Reply WishState(Call call, Player player)
        {
            EventRecord record = Events(player, call.Now);
            WishStateDto state = new WishStateDto();
            state.count = RunningEvents.Contains(EVENT_WISH) ? WISHES_PER_DAY - record.WishesUsed : 0;
            state.state = state.count > 0;
            state.cost = WISH_COST;
            state.end = (call.Now / 86400 + 1) * 86400;
            return Ok(state);
        }

        /// <summary>
        /// AWARD_LIST {ur_id}: the wheel's prizes (WISH_GEMS gems).
        /// </summary>
        [Handles(AWARD_LIST)]
        private Reply WishList(Call call, Player player)
        {
            if (!RunningEvents.Contains(EVENT_WISH))
            {
                return Error(EVENT_NOT_RUNNING);
            }
            WishItemDto[] items = new WishItemDto[WISH_GEMS.Length];
            for (int i = 0; i < items.Length; i++)
            {
                items[i] = new WishItemDto();
                items[i].type = 1;
                items[i].value = WISH_GEMS[i];
            }
            return Ok(items);
        }

        /// <summary>
        /// AWARD_RESULT {ur_id}: one wish: WISH_COST gems paid, a prize of the wheel drawn at random and
        /// given; the reply is the prize's place on the wheel.
        /// </summary>
        [Handles(AWARD_RESULT)]
        private Reply Wish(Call call, Player player)
        {
            if (!RunningEvents.Contains(EVENT_WISH))
            {
                return Error(EVENT_NOT_RUNNING);
            }
            EventRecord record = Events(player, call.Now);
            if (record.WishesUsed >= WISHES_PER_DAY)
            {
                return Error(NO_WISHES_LEFT);
            }
            if (player.Stone < WISH_COST)
            {
                return Error(NOT_ENOUGH_STONE);
            }
            record.WishesUsed++;
            int place = wheel.Next(WISH_GEMS.Length);
            player.Stone += WISH_GEMS[place] - WISH_COST;
            return Ok(new int[] { place });
        }

        /// <summary>
        /// The blessing streak as it stands on the day of now: broken (back to 0) when a day was missed.
        /// </summary>
        private bool BreakStreak(EventRecord record, long now)
        {
            long day = now / 86400;
            if (record.BlessStreak > 0 && record.LastBlessDay < day - 1)
            {
                record.BlessStreak = 0;
                return true;
            }
            return false;
        }

        /// <summary>
        /// BLESSING_STATE {ur_id}: days blessed in a row out of BLESS_DAYS, whether today's blessing is
        /// used, and whether the streak was just broken.
        /// </summary>
        [Handles(BLESSING_STATE)]
        private Reply BlessingState(Call call, Player player)
        {
            if (!RunningEvents.Contains(EVENT_BLESSING))
            {
                return Error(EVENT_NOT_RUNNING);
            }
            EventRecord record = Events(player, call.Now);
            BlessingStateDto state = new BlessingStateDto();
            state.discontinuous = BreakStreak(record, call.Now);
            state.currCount = record.BlessStreak;
            state.maxCount = BLESS_DAYS;
            state.minMaxCount = BLESS_DAYS;
            state.used = record.BlessedToday;
            return Ok(state);
        }

        /// <summary>
        /// BLESSING_PRIZE {ur_id}: today's blessing, once a day: day n of the streak gives the n-th pet
        /// of the pet table; after BLESS_DAYS the streak starts again.
        /// </summary>
        [Handles(BLESSING_PRIZE)]
        private Reply BlessingPrize(Call call, Player player)
        {
            if (!RunningEvents.Contains(EVENT_BLESSING))
            {
                return Error(EVENT_NOT_RUNNING);
            }
            EventRecord record = Events(player, call.Now);
            if (record.BlessedToday)
            {
                return Error(ALREADY_TAKEN);
            }
            BreakStreak(record, call.Now);
            record.BlessedToday = true;
            record.LastBlessDay = call.Now / 86400;
            record.BlessStreak = record.BlessStreak % BLESS_DAYS + 1;
            return Ok(PetPrize(player, record.BlessStreak - 1));
        }

        /// <summary>
        /// A prize of one pet of the pet table (at place, in turn) as RewardData type 2.
        /// </summary>
        private PrizeListDto PetPrize(Player player, int place)
        {
            PrizeListDto prizes = new PrizeListDto();
            List<PrizeDto> list = new List<PrizeDto>();
            if (Tables.Pets.Count > 0)
            {
                int number = Tables.Int(Tables.Pets[place % Tables.Pets.Count], "number");
                foreach (PetDto pet in Grant(player, new RewardItemDto[] { Item(REWARD_PET, number) }).p)
                {
                    PrizeDto prize = new PrizeDto();
                    prize.type = 2;
                    prize.rw_pet = pet;
                    list.Add(prize);
                }
            }
            prizes.reward = list.ToArray();
            return prizes;
        }

        /// <summary>
        /// CONVENTION_STATE {ur_id}: the two windows (hours of the server's local day) and whether each
        /// was used today.
        /// </summary>
        [Handles(CONVENTION_STATE)]
        private Reply ConventionState(Call call, Player player)
        {
            if (!RunningEvents.Contains(EVENT_CONVENTION))
            {
                return Error(EVENT_NOT_RUNNING);
            }
            EventRecord record = Events(player, call.Now);
            ConventionStateDto state = new ConventionStateDto();
            state.amStart = AmStart;
            state.amEnd = AmEnd;
            state.amUsed = record.AmTaken;
            state.pmStart = PmStart;
            state.pmEnd = PmEnd;
            state.pmUsed = record.PmTaken;
            return Ok(state);
        }

        /// <summary>
        /// CONVENTION_PRIZE {ur_id, value: 1 morning, 2 afternoon}: within that window, once a day,
        /// CONVENTION_POWER power (up to the level's most, as the client's AddPower).
        /// </summary>
        [Handles(CONVENTION_PRIZE)]
        private Reply ConventionPrize(Call call, Player player)
        {
            if (!RunningEvents.Contains(EVENT_CONVENTION))
            {
                return Error(EVENT_NOT_RUNNING);
            }
            int half = Tables.Int(call.Param, "value", -1);
            if (half != 1 && half != 2)
            {
                return Error(BAD_PARAMETER);
            }
            int hour = DateTimeOffset.FromUnixTimeSeconds(call.Now).ToLocalTime().Hour;
            int start = half == 1 ? AmStart : PmStart;
            int end = half == 1 ? AmEnd : PmEnd;
            if (hour < start || hour >= end)
            {
                return Error(OUT_OF_WINDOW);
            }
            EventRecord record = Events(player, call.Now);
            if (half == 1 ? record.AmTaken : record.PmTaken)
            {
                return Error(ALREADY_TAKEN);
            }
            if (half == 1)
            {
                record.AmTaken = true;
            }
            else
            {
                record.PmTaken = true;
            }
            player.Power = Math.Min(MaxPower(player.Level), player.Power + CONVENTION_POWER);
            ConventionPrizeDto prize = new ConventionPrizeDto();
            prize.value = CONVENTION_POWER;
            return Ok(prize);
        }

        /// <summary>
        /// COMPOTE_STATE {ur_id}: accepted while the compote event runs.
        /// </summary>
        [Handles(COMPOTE_STATE)]
        private Reply CompoteState(Call call, Player player)
        {
            return RunningEvents.Contains(EVENT_COMPOTE) ? Ok(null) : Error(EVENT_NOT_RUNNING);
        }

        /// <summary>
        /// COMPOTE_PRIZE {ur_id}: while the compote runs, once a day, a pet of the pet table (in turn by
        /// the day).
        /// </summary>
        [Handles(COMPOTE_PRIZE)]
        private Reply CompotePrize(Call call, Player player)
        {
            if (!RunningEvents.Contains(EVENT_COMPOTE))
            {
                return Error(EVENT_NOT_RUNNING);
            }
            EventRecord record = Events(player, call.Now);
            if (record.CompoteTaken)
            {
                return Error(ALREADY_TAKEN);
            }
            record.CompoteTaken = true;
            return Ok(PetPrize(player, (int)(call.Now / 86400)));
        }

        #endregion

        #region bulletin and raiders

        /// <summary>
        /// The notice board of the bulletin table; each picture is a file of the server's cdn, each
        /// link (of a Link entry) a page of the server.
        /// </summary>
        private void SeedBulletins()
        {
            foreach (JsonObject row in Tables.Bulletins)
            {
                BulletinDto entry = new BulletinDto();
                entry.tc = Url + "cdn/" + Tables.Str(row, "tc");
                entry.lty = Tables.Int(row, "lty");
                entry.tl = Tables.Str(row, "tl").Length > 0 ? Url + Tables.Str(row, "tl") : "";
                Bulletins.Add(entry);
            }
        }

        /// <summary>
        /// BULLETIN_INFO {ur_id}: the bulletin's entries.
        /// </summary>
        [Handles(BULLETIN_INFO)]
        private Reply BulletinInfo(Call call, Player player)
        {
            return Ok(Bulletins.ToArray());
        }

        /// <summary>
        /// After an accepted WIN_BATTLE: the floor's record of wins keeps the player, their first team as
        /// it stands, its strength (the team's gs) and the battle's rounds and revives (its statictis).
        /// </summary>
        private void RecordClear(Call call, Player player)
        {
            int floor = Tables.Int(call.Param, "floorid", -1);
            JsonObject stats = call.Param["statictis"] as JsonObject;
            Team team = player.Teams.Count > 0 ? player.Teams[0] : null;
            FloorClear clear = new FloorClear();
            clear.Time = call.Now;
            clear.Gs = team != null ? team.Score : 0;
            clear.Rounds = Tables.Int(stats, "rounds");
            RaiderDto raider = new RaiderDto();
            raider.a = new int[] { player.Id, player.Icon, clear.Gs, clear.Rounds, Tables.Int(stats, "revive"), player.Level, player.Sex };
            raider.n = player.Name;
            List<int[]> gifts = new List<int[]>();
            foreach (KeyValuePair<int, int> gift in LearnedGifts(player))
            {
                gifts.Add(new int[] { gift.Key, gift.Value });
            }
            raider.g = gifts.ToArray();
            List<RaiderTeamDto> members = new List<RaiderTeamDto>();
            if (team != null)
            {
                for (int i = 0; i < team.Members.Length; i++)
                {
                    OwnedPet pet = player.Pet(team.Members[i]);
                    if (pet == null)
                    {
                        continue;
                    }
                    RaiderTeamDto member = new RaiderTeamDto();
                    member.p = new int[] { pet.Number, pet.Level, pet.LeaderSkill, i == 0 ? 1 : 0, pet.Exp, pet.Slots };
                    member.add = new short[] { (short)pet.Add[0], (short)pet.Add[1], (short)pet.Add[2], (short)pet.Add[3] };
                    member.sk = pet.Skills.ConvertAll(s => new int[] { s.id, s.level }).ToArray();
                    member.psk = new int[] { pet.PassiveSkill, pet.PassiveLevel, pet.PassiveExp };
                    members.Add(member);
                }
            }
            raider.t = members.ToArray();
            clear.Raider = raider;
            List<FloorClear> clears;
            if (!floorClears.TryGetValue(floor, out clears))
            {
                clears = new List<FloorClear>();
                floorClears.Add(floor, clears);
            }
            clears.Add(clear);
        }

        /// <summary>
        /// CHANLLEGE_TEAM {ur_id, floorid}: the teams that won the floor: the first, the strongest (gs),
        /// the one of fewest rounds and the RAIDERS_LATELY latest, newest first. A floor nobody won
        /// has none (nulls and an empty list).
        /// </summary>
        [Handles(CHANLLEGE_TEAM)]
        private Reply ChallengeTeams(Call call, Player player)
        {
            ChallengeTeamDto teams = new ChallengeTeamDto();
            List<FloorClear> clears;
            if (!floorClears.TryGetValue(Tables.Int(call.Param, "floorid", -1), out clears) || clears.Count == 0)
            {
                teams.lately = new RaiderDto[0];
                return Ok(teams);
            }
            FloorClear strongest = clears[0];
            FloorClear quickest = clears[0];
            foreach (FloorClear clear in clears)
            {
                if (clear.Gs > strongest.Gs)
                {
                    strongest = clear;
                }
                if (clear.Rounds < quickest.Rounds)
                {
                    quickest = clear;
                }
            }
            teams.fst = clears[0].Raider;
            teams.pwr = strongest.Raider;
            teams.bout = quickest.Raider;
            List<RaiderDto> lately = new List<RaiderDto>();
            for (int i = clears.Count - 1; i >= 0 && lately.Count < RAIDERS_LATELY; i--)
            {
                lately.Add(clears[i].Raider);
            }
            teams.lately = lately.ToArray();
            return Ok(teams);
        }

        #endregion
    }
}
