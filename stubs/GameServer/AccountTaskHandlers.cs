// Stand-in for the game's server: task progress and task rewards, the reward claims (continuous days, month card,
// daily sign-in, new levels, day mission), the profile change, account binding and deletion, bulletins and raiders.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
    /// <summary>
    /// What a claim gives: coins and gems added to the player's, power bottles, and pets or skill
    /// books in the form the client reads as Gambling (TaskRewardRespData and its kin).
    /// </summary>
    public class RewardGainDto
    {
        public int coin;
        public int stone;
        public BatteryDto[] batteryList;
        public PetDto[] p;
    }

    public class BatteryDto
    {
        public int number;
        public int count;
    }

    /// <summary>
    /// A player's claims the other state does not keep: the day they belong to and what was taken.
    /// </summary>
    public class ClaimRecord
    {
        public long Day = -1;
        // daily-task score tiers taken today
        public HashSet<int> TaskTiers = new HashSet<int>();
        // today's continuous-day reward (ADDUP_REWARD), daily sign-in reward (QQDAILY_REWARD_GET) and month-card gems
        public bool AddUpTaken;
        public bool SignInTaken;
        public bool MonthCardTaken;
    }

    /// <summary>
    /// What a player took once and for all: new-level rewards and day-mission prizes; the month
    /// card's last day (a day number, -1 without a card); the device's push token.
    /// </summary>
    public class OnceRecord
    {
        public HashSet<int> LevelRewards = new HashSet<int>();
        public HashSet<int> DayMissionPrizes = new HashSet<int>();
        public long MonthCardLastDay = -1;
        public string PushToken;
    }

    public class BundleDto
    {
        public string message;
        public string item_banner;
        public string new_price;
        public string old_price;
        public string sTime;
        public string eTime;
    }

    public class MonthlyBundleDto
    {
        public string rewarded;
        public int gems;
        public int coins;
        public int[] monsters;
        public string[] petInfo;
    }

    public class AddUpDto
    {
        public AddUpGainDto rs;
    }

    public class AddUpGainDto
    {
        public int stone;
        public int coin;
        public PetDto[] pet;
    }

    public class SignInItemDto
    {
        public int p;
        public int n;
    }

    public class SignInListDto
    {
        public SignInItemDto[] o1;
        public SignInItemDto[] o2;
        public SignInItemDto[] o3;
        public SignInItemDto[] o4;
        public SignInItemDto[] o5;
        public SignInItemDto[] o6;
        public SignInItemDto[] o7;
    }

    public class SignInStateDto
    {
        public SignInListDto data;
        public int curDay;
    }

    public class SignInGainDto
    {
        public int stone;
        public int coin;
        public int friend;
        public SignInItemDto[] battery;
        public PetDto[] pet;
    }

    public class LevelMonsterDto
    {
        public int Monster_Num;
        public int Monster_Lv;
    }

    public class LevelRewardDto
    {
        public int lv;
        public int st;
        public int coin;
        public int stone;
        public LevelMonsterDto[] monsters;
    }

    public class LevelRewardGainDto
    {
        public int coin;
        public int stone;
        public PetDto[] pet;
    }

    public class PrizeDto
    {
        public int type;
        public int value;
        public PetDto rw_pet;
    }

    public partial class Server
    {
        // act codes of the requests the task triggers count (RequestFactory.actOf)
        public const int BUY_COIN = 158;
        public const int PETLVLUPREQUEST = 159;
        public const int PETEVOLUTIONREQUEST = 160;
        public const int FDLOTTERY = 161;
        public const int STONELOTTERY = 162;
        public const int WINBATTLEREQUEST = 163;
        public const int PETSMASH = 164;
        public const int FRIEND_ACCEPTED = 165;
        // HandleApplyParam.yes_no of an accepted friend (Config.ACCEPT_FRIENDS)
        public const int ACCEPT_FRIENDS = 1;
        // a main task is finished when its finished steps' grades add up to this
        public const int MAIN_TASK_FULL = 100;

        // reward item kinds (TaskRewardType)
        public const int REWARD_COIN = 1;
        public const int REWARD_PET = 2;
        public const int REWARD_STONE = 3;

        // RequestType values of this group
        public const int MONTHLY_REWARD = 1;
        public const int ADDUP_REWARD = 2;
        public const int MODIFY_NAME = 6;
        public const int BIND_REGISTER = 80;
        public const int QQDAILY_REWARD = 81;
        public const int QQDAILY_REWARD_GET = 82;
        public const int NEW_LEVEL_REWARD = 102;
        public const int RECEIVE_NEW_LEVEL_REWARD = 103;
        public const int DAYMISSION_STATE = 115;
        public const int DAYMISSION_PRIZE = 116;
        public const int PUSH_TOKEN_TO_SERVER = 120;
        public const int DELETE_USER = 151;
        public const int LIMITED_TIME_EVENT = 156;

        // errorCode values of this group
        public const int NOT_REACHED = 9020;
        public const int ALREADY_TAKEN = 9021;
        public const int SENSITIVE_NAME = 9022;

        // rules of the stand-in
        // the longest name (the avatar screen cuts names to it)
        public const int NAME_MAX = 7;
        public const int ADDUP_COIN = 100;
        public const int ADDUP_MAX_DAYS = 7;
        public const int MONTH_CARD_GEMS = 10;
        public const int LEVEL_REWARD_STEP = 5;
        public const int LEVEL_REWARD_COIN = 100;
        // the sign-in milestones (total login days), as QQDailyRewardView shows them
        public static readonly int[] SIGN_IN_DAYS = new int[] { 1, 3, 7, 14, 21, 30, 45 };

        private readonly Dictionary<int, ClaimRecord> claims = new Dictionary<int, ClaimRecord>();
        private readonly Dictionary<int, OnceRecord> onces = new Dictionary<int, OnceRecord>();
        private List<string> sensitiveWords;

        private OnceRecord Once(Player player)
        {
            OnceRecord record;
            if (!onces.TryGetValue(player.Id, out record))
            {
                record = new OnceRecord();
                onces.Add(player.Id, record);
            }
            return record;
        }

        /// <summary>
        /// The player's claims of the day of now (yesterday's are forgotten).
        /// </summary>
        private ClaimRecord Claims(Player player, long now)
        {
            ClaimRecord record;
            if (!claims.TryGetValue(player.Id, out record))
            {
                record = new ClaimRecord();
                claims.Add(player.Id, record);
            }
            long day = now / 86400;
            if (record.Day != day)
            {
                record.Day = day;
                record.TaskTiers.Clear();
                record.AddUpTaken = false;
                record.SignInTaken = false;
                record.MonthCardTaken = false;
            }
            return record;
        }

        #region task progress

        /// <summary>
        /// After an accepted request, the daily and main tasks advance as the client's TaskTrigger and
        /// MainTaskTrigger advance them on the same reply, so that both keep the same progress: by
        /// the request's act; a draw also by its kind of egg, a won or smashed floor by its floor
        /// (the floor id without its first digit), a friend only when accepted. The daily login is
        /// counted by the login itself, once a day.
        /// </summary>
        private void FollowTasks(Call call)
        {
            Player player = Caller(call);
            if (player == null)
            {
                return;
            }
            switch (call.Act)
            {
                case BUY_COIN:
                case PETLVLUPREQUEST:
                case PETEVOLUTIONREQUEST:
                    CountTasks(player, call.Act, row => true);
                    CountMainSteps(player, call.Act, row => true);
                    break;
                case FDLOTTERY:
                case STONELOTTERY:
                    {
                        int kind = LotteryTaskType(Tables.Str(call.Param, "randType"));
                        CountTasks(player, call.Act, row => Tables.Int(row, "tasktype") == kind);
                        CountMainSteps(player, call.Act, row => Tables.Int(row, "tasktype") == kind);
                    }
                    break;
                case WINBATTLEREQUEST:
                case PETSMASH:
                    {
                        if (call.Act == WINBATTLEREQUEST)
                        {
                            RecordClear(call, player);
                        }
                        int floor = WithoutFirstDigit(Tables.Int(call.Param, "floorid"));
                        // a smash counts for the daily tasks and the main steps as a win
                        CountTasks(player, WINBATTLEREQUEST, row => Tables.Int(row, "goal") == floor);
                        CountMainSteps(player, WINBATTLEREQUEST, row => Tables.Int(row, "goal") == floor);
                    }
                    break;
                case FRIEND_ACCEPTED:
                    if (Tables.Int(call.Param, "yes_no") == ACCEPT_FRIENDS)
                    {
                        CountTasks(player, call.Act, row => true);
                        CountMainSteps(player, call.Act, row => true);
                    }
                    break;
            }
        }

        /// <summary>
        /// The task type of a draw (the client's TaskType.Convert).
        /// </summary>
        public static int LotteryTaskType(string randType)
        {
            switch (randType)
            {
                case "friendShip": return 6;
                case "stone":
                case "free": return 7;
                case "book": return 8;
                case "egg12": return 9;
                case "12FdEgg": return 10;
                default: return 0;
            }
        }

        /// <summary>
        /// The number without its first digit (the client's MathHelper.rmFirstPos): 101 gives 1.
        /// </summary>
        public static int WithoutFirstDigit(int id)
        {
            string text = Math.Abs(id).ToString();
            return text.Length <= 1 ? 0 : int.Parse(text.Substring(1));
        }

        private void CountTasks(Player player, int act, Func<JsonObject, bool> matches)
        {
            foreach (JsonObject row in Tables.Tasks)
            {
                if (Tables.Int(row, "act") != act || !matches(row))
                {
                    continue;
                }
                int id = Tables.Int(row, "id");
                int done;
                player.TaskProgress.TryGetValue(id, out done);
                if (done < Tables.Int(row, "times", 1))
                {
                    player.TaskProgress[id] = done + 1;
                }
            }
        }

        /// <summary>
        /// Steps of the main tasks not yet finished (nor rewarded) advance, up to their times.
        /// </summary>
        private void CountMainSteps(Player player, int act, Func<JsonObject, bool> matches)
        {
            foreach (JsonObject row in Tables.MainTaskSteps)
            {
                int task = Tables.Int(row, "belongsTo");
                if (Tables.Int(row, "act") != act || !matches(row) || player.MainTasksRewarded.Contains(task)
                    || MainTaskProgress(player, task) >= MAIN_TASK_FULL)
                {
                    continue;
                }
                int id = Tables.Int(row, "id");
                int done;
                player.MainStepProgress.TryGetValue(id, out done);
                if (done < Tables.Int(row, "times", 1))
                {
                    player.MainStepProgress[id] = done + 1;
                }
            }
        }

        /// <summary>
        /// Today's score: the grades of the daily tasks done as many times as they ask.
        /// </summary>
        public int TaskScore(Player player)
        {
            int score = 0;
            foreach (JsonObject row in Tables.Tasks)
            {
                int done;
                player.TaskProgress.TryGetValue(Tables.Int(row, "id"), out done);
                if (done >= Tables.Int(row, "times", 1))
                {
                    score += Tables.Int(row, "grade");
                }
            }
            return score;
        }

        /// <summary>
        /// A main task's progress: the grades of its finished steps.
        /// </summary>
        public int MainTaskProgress(Player player, int task)
        {
            int total = 0;
            foreach (JsonObject row in Tables.MainTaskSteps)
            {
                if (Tables.Int(row, "belongsTo") != task)
                {
                    continue;
                }
                int done;
                player.MainStepProgress.TryGetValue(Tables.Int(row, "id"), out done);
                if (done >= Tables.Int(row, "times", 1))
                {
                    total += Tables.Int(row, "grade");
                }
            }
            return total;
        }

        #endregion

        #region task rewards

        /// <summary>
        /// GETTASKREWARD {ur_id, jifen}: the daily score tier of that score (one of GETTASKPERDAY's
        /// gift tiers), once a day, when today's score has reached it.
        /// </summary>
        [Handles(GETTASKREWARD)]
        private Reply TaskReward(Call call, Player player)
        {
            int score = Tables.Int(call.Param, "jifen", -1);
            RewardTierDto tier = null;
            foreach (RewardTierDto each in DailyTasks(call, player).gift)
            {
                if (each.k == score)
                {
                    tier = each;
                }
            }
            if (tier == null)
            {
                return Error(BAD_PARAMETER);
            }
            if (TaskScore(player) < score)
            {
                return Error(NOT_REACHED);
            }
            ClaimRecord record = Claims(player, call.Now);
            if (!record.TaskTiers.Add(score))
            {
                return Error(ALREADY_TAKEN);
            }
            return Ok(Grant(player, tier.d));
        }

        /// <summary>
        /// GETMAINTASKREWARD {ur_id, taskId}: a main task's reward (its GETMAINTASK gift), once,
        /// when its steps' grades have reached MAIN_TASK_FULL.
        /// </summary>
        [Handles(GETMAINTASKREWARD)]
        private Reply MainTaskReward(Call call, Player player)
        {
            int task = Tables.Int(call.Param, "taskId", -1);
            if (player.MainTasksRewarded.Contains(task))
            {
                return Error(ALREADY_TAKEN);
            }
            RewardTierDto gift = null;
            foreach (RewardTierDto each in MainTasks(call, player).gift)
            {
                if (each.k == task)
                {
                    gift = each;
                }
            }
            if (gift == null)
            {
                return Error(BAD_PARAMETER);
            }
            if (MainTaskProgress(player, task) < MAIN_TASK_FULL)
            {
                return Error(NOT_REACHED);
            }
            player.MainTasksRewarded.Add(task);
            return Ok(Grant(player, gift.d));
        }

        /// <summary>
        /// Gives the player reward items (kind t, value d): coins, gems, or a pet of number d when
        /// the pet box has room. What was given, as the client adds it.
        /// </summary>
        public RewardGainDto Grant(Player player, IEnumerable<RewardItemDto> items)
        {
            RewardGainDto gain = new RewardGainDto();
            List<PetDto> pets = new List<PetDto>();
            foreach (RewardItemDto item in items)
            {
                switch (item.t)
                {
                    case REWARD_COIN:
                        gain.coin += item.d;
                        break;
                    case REWARD_STONE:
                        gain.stone += item.d;
                        break;
                    case REWARD_PET:
                        if (Tables.Pet(item.d) != null && player.Pets.Count < player.PetBox)
                        {
                            OwnedPet pet = NewPet(item.d, 1);
                            player.Pets.Add(pet);
                            pets.Add(ToDto(pet));
                        }
                        break;
                }
            }
            player.Coin += gain.coin;
            player.Stone += gain.stone;
            gain.batteryList = new BatteryDto[0];
            gain.p = pets.ToArray();
            return gain;
        }

        #endregion

        #region profile and account

        /// <summary>
        /// True when the name holds one of the words of the SensitiveData table (case does not
        /// matter), as the client's SensitiveController finds them.
        /// </summary>
        public bool IsSensitive(string name)
        {
            if (sensitiveWords == null)
            {
                sensitiveWords = new List<string>();
                string path = System.IO.Path.Combine(Tables.Folder ?? "", "SensitiveData.txt");
                if (System.IO.File.Exists(path))
                {
                    foreach (string line in System.IO.File.ReadAllLines(path))
                    {
                        if (line.Trim().Length > 0)
                        {
                            sensitiveWords.Add(line.Trim().ToLowerInvariant());
                        }
                    }
                }
            }
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }
            string lower = name.ToLowerInvariant();
            foreach (string word in sensitiveWords)
            {
                if (lower.Contains(word))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// MODIFY_NAME {ur_id, name, head}: the new name (NAME_MAX characters at most, none of the
        /// sensitive words) and head icon.
        /// </summary>
        [Handles(MODIFY_NAME)]
        private Reply ModifyName(Call call, Player player)
        {
            string name = Tables.Str(call.Param, "name");
            if (string.IsNullOrEmpty(name) || name.Length > NAME_MAX)
            {
                return Error(BAD_PARAMETER);
            }
            if (IsSensitive(name))
            {
                return Error(SENSITIVE_NAME);
            }
            player.Name = name;
            player.Icon = Tables.Int(call.Param, "head", player.Icon);
            return Ok(new int[0]);
        }

        /// <summary>
        /// BIND_REGISTER {ur_id, account, type, …}: the player's account of a platform, unless
        /// another player holds it.
        /// </summary>
        [Handles(BIND_REGISTER)]
        private Reply BindRegister(Call call, Player player)
        {
            string account = Tables.Str(call.Param, "account");
            int platform = Tables.Int(call.Param, "type");
            if (string.IsNullOrEmpty(account))
            {
                return Error(BAD_PARAMETER);
            }
            Player holder = State.ByAccount(account, platform);
            if (holder != null && holder != player)
            {
                return Error(ALREADY_REGISTERED);
            }
            player.Account = account;
            player.Platform = platform;
            return Ok(null);
        }

        /// <summary>
        /// DELETE_USER {ur_id}: the player is gone, and so are the friendships with them.
        /// </summary>
        [Handles(DELETE_USER)]
        private Reply DeleteUser(Call call, Player player)
        {
            State.Players.Remove(player.Id);
            foreach (Player other in State.Players.Values)
            {
                other.Friends.Remove(player.Id);
            }
            claims.Remove(player.Id);
            onces.Remove(player.Id);
            return Ok(new int[0]);
        }

        /// <summary>
        /// PUSH_TOKEN_TO_SERVER {ur_id, token}: the device's push token is kept.
        /// </summary>
        [Handles(PUSH_TOKEN_TO_SERVER)]
        private Reply PushToken(Call call, Player player)
        {
            Once(player).PushToken = Tables.Str(call.Param, "token");
            return Ok(new int[0]);
        }

        #endregion

        #region login rewards

        /// <summary>
        /// ADDUP_REWARD {ur_id}: once a day, the continuous-day reward: ADDUP_COIN coins per day of
        /// the run and one gem per day, the run counted up to ADDUP_MAX_DAYS; on the
        /// ADDUP_MAX_DAYS-th day and after also a pet (the table's pet of that place). Taken
        /// already: no data.
        /// </summary>
        [Handles(ADDUP_REWARD)]
        private Reply AddUpReward(Call call, Player player)
        {
            ClaimRecord record = Claims(player, call.Now);
            if (record.AddUpTaken || player.ContinuousDay <= 0)
            {
                return Ok(null);
            }
            record.AddUpTaken = true;
            int days = Math.Min(player.ContinuousDay, ADDUP_MAX_DAYS);
            List<RewardItemDto> items = new List<RewardItemDto>();
            items.Add(Item(REWARD_COIN, ADDUP_COIN * days));
            items.Add(Item(REWARD_STONE, days));
            if (days >= ADDUP_MAX_DAYS && Tables.Pets.Count > 0)
            {
                items.Add(Item(REWARD_PET, Tables.Int(Tables.Pets[(player.ContinuousDay - 1) % Tables.Pets.Count], "number")));
            }
            RewardGainDto gain = Grant(player, items);
            AddUpDto data = new AddUpDto();
            data.rs = new AddUpGainDto();
            data.rs.coin = gain.coin;
            data.rs.stone = gain.stone;
            data.rs.pet = gain.p;
            return Ok(data);
        }

        /// <summary>
        /// MONTHLY_REWARD {ur_id}: the month card's day: its MONTH_CARD_GEMS gems, given with the
        /// first reply of the day while the card lasts (without a card the reply only shows what a
        /// card gives). Every later reply of the day says rewarded "true", and the login chain
        /// goes on past the card's view.
        /// </summary>
        [Handles(MONTHLY_REWARD)]
        private Reply MonthlyReward(Call call, Player player)
        {
            ClaimRecord record = Claims(player, call.Now);
            MonthlyBundleDto bundle = new MonthlyBundleDto();
            bundle.gems = MONTH_CARD_GEMS;
            bundle.monsters = new int[0];
            bundle.petInfo = new string[0];
            bundle.rewarded = "false";
            if (record.MonthCardTaken)
            {
                bundle.rewarded = "true";
            }
            else
            {
                record.MonthCardTaken = true;
                if (Once(player).MonthCardLastDay >= call.Now / 86400)
                {
                    player.Stone += MONTH_CARD_GEMS;
                }
            }
            return Ok(new MonthlyBundleDto[] { bundle });
        }

        /// <summary>
        /// A month card for the player, from today for so many days (what a paid purchase gives;
        /// only a test's own call).
        /// </summary>
        public void GiveMonthCard(Player player, int days)
        {
            Once(player).MonthCardLastDay = DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 86400 + days - 1;
        }

        /// <summary>
        /// LIMITED_TIME_EVENT {ur_id}: the bundles of the limitedtime table on sale now (each day
        /// from startHour to endHour, the server's local time), with today's start and end and the
        /// banner a file of the server's cdn; none on sale, and the login chain goes on to the
        /// month card.
        /// </summary>
        [Handles(LIMITED_TIME_EVENT)]
        private Reply LimitedTimeEvent(Call call, Player player)
        {
            DateTime now = DateTimeOffset.FromUnixTimeSeconds(call.Now).ToLocalTime().DateTime;
            List<BundleDto> onSale = new List<BundleDto>();
            foreach (JsonObject row in Tables.LimitedTimeBundles)
            {
                DateTime start = now.Date.AddHours(Tables.Int(row, "startHour"));
                DateTime end = now.Date.AddHours(Tables.Int(row, "endHour"));
                if (now >= start && now < end)
                {
                    BundleDto bundle = new BundleDto();
                    bundle.message = Tables.Str(row, "message");
                    bundle.item_banner = Url + "cdn/" + Tables.Str(row, "item_banner");
                    bundle.new_price = Tables.Str(row, "new_price");
                    bundle.old_price = Tables.Str(row, "old_price");
                    bundle.sTime = start.ToString("yyyy-MM-dd HH:mm:ss");
                    bundle.eTime = end.ToString("yyyy-MM-dd HH:mm:ss");
                    onSale.Add(bundle);
                }
            }
            return Ok(onSale.ToArray());
        }

        /// <summary>
        /// The prizes of the sign-in milestones (total login days SIGN_IN_DAYS): milestone i gives
        /// one pet of the pet table (in turn), the last one three.
        /// </summary>
        private SignInItemDto[][] SignInPrizes()
        {
            SignInItemDto[][] prizes = new SignInItemDto[SIGN_IN_DAYS.Length][];
            int next = 0;
            for (int i = 0; i < prizes.Length; i++)
            {
                int count = i == prizes.Length - 1 ? 3 : 1;
                prizes[i] = new SignInItemDto[count];
                for (int k = 0; k < count; k++)
                {
                    SignInItemDto item = new SignInItemDto();
                    item.p = Tables.Pets.Count > 0 ? Tables.Int(Tables.Pets[next % Tables.Pets.Count], "number") : 0;
                    item.n = 1;
                    next++;
                    prizes[i][k] = item;
                }
            }
            return prizes;
        }

        /// <summary>
        /// QQDAILY_REWARD {ur_id}: the milestones' prizes, and curDay: 0 while today's prize is not
        /// taken, else the total login days.
        /// </summary>
        [Handles(QQDAILY_REWARD)]
        private Reply SignInState(Call call, Player player)
        {
            SignInItemDto[][] prizes = SignInPrizes();
            SignInListDto list = new SignInListDto();
            list.o1 = prizes[0];
            list.o2 = prizes[1];
            list.o3 = prizes[2];
            list.o4 = prizes[3];
            list.o5 = prizes[4];
            list.o6 = prizes[5];
            list.o7 = prizes[6];
            SignInStateDto state = new SignInStateDto();
            state.data = list;
            state.curDay = Claims(player, call.Now).SignInTaken ? player.TotalDay : 0;
            return Ok(state);
        }

        /// <summary>
        /// QQDAILY_REWARD_GET {ur_id}: on a milestone day (total login days), once, that
        /// milestone's pets.
        /// </summary>
        [Handles(QQDAILY_REWARD_GET)]
        private Reply SignInGet(Call call, Player player)
        {
            int milestone = Array.IndexOf(SIGN_IN_DAYS, player.TotalDay);
            if (milestone < 0)
            {
                return Error(NOT_REACHED);
            }
            ClaimRecord record = Claims(player, call.Now);
            if (record.SignInTaken)
            {
                return Error(ALREADY_TAKEN);
            }
            record.SignInTaken = true;
            List<RewardItemDto> items = new List<RewardItemDto>();
            foreach (SignInItemDto prize in SignInPrizes()[milestone])
            {
                for (int i = 0; i < prize.n; i++)
                {
                    items.Add(Item(REWARD_PET, prize.p));
                }
            }
            RewardGainDto gain = Grant(player, items);
            SignInGainDto data = new SignInGainDto();
            data.battery = new SignInItemDto[0];
            data.pet = gain.p;
            return Ok(data);
        }

        #endregion

        #region level rewards and day mission

        /// <summary>
        /// The reward of each LEVEL_REWARD_STEP-th level of the userlevel table: LEVEL_REWARD_COIN
        /// coins and one gem per level, and a pet of the pet table (in turn) at level 1.
        /// </summary>
        private List<LevelRewardDto> LevelRewards(Player player)
        {
            List<LevelRewardDto> list = new List<LevelRewardDto>();
            OnceRecord once = Once(player);
            int place = 0;
            foreach (JsonObject row in Tables.Levels)
            {
                int level = Tables.Int(row, "level", Tables.Int(row, "lv", -1));
                if (level <= 1 || level % LEVEL_REWARD_STEP != 0)
                {
                    continue;
                }
                LevelRewardDto reward = new LevelRewardDto();
                reward.lv = level;
                reward.st = once.LevelRewards.Contains(level) ? 1 : 0;
                reward.coin = LEVEL_REWARD_COIN * level;
                reward.stone = level;
                LevelMonsterDto monster = new LevelMonsterDto();
                monster.Monster_Num = Tables.Pets.Count > 0 ? Tables.Int(Tables.Pets[place % Tables.Pets.Count], "number") : 0;
                monster.Monster_Lv = 1;
                reward.monsters = monster.Monster_Num > 0 ? new LevelMonsterDto[] { monster } : new LevelMonsterDto[0];
                place++;
                list.Add(reward);
            }
            return list;
        }

        /// <summary>
        /// NEW_LEVEL_REWARD {ur_id}: the level rewards, each marked st 1 once taken.
        /// </summary>
        [Handles(NEW_LEVEL_REWARD)]
        private Reply NewLevelRewards(Call call, Player player)
        {
            return Ok(LevelRewards(player).ToArray());
        }

        /// <summary>
        /// RECEIVE_NEW_LEVEL_REWARD {ur_id, value: level}: the reward of a level reached, once. The
        /// reply carries the player's new coin and gem totals and the pets given.
        /// </summary>
        [Handles(RECEIVE_NEW_LEVEL_REWARD)]
        private Reply ReceiveLevelReward(Call call, Player player)
        {
            int level = Tables.Int(call.Param, "value", -1);
            LevelRewardDto reward = LevelRewards(player).Find(r => r.lv == level);
            if (reward == null)
            {
                return Error(BAD_PARAMETER);
            }
            if (player.Level < level)
            {
                return Error(NOT_REACHED);
            }
            if (!Once(player).LevelRewards.Add(level))
            {
                return Error(ALREADY_TAKEN);
            }
            List<RewardItemDto> items = new List<RewardItemDto>();
            items.Add(Item(REWARD_COIN, reward.coin));
            items.Add(Item(REWARD_STONE, reward.stone));
            foreach (LevelMonsterDto monster in reward.monsters)
            {
                items.Add(Item(REWARD_PET, monster.Monster_Num));
            }
            RewardGainDto gain = Grant(player, items);
            LevelRewardGainDto data = new LevelRewardGainDto();
            data.coin = player.Coin;
            data.stone = player.Stone;
            data.pet = gain.p;
            return Ok(data);
        }

        /// <summary>
        /// The day-mission day of a DayMission row (index), its state for the player: taken (2),
        /// open (1) once the player has logged in on that many days, else not yet (0).
        /// </summary>
        private int DayMissionState(Player player, int index)
        {
            if (Once(player).DayMissionPrizes.Contains(index))
            {
                return 2;
            }
            return player.TotalDay >= index ? 1 : 0;
        }

        /// <summary>
        /// DAYMISSION_STATE {ur_id}: [index, state] of each day of the DayMission table.
        /// </summary>
        [Handles(DAYMISSION_STATE)]
        private Reply DayMissionStates(Call call, Player player)
        {
            List<int[]> states = new List<int[]>();
            foreach (JsonObject row in DayMissionRows())
            {
                int index = Tables.Int(row, "index");
                states.Add(new int[] { index, DayMissionState(player, index) });
            }
            return Ok(states.ToArray());
        }

        /// <summary>
        /// DAYMISSION_PRIZE {ur_id, value: index}: an open day's prize, once: what the row's prize
        /// text names ("N coins", "N gems" or "pet N").
        /// </summary>
        [Handles(DAYMISSION_PRIZE)]
        private Reply DayMissionPrize(Call call, Player player)
        {
            int index = Tables.Int(call.Param, "value", -1);
            JsonObject row = DayMissionRows().Find(r => Tables.Int(r, "index") == index);
            if (row == null)
            {
                return Error(BAD_PARAMETER);
            }
            int state = DayMissionState(player, index);
            if (state == 2)
            {
                return Error(ALREADY_TAKEN);
            }
            if (state != 1)
            {
                return Error(NOT_REACHED);
            }
            RewardItemDto item = PrizeOf(Tables.Str(row, "prize"));
            if (item == null)
            {
                return Error(BAD_PARAMETER);
            }
            Once(player).DayMissionPrizes.Add(index);
            RewardGainDto gain = Grant(player, new RewardItemDto[] { item });
            PrizeDto prize = new PrizeDto();
            // the client's ERewardItemType: 0 coins, 1 gems, 2 a pet
            if (gain.coin > 0)
            {
                prize.type = 0;
                prize.value = gain.coin;
            }
            else if (gain.stone > 0)
            {
                prize.type = 1;
                prize.value = gain.stone;
            }
            else
            {
                prize.type = 2;
                prize.rw_pet = gain.p.Length > 0 ? gain.p[0] : null;
            }
            return Ok(new PrizeDto[] { prize });
        }

        private List<JsonObject> DayMissionRows()
        {
            return Tables.ReadLines(Tables.Folder ?? "", "DayMission");
        }

        /// <summary>
        /// The item a prize text names: "N coins", "N gems" or "pet N"; null for anything else.
        /// </summary>
        public static RewardItemDto PrizeOf(string text)
        {
            string[] words = (text ?? "").Trim().ToLowerInvariant().Split(' ');
            int number;
            if (words.Length != 2)
            {
                return null;
            }
            if (words[0] == "pet" && int.TryParse(words[1], out number))
            {
                return Item(REWARD_PET, number);
            }
            if (!int.TryParse(words[0], out number))
            {
                return null;
            }
            if (words[1].StartsWith("coin"))
            {
                return Item(REWARD_COIN, number);
            }
            if (words[1].StartsWith("gem"))
            {
                return Item(REWARD_STONE, number);
            }
            return null;
        }

        private static RewardItemDto Item(int kind, int value)
        {
            RewardItemDto item = new RewardItemDto();
            item.t = kind;
            item.d = value;
            return item;
        }

        #endregion
    }
}
