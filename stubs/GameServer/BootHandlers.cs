// Stand-in for the game's server: boot, account and login requests, and the data the client loads after login.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class Server
    {
        // RequestType values of this group
        public const int CHECK_MACADDRESS = 4;
        public const int RETRIEVE_FRIEND_LIST = 13;
        public const int GET_ASSISTANT = 26;
        public const int GET_PET_LIST = 30;
        public const int GET_PET_TEAM_INFO = 31;
        public const int GET_SYSTEM_NOTICE = 43;
        public const int GET_AIM_INFO = 44;
        public const int SPECIAL_DUNGONES = 47;
        public const int GET_WORLD_MESSAGE = 56;
        public const int GET_PARTITION_SERVER = 57;
        public const int CHECK_REGISTER = 71;
        public const int REGISTER_WITH_THIRDPARTY_ACCOUNT = 72;
        public const int FINISHED_USERGUIDE = 73;
        public const int BIND_CHECKREGISTER = 79;
        public const int GETTASKPERDAY = 83;
        public const int GETMAINTASK = 85;
        public const int EXCESS_LIST = 92;
        public const int GOOGLE_LOGIN = 155;

        // rules of the stand-in
        public const int START_COIN = 5000;
        // the tutorial's fights end on this floor: a player past it has cleared the floors up to it
        // (the client's PlayerController.fullfillByNetwork counts them so from ur_help 1)
        public const int TUTORIAL_LAST_FLOOR = 5001;
        public const int START_STONE = 50;
        public const int START_PET_BOX = 30;
        public const int STARTER_PET_COUNT = 3;
        public const int STARTER_TEAM_COUNT = 2;
        // one point each ten minutes, as the client counts it (DragonTimer.TENMINUTE_EVENT)
        public const int POWER_REGEN_SECONDS = 600;
        public const int FRIEND_POINTS_PER_HELP = 10;
        public const int FRIEND_POINTS_MAX = 10000;
        public const int MAIN_TASK_DAYS = 7;
        public const int HELPER_COUNT = 10;
        // used when the userlevel table has no row for the level
        public const int BASE_MAX_POWER = 20;
        public const int BASE_MAX_FRIEND = 20;
        public const int BASE_MAX_COST = 30;

        private Reply Dispatch(Call call)
        {
            switch (call.Type)
            {
                case GET_PARTITION_SERVER: return PartitionServers();
                case GET_SYSTEM_NOTICE: return Ok(State.Notices.ToArray());
                case CHECK_MACADDRESS: return CheckMac(call);
                case CHECK_REGISTER:
                case BIND_CHECKREGISTER: return CheckRegister(call);
                case REGISTER_NEW_ACCOUNT:
                case REGISTER_WITH_THIRDPARTY_ACCOUNT: return Register(call);
            }
            Player player = Caller(call);
            if (player == null)
            {
                return IsKnown(call.Type) ? Error(UNKNOWN_PLAYER) : Error(UNKNOWN_REQUEST);
            }
            switch (call.Type)
            {
                case LOGIN:
                case GOOGLE_LOGIN: return Login(call, player);
                case GET_PET_LIST: return Ok(PetList(player));
                case FINISHED_USERGUIDE:
                    player.Help = 1;
                    player.FinishedFloor = Math.Max(player.FinishedFloor, TUTORIAL_LAST_FLOOR);
                    return Ok(PetList(player));
                case GET_PET_TEAM_INFO: return Ok(TeamList(player));
                case GET_AIM_INFO: return Ok(new AimInfoDto[] { AimInfo(player) });
                case GET_REWARD_LIST: return Ok(RewardInbox(call, player));
                case RETRIEVE_FRIEND_LIST: return Ok(FriendList(player));
                case SPECIAL_DUNGONES: return Ok(SpecialDungeons());
                case GETTASKPERDAY: return Ok(DailyTasks(call, player));
                case GETMAINTASK: return Ok(MainTasks(call, player));
                case EXCESS_LIST: return ExcessList(call, player);
                case GET_ASSISTANT: return Ok(Helpers(player));
                case GET_WORLD_MESSAGE: return Ok(State.WorldMessages.ToArray());
                default: return BattleDispatch(call, player);
            }
        }

        private static bool IsKnown(int type)
        {
            switch (type)
            {
                case LOGIN:
                case GOOGLE_LOGIN:
                case GET_PET_LIST:
                case FINISHED_USERGUIDE:
                case GET_PET_TEAM_INFO:
                case GET_AIM_INFO:
                case GET_REWARD_LIST:
                case RETRIEVE_FRIEND_LIST:
                case SPECIAL_DUNGONES:
                case GETTASKPERDAY:
                case GETMAINTASK:
                case EXCESS_LIST:
                case GET_ASSISTANT:
                case GET_WORLD_MESSAGE:
                    return true;
                default:
                    return IsBattleRequest(type);
            }
        }

        private void SeedNotices()
        {
            SystemNoticeDto welcome = new SystemNoticeDto();
            welcome.id = 1;
            welcome.type = 1;
            welcome.title = "Server";
            welcome.content = "Local game server " + Url;
            State.Notices.Add(welcome);
        }

        /// <summary>
        /// The partitions of the table "partition" (id, name, stat), each served by this server.
        /// </summary>
        private Reply PartitionServers()
        {
            List<PartitionServerDto> list = new List<PartitionServerDto>();
            foreach (JsonObject row in Tables.ReadLines(Tables.Folder, "partition"))
            {
                PartitionServerDto partition = new PartitionServerDto();
                partition.id = Tables.Str(row, "id");
                partition.name = Tables.Str(row, "name");
                partition.url = Url;
                partition.cdn = CdnUrl;
                partition.up = Url + "up/";
                partition.cb = Url + "pay/";
                partition.stat = Tables.Int(row, "stat");
                list.Add(partition);
            }
            return Ok(list.ToArray());
        }

        private Reply CheckMac(Call call)
        {
            Player player = State.ByMac(Tables.Str(call.Param, "mac"));
            UsrIdDto id = new UsrIdDto();
            id.ur_id = player != null ? player.Id : -1;
            id.need = player != null ? 0 : 1;
            Reply reply = Ok(new UsrIdDto[] { id });
            if (player == null)
            {
                reply.act = GUEST_LOGIN;
            }
            return reply;
        }

        private Reply CheckRegister(Call call)
        {
            int platform = Tables.Int(call.Param, "platform");
            Player player = State.ByAccount(Tables.Str(call.Param, "account"), platform);
            RegisterInfoDto info = new RegisterInfoDto();
            info.uid = player != null ? player.Id : -1;
            info.need = player != null ? 0 : 1;
            info.type = platform;
            Reply reply = Ok(info);
            if (player == null && call.Type == CHECK_REGISTER)
            {
                reply.act = REGISTER;
            }
            return reply;
        }

        /// <summary>
        /// The level a new player begins at (Program's --start-level), and the teams it begins with
        /// (--start-teams: more than the starter teams opens the extended ones, as EXTEND_TEAM_COUNT does).
        /// </summary>
        public int StartLevel = 1;

        /// <summary>
        /// The login's tbflag (Program's --taobao): 1 shows the Taobao code entry in the options.
        /// </summary>
        public int TaobaoFlag;
        public int StartTeams = STARTER_TEAM_COUNT;

        /// <summary>
        /// ur_help of a new player: 0 (the tutorial ahead) or 1 (the first tutorial done, as after
        /// FINISHED_USERGUIDE).
        /// </summary>
        public int StartHelp;

        /// <summary>
        /// Pets and skill books a new player also begins with, out of its teams: { number, level }
        /// each (a test's start option, as a lottery or a battle would have left them).
        /// </summary>
        public List<int[]> StartPets = new List<int[]>();

        /// <summary>
        /// The last floor a new player has already cleared (Program's --start-floor; 0: none).
        /// </summary>
        public int StartFloor = 0;

        /// <summary>
        /// A new player for a device (and platform account): starter pets (the chosen first pet and
        /// the next pets of the table) and two teams led by the first pet.
        /// </summary>
        private Reply Register(Call call)
        {
            string mac = Tables.Str(call.Param, "mac");
            string account = Tables.Str(call.Param, "account");
            int platform = Tables.Int(call.Param, "type");
            string name = Tables.Str(call.Param, "ur_name");
            if (string.IsNullOrEmpty(mac) || string.IsNullOrEmpty(name))
            {
                return Error(BAD_PARAMETER);
            }
            if (IsSensitive(name))
            {
                return Error(SENSITIVE_NAME);
            }
            if (State.ByMac(mac) != null || State.ByAccount(account, platform) != null)
            {
                return Error(ALREADY_REGISTERED);
            }
            Player player = new Player();
            player.Id = State.NewPlayerId();
            player.Mac = mac;
            player.Account = account;
            player.Platform = platform;
            player.Name = name;
            player.Sex = Tables.Int(call.Param, "ur_sex");
            player.Icon = Tables.Int(call.Param, "ur_icon");
            player.Coin = START_COIN;
            player.Stone = START_STONE;
            player.PetBox = START_PET_BOX;
            player.Created = call.Now;
            player.Level = StartLevel;
            player.Help = StartHelp;
            player.FinishedFloor = StartHelp == 1 ? Math.Max(StartFloor, TUTORIAL_LAST_FLOOR) : StartFloor;
            player.Power = MaxPower(player.Level);
            player.PowerTime = call.Now;
            foreach (int number in StarterPets(Tables.Int(call.Param, "pet_num")))
            {
                player.Pets.Add(NewPet(number, 1));
            }
            for (int type = 1; type <= STARTER_TEAM_COUNT; type++)
            {
                Team team = new Team();
                team.Id = State.NewTeamId();
                team.Type = type;
                for (int i = 0; i < player.Pets.Count && i < team.Members.Length; i++)
                {
                    team.Members[i] = player.Pets[i].Id;
                }
                player.Teams.Add(team);
            }
            foreach (int[] extra in StartPets)
            {
                player.Pets.Add(NewPet(extra[0], extra[1]));
            }
            if (StartTeams > STARTER_TEAM_COUNT)
            {
                ExtendTeams(player);
            }
            State.Players.Add(player.Id, player);
            // the operators' gifts of the systemreward table wait in the new player's inbox
            foreach (JsonObject gift in Tables.SystemRewards)
            {
                List<int> pets = new List<int>();
                foreach (JsonNode pet in gift["pets"] as JsonArray ?? new JsonArray())
                {
                    pets.Add((int)pet);
                }
                GiveSystemReward(player, Tables.Int(gift, "coin"), Tables.Int(gift, "stone"), pets.ToArray());
            }
            // and the operators' mail of the systemmail table in the mailbox
            foreach (JsonObject mail in Tables.SystemMails)
            {
                DeliverSystemMail(player.Id, mail, call.Now);
            }
            AppliedByOthers(player);
            UsrIdDto id = new UsrIdDto();
            id.ur_id = player.Id;
            return Ok(id);
        }

        /// <summary>
        /// The pet chosen on the register screen and, for a player past the tutorial (StartHelp 1)
        /// or one seeded with none chosen, the first others of the table up to STARTER_PET_COUNT, as
        /// the tutorial's fights would have given; a player who will play the tutorial has the
        /// chosen pet only, as its guide expects (it points at the pet box's places in id order:
        /// TALVENOPetBoxController).
        /// </summary>
        private List<int> StarterPets(int chosen)
        {
            List<int> numbers = new List<int>();
            if (Tables.Pet(chosen) != null)
            {
                numbers.Add(chosen);
            }
            int count = numbers.Count > 0 && StartHelp == 0 ? 1 : STARTER_PET_COUNT;
            foreach (JsonObject row in Tables.Pets)
            {
                if (numbers.Count >= count)
                {
                    break;
                }
                int number = Tables.Int(row, "number");
                if (number > 0 && !numbers.Contains(number))
                {
                    numbers.Add(number);
                }
            }
            return numbers;
        }

        /// <summary>
        /// A pet at a level from its table row: the row's level-1 stats (minHP, minAtt, minCure,
        /// speed), its leader and passive skills.
        /// </summary>
        public OwnedPet NewPet(int number, int level)
        {
            JsonObject row = Tables.Pet(number);
            OwnedPet pet = new OwnedPet();
            pet.Id = State.NewPetId();
            pet.Number = number;
            pet.Level = level;
            pet.Hp = Tables.Int(row, "minHP");
            pet.Attack = Tables.Int(row, "minAtt");
            pet.Recover = Tables.Int(row, "minCure");
            pet.Speed = Tables.Int(row, "speed");
            pet.LeaderSkill = Tables.Int(row, "lSkill");
            pet.PassiveSkill = Tables.Int(row, "pSkill");
            return pet;
        }

        /// <summary>
        /// Stamps the login: a new day counts towards totalDay and continuousDay (reset after a
        /// missed day) and clears the daily task progress; power regenerates one point per
        /// POWER_REGEN_SECONDS since the last change, up to the level's maximum.
        /// </summary>
        private Reply Login(Call call, Player player)
        {
            long day = call.Now / 86400;
            if (day != player.LoginDay)
            {
                player.ContinuousDay = player.LoginDay == day - 1 ? player.ContinuousDay + 1 : 1;
                player.TotalDay++;
                player.TaskProgress.Clear();
                player.LoginDay = day;
                CountTask(player, LOGINREQUEST);
            }
            int max = MaxPower(player.Level);
            if (player.Power < max)
            {
                long gained = (call.Now - player.PowerTime) / POWER_REGEN_SECONDS;
                player.Power = (int)Math.Min(max, player.Power + gained);
                player.PowerTime += gained * POWER_REGEN_SECONDS;
            }
            if (player.Power >= max)
            {
                player.PowerTime = call.Now;
            }
            player.LoginTime = call.Now;
            player.Crashes += Tables.Int(call.Param, "crash");

            LoginDataDto data = new LoginDataDto();
            data.ur_id = player.Id;
            data.ur_level = player.Level;
            data.ur_name = player.Name;
            data.ur_stone = player.Stone;
            data.ur_power = player.Power;
            data.ur_fvalue = player.FriendPoints;
            data.ur_petBox = player.PetBox;
            data.ur_coin = player.Coin;
            data.ur_icon = player.Icon;
            data.ur_friendnum = player.Friends.Count;
            data.ur_exp = player.Exp;
            data.ur_sex = player.Sex;
            data.ur_vip = player.Vip;
            data.ur_creattime = player.Created;
            data.ur_logintime = player.LoginTime;
            data.ur_battery1 = player.Batteries[0];
            data.ur_battery2 = player.Batteries[1];
            data.ur_battery3 = player.Batteries[2];
            data.ur_genius = player.GiftPoints;
            data.ur_help = player.Help;
            data.ur_skills = player.Gifts;
            data.changePowerTime = player.PowerTime;
            data.continuousDay = player.ContinuousDay;
            data.totalDay = player.TotalDay;
            data.maxpower = max;
            data.maxfriend = LevelValue(player.Level, BASE_MAX_FRIEND, "friend", "maxfriend");
            data.maxcost = LevelValue(player.Level, BASE_MAX_COST, "overload", "maxcost", "cost");
            data.expValue = LevelValue(player.Level, 0, "exp");
            data.now = call.Now;
            data.tbflag = TaobaoFlag;
            data.con_fl = player.FinishedFloor;
            data.te = player.AutoBattles;
            data.lim_fl = new int[0];
            data.fname = new string[0];
            // the festival table's first festival: its egg on Part 4's menu, with its title, subtitle and price
            if (Tables.Festivals.Count > 0)
            {
                data.feast = 1;
                JsonObject festival = Tables.Festivals[0];
                data.fname = new string[] { Tables.Str(festival, "title"), Tables.Str(festival, "subtitle"), Tables.Int(festival, "stone").ToString() };
            }
            data.free = FreeLottery(player, call.Now);
            Reply reply = Ok(new LoginDataDto[] { data });
            if (call.Type == LOGIN)
            {
                reply.act = LOGIN;
            }
            return reply;
        }

        private int MaxPower(int level)
        {
            return LevelValue(level, BASE_MAX_POWER, "power", "maxpower");
        }

        /// <summary>
        /// A value of the level's userlevel row, under the first of the names it has.
        /// </summary>
        private int LevelValue(int level, int otherwise, params string[] names)
        {
            JsonObject row = Tables.Level(level);
            foreach (string name in names)
            {
                int value = Tables.Int(row, name, int.MinValue);
                if (value != int.MinValue)
                {
                    return value;
                }
            }
            return otherwise;
        }

        public static PetDto ToDto(OwnedPet pet)
        {
            PetDto dto = new PetDto();
            dto.ur_petid = pet.Id;
            dto.pet_num = pet.Number;
            dto.pet_level = pet.Level;
            dto.pet_exp = pet.Exp;
            dto.pet_hp = pet.Hp;
            dto.pet_attack = pet.Attack;
            dto.pet_recover = pet.Recover;
            dto.pet_speed = pet.Speed;
            dto.pet_add = (int[])pet.Add.Clone();
            dto.pet_skill = Skills(pet);
            return dto;
        }

        private static SkillDto Skills(OwnedPet pet)
        {
            SkillDto skill = new SkillDto();
            skill.cap = pet.LeaderSkill;
            skill.com = pet.PassiveSkill;
            skill.l = pet.PassiveLevel;
            skill.e = pet.PassiveExp;
            skill.n = pet.Slots;
            skill.own = pet.Skills.ToArray();
            return skill;
        }

        private PetDto[] PetList(Player player)
        {
            PetDto[] list = new PetDto[player.Pets.Count];
            for (int i = 0; i < list.Length; i++)
            {
                list[i] = ToDto(player.Pets[i]);
            }
            return list;
        }

        private TeamDto[] TeamList(Player player)
        {
            TeamDto[] list = new TeamDto[player.Teams.Count];
            for (int i = 0; i < list.Length; i++)
            {
                Team team = player.Teams[i];
                TeamDto dto = new TeamDto();
                dto.team_id = team.Id;
                dto.type = team.Type;
                dto.rank = team.Rank;
                dto.cap_id = team.Members[0];
                dto.com1_id = team.Members[1];
                dto.com2_id = team.Members[2];
                dto.com3_id = team.Members[3];
                dto.com4_id = team.Members[4];
                list[i] = dto;
            }
            return list;
        }

        private AimInfoDto AimInfo(Player player)
        {
            AimInfoDto aim = new AimInfoDto();
            aim.friendTs = player.Friends.Count;
            aim.braverTs = State.Players.Count - 1 - player.Friends.Count;
            aim.addFP = FRIEND_POINTS_PER_HELP;
            aim.maxNP = FRIEND_POINTS_MAX;
            return aim;
        }

        /// <summary>
        /// Reward kinds 3 (continuous days) and 4 (total days): one gift per day reached, marked
        /// when collected.
        /// </summary>
        private FriendDto AsFriend(Player other)
        {
            FriendDto friend = new FriendDto();
            friend.ur_id = other.Id;
            friend.ur_name = other.Name;
            friend.ur_icon = other.Icon;
            friend.ur_sex = other.Sex;
            friend.ur_level = other.Level;
            friend.ur_vip = other.Vip;
            friend.ur_logintime = other.LoginTime;
            List<SimplePetDto> pets = new List<SimplePetDto>();
            Team first = other.Teams.Count > 0 ? other.Teams[0] : null;
            if (first != null)
            {
                foreach (int id in first.Members)
                {
                    OwnedPet pet = other.Pet(id);
                    if (pet == null)
                    {
                        continue;
                    }
                    SimplePetDto shown = new SimplePetDto();
                    shown.num = pet.Number;
                    shown.level = pet.Level;
                    shown.exp = pet.Exp;
                    shown.hp = pet.Hp;
                    shown.attack = pet.Attack;
                    shown.recover = pet.Recover;
                    shown.speed = pet.Speed;
                    shown.add = (int[])pet.Add.Clone();
                    shown.skill = Skills(pet);
                    // the client builds each pet from these (PetDataController.convertToPet)
                    shown.easySkill = new PetSkillDto();
                    shown.easySkill.cap = shown.skill.cap;
                    shown.easySkill.com = new PassiveSkillDto { id = shown.skill.com, level = shown.skill.l, exp = shown.skill.e };
                    shown.easySkill.n = shown.skill.n;
                    shown.easySkill.own = shown.skill.own;
                    pets.Add(shown);
                }
            }
            friend.pets = pets.ToArray();
            return friend;
        }

        private FriendDto[] FriendList(Player player)
        {
            List<FriendDto> list = new List<FriendDto>();
            foreach (int id in player.Friends)
            {
                Player friend = State.ById(id);
                if (friend != null)
                {
                    list.Add(AsFriend(friend));
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Helpers for the next battle: the friends, then other players, most recent login first,
        /// HELPER_COUNT at most.
        /// </summary>
        private FriendDto[] Helpers(Player player)
        {
            List<FriendDto> list = new List<FriendDto>(FriendList(player));
            List<Player> others = new List<Player>();
            foreach (Player other in State.Players.Values)
            {
                if (other.Id != player.Id && !player.Friends.Contains(other.Id))
                {
                    others.Add(other);
                }
            }
            others.Sort((a, b) => b.LoginTime.CompareTo(a.LoginTime));
            foreach (Player other in others)
            {
                if (list.Count >= HELPER_COUNT)
                {
                    break;
                }
                list.Add(AsFriend(other));
            }
            return list.ToArray();
        }

        /// <summary>
        /// The special dungeons open now: the rows of the dungeous table of a special type, as the
        /// client reads it (DungeonsController: any type but 0 common, 2 heavens and 3 hero).
        /// </summary>
        private int[] SpecialDungeons()
        {
            List<int> open = new List<int>();
            foreach (JsonObject row in Tables.Dungeons)
            {
                int type = Tables.Int(row, "type");
                if (type != 0 && type != 2 && type != 3)
                {
                    open.Add(Tables.Int(row, "cityid"));
                }
            }
            return open.ToArray();
        }

        public void CountTask(Player player, int act)
        {
            foreach (JsonObject row in Tables.Tasks)
            {
                if (Tables.Int(row, "act") != act)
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
        /// Today's daily tasks (every row of the task table) with the player's progress, the texts of
        /// the tasks above the client's max_id, and three reward tiers at a third, two thirds and all
        /// of the day's total score, giving 1000, 2000 and 3000 coins.
        /// </summary>
        private TaskPerDayDto DailyTasks(Call call, Player player)
        {
            int maxId = Tables.Int(call.Param, "max_id");
            List<TaskStateDto> tasks = new List<TaskStateDto>();
            List<NewTaskDto> texts = new List<NewTaskDto>();
            int total = 0;
            foreach (JsonObject row in Tables.Tasks)
            {
                TaskStateDto task = new TaskStateDto();
                task.id = Tables.Int(row, "id");
                task.act = Tables.Int(row, "act");
                task.target = Tables.Int(row, "goal");
                task.tms = Tables.Int(row, "times", 1);
                player.TaskProgress.TryGetValue(task.id, out task.ctms);
                task.ft = Tables.Int(row, "grade");
                task.tpe = Tables.Int(row, "tasktype");
                total += task.ft;
                tasks.Add(task);
                if (task.id > maxId)
                {
                    NewTaskDto text = new NewTaskDto();
                    text.id = task.id;
                    text.desc = Tables.Str(row, "des");
                    text.na = Tables.Str(row, "taskname");
                    text.com = Tables.Str(row, "goal_des");
                    texts.Add(text);
                }
            }
            List<RewardTierDto> tiers = new List<RewardTierDto>();
            for (int tier = 1; tier <= 3 && total > 0; tier++)
            {
                int score = (total * tier + 2) / 3;
                if (tiers.Count > 0 && tiers[tiers.Count - 1].k == score)
                {
                    continue;
                }
                RewardItemDto coins = new RewardItemDto();
                coins.t = 1;
                coins.d = 1000 * tier;
                RewardTierDto reward = new RewardTierDto();
                reward.k = score;
                reward.d = new RewardItemDto[] { coins };
                tiers.Add(reward);
            }
            TaskPerDayDto data = new TaskPerDayDto();
            data.task = tasks.ToArray();
            data.nw = texts.ToArray();
            data.gift = tiers.ToArray();
            return data;
        }

        /// <summary>
        /// The main tasks not yet rewarded (the steps of text_MainTask grouped by belongsTo) with the
        /// player's progress, ending MAIN_TASK_DAYS after this request; the tasks above the client's
        /// max_id with their steps' texts; each task's reward (1000 coins).
        /// </summary>
        private MainTaskListDto MainTasks(Call call, Player player)
        {
            int maxId = Tables.Int(call.Param, "max_id");
            SortedDictionary<int, List<JsonObject>> byTask = new SortedDictionary<int, List<JsonObject>>();
            foreach (JsonObject row in Tables.MainTaskSteps)
            {
                int owner = Tables.Int(row, "belongsTo");
                List<JsonObject> steps;
                if (!byTask.TryGetValue(owner, out steps))
                {
                    steps = new List<JsonObject>();
                    byTask.Add(owner, steps);
                }
                steps.Add(row);
            }
            List<MainTaskDto> tasks = new List<MainTaskDto>();
            List<NewMainTaskDto> texts = new List<NewMainTaskDto>();
            List<RewardTierDto> gifts = new List<RewardTierDto>();
            foreach (KeyValuePair<int, List<JsonObject>> entry in byTask)
            {
                if (player.MainTasksRewarded.Contains(entry.Key))
                {
                    continue;
                }
                MainTaskDto task = new MainTaskDto();
                task.id = entry.Key;
                task.ed = call.Now + MAIN_TASK_DAYS * 86400L;
                task.sd = new MainStepDto[entry.Value.Count];
                NewMainTaskDto text = new NewMainTaskDto();
                text.id = entry.Key;
                text.sub = new NewMainStepDto[entry.Value.Count];
                for (int i = 0; i < entry.Value.Count; i++)
                {
                    JsonObject row = entry.Value[i];
                    MainStepDto step = new MainStepDto();
                    step.id = Tables.Int(row, "id");
                    step.act = Tables.Int(row, "act");
                    step.type = Tables.Int(row, "tasktype");
                    step.target = Tables.Int(row, "goal");
                    step.tms = Tables.Int(row, "times", 1);
                    player.MainStepProgress.TryGetValue(step.id, out step.ctms);
                    step.grade = Tables.Int(row, "grade");
                    task.sd[i] = step;
                    NewMainStepDto stepText = new NewMainStepDto();
                    stepText.id = step.id;
                    stepText.act = step.act;
                    stepText.dec = Tables.Str(row, "des");
                    stepText.title = Tables.Str(row, "goal_des");
                    stepText.n = Tables.Str(row, "taskname");
                    text.sub[i] = stepText;
                }
                text.n = text.sub.Length > 0 ? text.sub[0].n : null;
                tasks.Add(task);
                if (entry.Key > maxId)
                {
                    texts.Add(text);
                }
                RewardItemDto coins = new RewardItemDto();
                coins.t = 1;
                coins.d = 1000;
                RewardTierDto gift = new RewardTierDto();
                gift.k = entry.Key;
                gift.d = new RewardItemDto[] { coins };
                gifts.Add(gift);
            }
            MainTaskListDto data = new MainTaskListDto();
            data.task = tasks.ToArray();
            data.nw = texts.ToArray();
            data.gift = gifts.ToArray();
            return data;
        }
    }
}
