// Stand-in for the game's server: mail and feedback, recruiting, the player ranking and the PVP leaderboard, friend contests, Kakao friends and Facebook sharing.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class Server
    {
        // RequestType values of this group
        public const int SEND_MESSAGE = 19;
        public const int RETRIEVE_MESSAGE_LIST = 20;
        public const int READ_MESSAGE = 21;
        public const int DELETE_MESSAGE = 22;
        public const int GET_MAIL_COUNT = 27;
        public const int GET_LEADERBOARD = 65;
        public const int RECRUIT_STATE = 104;
        public const int RECRUIT_INVITE = 105;
        public const int RECRUIT_INVITING = 106;
        public const int RECRUIT_INVITED = 107;
        public const int RECRUIT_INVITE_DEAL = 108;
        public const int RECRUIT_GIFT_LIST = 109;
        public const int RECRUIT_GET_GIFT = 110;
        public const int RECRUIT_GET_INVITE_GIFT = 111;
        public const int RECRUIT_INVITE_REQUEST = 112;
        public const int RANK_LIST = 117;
        public const int RANK_UPLOAD = 118;
        public const int RANK_INFO = 119;
        public const int PVP_CONTEST_INFO = 135;
        public const int PVP_CONTEST_READY = 136;
        public const int PVP_CONTEST_BATTLE = 137;
        public const int PVP_CONTEST_CALC = 138;
        public const int GET_KAKAO_LEADERBOARD = 145;
        public const int GIVE_GIFT_KAKAO = 146;
        public const int SEND_KAKAO_INVITE = 147;
        public const int INVITE_GIFT_KAKO = 148;
        public const int KAKAO_ACCEPT_GIFT_SWITCH = 149;
        public const int GET_KAKAO_GIFT = 150;
        public const int SHARED_FACEBOOK = 153;

        // errorCode values of this group (ALREADY_SHARED is the code the client knows for a share
        // already rewarded)
        public const int NO_SUCH_MAIL = 9030;
        public const int NO_SUCH_INVITATION = 9031;
        public const int RECRUIT_REFUSED = 9032;
        public const int RECRUIT_NOT_REACHED = 9033;
        public const int RECRUIT_ALREADY_TAKEN = 9034;
        public const int NOT_A_FRIEND = 9035;
        public const int NO_CONTEST_FIGHT = 9036;
        public const int NO_CONTEST_LEFT = 9037;
        public const int NOT_ENOUGH_COIN_FOR_CONTEST = 9038;
        public const int KAKAO_GIFT_SENT = 9039;
        public const int KAKAO_GIFT_REFUSED = 9040;
        public const int NO_KAKAO_GIFT = 9041;
        public const int KAKAO_INVITES_SHORT = 9042;
        public const int ALREADY_SHARED = 4119;

        // rules of the stand-in
        // the id the game sends its feedback and "summon comrade" codes to (TALVENOPart6Controller.iWeID)
        public const int FEEDBACK_ID = 9;
        // players of this level or above can no longer be recruited (RecruitSystem.Invite)
        public const int RECRUIT_MAX_LEVEL = 20;
        public const int RECRUIT_PLACES = 5;
        public const int RECRUIT_BY_INVITE = 1;
        public const int RECRUIT_BY_GIFT = 2;
        public const int RANK_SHOWN = 20;
        public const int LEADERBOARD_SHOWN = 10;
        public const int CONTEST_COIN = 100;
        public const int CONTEST_WIN_POINTS = 20;
        public const int CONTESTS_PER_DAY = 5;
        public const int KAKAO_GIFT_POINTS = 10;
        public const int KAKAO_INVITE_STONE = 1;
        public const int FACEBOOK_SHARE_STONE = 5;

        // ERecruitInvite, ERecruitInviteMask and ERecruitLevelState of the client
        private const int RECRUIT_STATE_FREE = 0;
        private const int RECRUIT_STATE_HAS_SENIOR = 1;
        private const int RECRUIT_STATE_HAS_JUNIORS = 2;
        private const int MASK_INVITING = 0;
        private const int MASK_PLAYER = 1;
        private const int MASK_FREE = 3;
        private const int TIER_BELOW = 0;
        private const int TIER_NEXT = 1;
        private const int TIER_OPEN = 3;
        private const int TIER_TAKEN = 4;
        // ERewardItemType / RewardData.type of the client
        private const int PRIZE_COIN = 0;
        private const int PRIZE_STONE = 1;
        private const int PRIZE_PET = 2;

        private readonly Dictionary<int, List<MailDto>> mailboxes = new Dictionary<int, List<MailDto>>();
        private int nextMailId = 1;
        // junior → senior, and the invitations each junior has (seniors' ids)
        private readonly Dictionary<int, int> seniors = new Dictionary<int, int>();
        private readonly Dictionary<int, List<int>> invitations = new Dictionary<int, List<int>>();
        // "junior/senior/kind" → reward levels taken
        private readonly Dictionary<string, HashSet<int>> recruitTaken = new Dictionary<string, HashSet<int>>();
        private readonly Dictionary<int, ContestRecord> contests = new Dictionary<int, ContestRecord>();
        private readonly Dictionary<int, KakaoRecord> kakao = new Dictionary<int, KakaoRecord>();
        private readonly HashSet<int> shared = new HashSet<int>();

        #region mail

        private List<MailDto> Mailbox(int id)
        {
            List<MailDto> box;
            if (!mailboxes.TryGetValue(id, out box))
            {
                box = new List<MailDto>();
                mailboxes.Add(id, box);
            }
            return box;
        }

        /// <summary>
        /// The mail held for a player (or for FEEDBACK_ID), newest first.
        /// </summary>
        public List<MailDto> MailOf(int id)
        {
            return Mailbox(id);
        }

        /// <summary>
        /// A message to another player, or (to FEEDBACK_ID) to the game's operators: not empty, to
        /// someone who exists.
        /// </summary>
        [Handles(SEND_MESSAGE)]
        private Reply SendMessage(Call call, Player player)
        {
            int to = Tables.Int(call.Param, "toId", -1);
            string text = Tables.Str(call.Param, "msg");
            if (string.IsNullOrEmpty(text) || text.Trim().Length == 0)
            {
                return Error(BAD_PARAMETER);
            }
            if (to != FEEDBACK_ID && (State.ById(to) == null || to == player.Id))
            {
                return Error(UNKNOWN_PLAYER);
            }
            Deliver(player, to, text, call.Now);
            return Ok(null);
        }

        private void Deliver(Player from, int to, string text, long now)
        {
            MailDto mail = new MailDto();
            mail.id = nextMailId++;
            mail.send_id = from.Id;
            mail.send_from = from.Name;
            mail.send_icon = from.Icon;
            mail.message = text;
            mail.addtime = now;
            Mailbox(to).Insert(0, mail);
        }

        /// <summary>
        /// A mail of the game's operators (a system mail: from no player), title and message from its row.
        /// </summary>
        private void DeliverSystemMail(int to, JsonObject row, long now)
        {
            MailDto mail = new MailDto();
            mail.id = nextMailId++;
            mail.system = 1;
            mail.title = Tables.Str(row, "title");
            mail.message = Tables.Str(row, "message");
            mail.addtime = now;
            Mailbox(to).Insert(0, mail);
        }

        [Handles(RETRIEVE_MESSAGE_LIST)]
        private Reply MessageList(Call call, Player player)
        {
            return Ok(Mailbox(player.Id).ToArray());
        }

        private MailDto Mail(Player player, Call call)
        {
            int id = Tables.Int(call.Param, "msg_id", -1);
            return Mailbox(player.Id).Find(m => m.id == id);
        }

        [Handles(READ_MESSAGE)]
        private Reply ReadMessage(Call call, Player player)
        {
            MailDto mail = Mail(player, call);
            if (mail == null)
            {
                return Error(NO_SUCH_MAIL);
            }
            mail.read_status = 1;
            return Ok(new MailIdDto { msg_id = mail.id });
        }

        [Handles(DELETE_MESSAGE)]
        private Reply DeleteMessage(Call call, Player player)
        {
            MailDto mail = Mail(player, call);
            if (mail == null)
            {
                return Error(NO_SUCH_MAIL);
            }
            Mailbox(player.Id).Remove(mail);
            return Ok(new MailIdDto { msg_id = mail.id });
        }

        /// <summary>
        /// Unread system and player mail, friends, and friend applications waiting.
        /// </summary>
        [Handles(GET_MAIL_COUNT)]
        private Reply MailCount(Call call, Player player)
        {
            MailCountDto count = new MailCountDto();
            foreach (MailDto mail in Mailbox(player.Id))
            {
                if (mail.read_status == 0)
                {
                    if (mail.system == 1)
                    {
                        count.snm++;
                    }
                    else
                    {
                        count.fmsgnm++;
                    }
                }
            }
            count.fnm = player.Friends.Count;
            HashSet<int> waiting;
            count.apnm = applies.TryGetValue(player.Id, out waiting) ? waiting.Count : 0;
            return Ok(count);
        }

        #endregion

        #region recruit

        private int SeniorOf(int junior)
        {
            int senior;
            return seniors.TryGetValue(junior, out senior) ? senior : 0;
        }

        private List<int> JuniorsOf(int senior)
        {
            List<int> juniors = new List<int>();
            foreach (KeyValuePair<int, int> pair in seniors)
            {
                if (pair.Value == senior)
                {
                    juniors.Add(pair.Key);
                }
            }
            juniors.Sort();
            return juniors;
        }

        private List<int> InvitationsOf(int junior)
        {
            List<int> list;
            if (!invitations.TryGetValue(junior, out list))
            {
                list = new List<int>();
                invitations.Add(junior, list);
            }
            return list;
        }

        /// <summary>
        /// The juniors a senior invited who have not answered yet.
        /// </summary>
        private List<int> InvitedBy(int senior)
        {
            List<int> list = new List<int>();
            foreach (KeyValuePair<int, List<int>> pair in invitations)
            {
                if (pair.Value.Contains(senior))
                {
                    list.Add(pair.Key);
                }
            }
            list.Sort();
            return list;
        }

        /// <summary>
        /// A senior (the caller) invites a player (values [junior]): one below RECRUIT_MAX_LEVEL with
        /// no senior yet, while the senior has a place free (juniors and invitations waiting count).
        /// </summary>
        [Handles(RECRUIT_INVITE_REQUEST)]
        private Reply RecruitInviteRequest(Call call, Player player)
        {
            Player junior = State.ById(Value(call, 0, -1));
            if (junior == null || junior.Id == player.Id)
            {
                return Error(UNKNOWN_PLAYER);
            }
            List<int> waiting = InvitationsOf(junior.Id);
            if (junior.Level >= RECRUIT_MAX_LEVEL || SeniorOf(junior.Id) != 0 || SeniorOf(player.Id) == junior.Id || waiting.Contains(player.Id)
                || JuniorsOf(player.Id).Count + InvitedBy(player.Id).Count >= RECRUIT_PLACES)
            {
                return Error(RECRUIT_REFUSED);
            }
            waiting.Add(player.Id);
            return Ok(null);
        }

        [Handles(RECRUIT_STATE)]
        private Reply RecruitState(Call call, Player player)
        {
            RecruitStateDto state = new RecruitStateDto();
            if (SeniorOf(player.Id) != 0)
            {
                state.state = RECRUIT_STATE_HAS_SENIOR;
            }
            else if (JuniorsOf(player.Id).Count > 0)
            {
                state.state = RECRUIT_STATE_HAS_JUNIORS;
            }
            foreach (int junior in JuniorsOf(player.Id))
            {
                state.invitedHasGift |= HasOpenTier(State.ById(junior), player.Id, RECRUIT_BY_GIFT);
            }
            return Ok(state);
        }

        [Handles(RECRUIT_INVITE)]
        private Reply RecruitInvitations(Call call, Player player)
        {
            List<RecruitInviteDto> list = new List<RecruitInviteDto>();
            foreach (int id in InvitationsOf(player.Id))
            {
                Player senior = State.ById(id);
                if (senior == null)
                {
                    continue;
                }
                RecruitInviteDto invite = new RecruitInviteDto();
                invite.playerID = senior.Id;
                invite.headID = senior.Icon;
                invite.genderID = senior.Sex;
                invite.vipID = senior.Vip;
                invite.name = senior.Name;
                invite.level = senior.Level;
                invite.attack = TeamStrength(senior);
                OwnedPet leader = Leader(senior);
                invite.petID = leader != null ? leader.Number : 0;
                invite.petLevel = 1;
                list.Add(invite);
            }
            return Ok(list.ToArray());
        }

        [Handles(RECRUIT_INVITING)]
        private Reply RecruitSenior(Call call, Player player)
        {
            Player senior = State.ById(SeniorOf(player.Id));
            if (senior == null)
            {
                return Ok(null);
            }
            return Ok(Place(senior, 0, MASK_PLAYER, HasOpenTier(player, senior.Id, RECRUIT_BY_INVITE)));
        }

        /// <summary>
        /// The senior's RECRUIT_PLACES places: the juniors, then the invitations waiting, then the
        /// free places.
        /// </summary>
        [Handles(RECRUIT_INVITED)]
        private Reply RecruitJuniors(Call call, Player player)
        {
            List<RecruitPlaceDto> places = new List<RecruitPlaceDto>();
            foreach (int id in JuniorsOf(player.Id))
            {
                Player junior = State.ById(id);
                places.Add(Place(junior, places.Count, MASK_PLAYER, HasOpenTier(junior, player.Id, RECRUIT_BY_GIFT)));
            }
            foreach (int id in InvitedBy(player.Id))
            {
                places.Add(Place(State.ById(id), places.Count, MASK_INVITING, false));
            }
            while (places.Count < RECRUIT_PLACES)
            {
                RecruitPlaceDto free = new RecruitPlaceDto();
                free.pos = places.Count;
                free.maskState = MASK_FREE;
                places.Add(free);
            }
            return Ok(places.ToArray());
        }

        private static RecruitPlaceDto Place(Player other, int pos, int mask, bool gift)
        {
            RecruitPlaceDto place = new RecruitPlaceDto();
            place.pos = pos;
            place.maskState = mask;
            place.playerID = other.Id;
            place.headID = other.Icon;
            place.genderID = other.Sex;
            place.vipID = other.Vip;
            place.name = other.Name;
            place.level = other.Level;
            place.giftState = gift ? 1 : 0;
            return place;
        }

        /// <summary>
        /// The answer to an invitation (values [senior, 1 accept or 0 refuse]). Accepted, the
        /// senior becomes the player's, the other invitations lapse, and the player gets a pet of
        /// the kind that leads the senior's team (the one the invitation showed).
        /// </summary>
        [Handles(RECRUIT_INVITE_DEAL)]
        private Reply RecruitInviteDeal(Call call, Player player)
        {
            List<int> waiting = InvitationsOf(player.Id);
            Player senior = State.ById(Value(call, 0, -1));
            if (senior == null || !waiting.Contains(senior.Id))
            {
                return Error(NO_SUCH_INVITATION);
            }
            RecruitDealDto deal = new RecruitDealDto();
            if (Value(call, 1) != 1)
            {
                waiting.Remove(senior.Id);
                return Ok(deal);
            }
            if (player.Level >= RECRUIT_MAX_LEVEL)
            {
                return Error(RECRUIT_REFUSED);
            }
            waiting.Clear();
            seniors[player.Id] = senior.Id;
            deal.state = 1;
            OwnedPet leader = Leader(senior);
            List<RewardDataDto> reward = new List<RewardDataDto>();
            if (leader != null)
            {
                reward.Add(GivePet(player, leader.Number));
            }
            deal.reward = reward.ToArray();
            return Ok(deal);
        }

        private List<JsonObject> RecruitTable(int kind)
        {
            return Tables.ReadLines(Tables.Folder, kind == RECRUIT_BY_INVITE ? "recruitInviteReward" : "recruitReward");
        }

        private HashSet<int> Taken(int junior, int senior, int kind)
        {
            string key = junior + "/" + senior + "/" + kind;
            HashSet<int> taken;
            if (!recruitTaken.TryGetValue(key, out taken))
            {
                taken = new HashSet<int>();
                recruitTaken.Add(key, taken);
            }
            return taken;
        }

        private bool HasOpenTier(Player junior, int senior, int kind)
        {
            foreach (JsonObject row in RecruitTable(kind))
            {
                int level = Tables.Int(row, "level");
                if (junior.Level >= level && !Taken(junior.Id, senior, kind).Contains(level))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The junior and senior of a reward request (values [other, …]): kind RECRUIT_BY_INVITE
        /// asks for the player's rewards with its senior, RECRUIT_BY_GIFT for the player's rewards
        /// with one of its juniors. Null when the two are not so related.
        /// </summary>
        private Player[] Pair(Player player, Player other, int kind)
        {
            if (other == null)
            {
                return null;
            }
            if (kind == RECRUIT_BY_INVITE && SeniorOf(player.Id) == other.Id)
            {
                return new Player[] { player, other };
            }
            if (kind == RECRUIT_BY_GIFT && SeniorOf(other.Id) == player.Id)
            {
                return new Player[] { other, player };
            }
            return null;
        }

        /// <summary>
        /// The reward levels of a relation (values [other, kind]) as [level, state] pairs: taken,
        /// open (the junior reached the level), the next to reach, or below.
        /// </summary>
        [Handles(RECRUIT_GIFT_LIST)]
        private Reply RecruitGiftList(Call call, Player player)
        {
            int kind = Value(call, 1);
            Player[] pair = Pair(player, State.ById(Value(call, 0, -1)), kind);
            if (pair == null)
            {
                return Error(NO_SUCH_INVITATION);
            }
            List<int> levels = new List<int>();
            foreach (JsonObject row in RecruitTable(kind))
            {
                levels.Add(Tables.Int(row, "level"));
            }
            levels.Sort();
            HashSet<int> taken = Taken(pair[0].Id, pair[1].Id, kind);
            List<int[]> states = new List<int[]>();
            bool nextFound = false;
            foreach (int level in levels)
            {
                int state = TIER_BELOW;
                if (taken.Contains(level))
                {
                    state = TIER_TAKEN;
                }
                else if (pair[0].Level >= level)
                {
                    state = TIER_OPEN;
                }
                else if (!nextFound)
                {
                    state = TIER_NEXT;
                    nextFound = true;
                }
                states.Add(new int[] { level, state });
            }
            return Ok(states.ToArray());
        }

        [Handles(RECRUIT_GET_GIFT, RECRUIT_GET_INVITE_GIFT)]
        private Reply RecruitGetGift(Call call, Player player)
        {
            int kind = call.Type == RECRUIT_GET_INVITE_GIFT ? RECRUIT_BY_INVITE : RECRUIT_BY_GIFT;
            Player[] pair = Pair(player, State.ById(Value(call, 0, -1)), kind);
            if (pair == null)
            {
                return Error(NO_SUCH_INVITATION);
            }
            int level = Value(call, 1);
            JsonObject tier = RecruitTable(kind).Find(r => Tables.Int(r, "level") == level);
            HashSet<int> taken = Taken(pair[0].Id, pair[1].Id, kind);
            if (tier == null || pair[0].Level < level)
            {
                return Error(RECRUIT_NOT_REACHED);
            }
            if (taken.Contains(level))
            {
                return Error(RECRUIT_ALREADY_TAKEN);
            }
            taken.Add(level);
            List<RewardDataDto> reward = new List<RewardDataDto>();
            JsonArray items = tier["items"] as JsonArray;
            if (items != null)
            {
                foreach (JsonNode node in items)
                {
                    JsonObject item = node as JsonObject;
                    int type = Tables.Int(item, "type");
                    int num = Tables.Int(item, "num");
                    if (type == PRIZE_PET)
                    {
                        for (int i = 0; i < num; i++)
                        {
                            reward.Add(GivePet(player, Tables.Int(item, "iconID")));
                        }
                        continue;
                    }
                    if (type == PRIZE_COIN)
                    {
                        player.Coin += num;
                    }
                    else if (type == PRIZE_STONE)
                    {
                        player.Stone += num;
                    }
                    reward.Add(new RewardDataDto { type = type, value = num });
                }
            }
            return Ok(new RecruitPrizeDto { reward = reward.ToArray() });
        }

        private RewardDataDto GivePet(Player player, int number)
        {
            OwnedPet pet = NewPet(number, 1);
            player.Pets.Add(pet);
            return new RewardDataDto { type = PRIZE_PET, value = 1, rw_pet = ToDto(pet) };
        }

        #endregion

        #region ranking

        private static OwnedPet Leader(Player player)
        {
            return player.Teams.Count > 0 ? player.Pet(player.Teams[0].Members[0]) : null;
        }

        /// <summary>
        /// The strength of the player's first team: hp, attack and recovery of its pets together.
        /// </summary>
        public static int TeamStrength(Player player)
        {
            int strength = 0;
            if (player.Teams.Count > 0)
            {
                foreach (int id in player.Teams[0].Members)
                {
                    OwnedPet pet = player.Pet(id);
                    if (pet != null)
                    {
                        strength += pet.Hp + pet.Attack + pet.Recover;
                    }
                }
            }
            return strength;
        }

        /// <summary>
        /// The players with a team, strongest first (higher level first on equal strength).
        /// </summary>
        private List<Player> ByStrength()
        {
            List<Player> ranked = new List<Player>();
            foreach (Player p in State.Players.Values)
            {
                if (Leader(p) != null)
                {
                    ranked.Add(p);
                }
            }
            ranked.Sort((a, b) =>
            {
                int byStrength = TeamStrength(b).CompareTo(TeamStrength(a));
                return byStrength != 0 ? byStrength : b.Level.CompareTo(a.Level);
            });
            return ranked;
        }

        /// <summary>
        /// The player ranking: the player's own row first (ranking 0 without a team), then the best
        /// RANK_SHOWN.
        /// </summary>
        [Handles(RANK_LIST)]
        private Reply RankList(Call call, Player player)
        {
            List<Player> ranked = ByStrength();
            List<RankRowDto> rows = new List<RankRowDto>();
            rows.Add(RankRow(player, ranked.IndexOf(player) + 1));
            for (int i = 0; i < ranked.Count && i < RANK_SHOWN; i++)
            {
                rows.Add(RankRow(ranked[i], i + 1));
            }
            return Ok(rows.ToArray());
        }

        private RankRowDto RankRow(Player player, int ranking)
        {
            RankRowDto row = new RankRowDto();
            row.ranking = ranking;
            row.player = AsRankPlayer(player);
            row.petTeam = AsFriend(player);
            return row;
        }

        /// <summary>
        /// The ranking reads the teams as they are, so an upload only needs a team to rank.
        /// </summary>
        [Handles(RANK_UPLOAD)]
        private Reply RankUpload(Call call, Player player)
        {
            return Leader(player) == null ? Error(BAD_PARAMETER) : Ok(null);
        }

        /// <summary>
        /// One rank list (value: 0 the player ranking, 1 the PVP ranking).
        /// </summary>
        [Handles(RANK_INFO)]
        private Reply RankInfo(Call call, Player player)
        {
            int type = Tables.Int(call.Param, "value", -1);
            return type == 0 || type == 1 ? Ok(null) : Error(BAD_PARAMETER);
        }

        /// <summary>
        /// The PVP leaderboard: the best LEADERBOARD_SHOWN by PVP score (top10), the players whose
        /// attacks the player's reports hold (ak), the others nearest the player's score (other),
        /// and the player's own [id, rank, name, level, icon] (my).
        /// </summary>
        [Handles(GET_LEADERBOARD)]
        private Reply Leaderboard(Call call, Player player)
        {
            List<Player> ranked = Ranked();
            List<int> shown = new List<int>();
            List<LeaderboardItemDto> top = new List<LeaderboardItemDto>();
            for (int i = 0; i < ranked.Count && top.Count < LEADERBOARD_SHOWN; i++)
            {
                top.Add(LeaderboardItem(ranked[i], i + 1, call.Now));
                shown.Add(ranked[i].Id);
            }
            List<LeaderboardItemDto> attackers = new List<LeaderboardItemDto>();
            foreach (PvpReportDto report in Pvp(player, call.Now).Reports)
            {
                Player attacker = State.ById(report.player.playerID);
                if (attacker != null && !shown.Contains(attacker.Id))
                {
                    attackers.Add(LeaderboardItem(attacker, ranked.IndexOf(attacker) + 1, call.Now));
                    shown.Add(attacker.Id);
                }
            }
            int own = Pvp(player, call.Now).Score;
            List<Player> others = new List<Player>();
            foreach (Player p in State.Players.Values)
            {
                if (p.Id != player.Id && !shown.Contains(p.Id) && Leader(p) != null)
                {
                    others.Add(p);
                }
            }
            others.Sort((a, b) => Math.Abs(Pvp(a, call.Now).Score - own).CompareTo(Math.Abs(Pvp(b, call.Now).Score - own)));
            List<LeaderboardItemDto> near = new List<LeaderboardItemDto>();
            for (int i = 0; i < others.Count && i < LEADERBOARD_SHOWN; i++)
            {
                near.Add(LeaderboardItem(others[i], ranked.IndexOf(others[i]) + 1, call.Now));
            }
            LeaderboardDto board = new LeaderboardDto();
            board.top10 = top.ToArray();
            board.ak = attackers.ToArray();
            board.other = near.ToArray();
            board.my = Row(player, ranked.IndexOf(player) + 1);
            return Ok(board);
        }

        private static string[] Row(Player player, int rank)
        {
            return new string[] { player.Id.ToString(), rank.ToString(), player.Name, player.Level.ToString(), player.Icon.ToString() };
        }

        private LeaderboardItemDto LeaderboardItem(Player player, int rank, long now)
        {
            LeaderboardItemDto item = new LeaderboardItemDto();
            item.u = Row(player, rank);
            FriendDto team = AsFriend(player);
            item.p = team.pets;
            item.a = team.pets.Length > 0 ? team.pets[0] : null;
            OwnedPet leader = Leader(player);
            string leaderName = leader == null ? string.Empty : Tables.Str(Tables.Pet(leader.Number), "name") ?? leader.Number.ToString();
            item.au = new string[] { leaderName, leader == null ? "0" : leader.Number.ToString() };
            item.s = new object[0];
            return item;
        }

        #endregion

        #region contest

        private ContestRecord Contest(Player player, long now)
        {
            ContestRecord record;
            if (!contests.TryGetValue(player.Id, out record))
            {
                record = new ContestRecord();
                contests.Add(player.Id, record);
            }
            if (record.Day != now / 86400)
            {
                record.Day = now / 86400;
                record.Used = 0;
                record.Points = 0;
            }
            return record;
        }

        private ContestItemDto ContestItem(Player friend, long now)
        {
            ContestItemDto item = new ContestItemDto();
            PvpRecord record = Pvp(friend, now);
            item.ranking = record.Fights > 0 ? Ranking(friend) : 0;
            item.player = AsRankPlayer(friend);
            item.petTeam = AsFriend(friend);
            item.winPoint = CONTEST_WIN_POINTS;
            item.power = CONTEST_COIN;
            item.score = record.Score;
            item.attack = record.Attack;
            return item;
        }

        /// <summary>
        /// The friends to challenge, the coin a challenge costs, the challenges used and the friend
        /// points won today.
        /// </summary>
        [Handles(PVP_CONTEST_INFO)]
        private Reply ContestInfo(Call call, Player player)
        {
            ContestRecord record = Contest(player, call.Now);
            ContestInfoDto info = new ContestInfoDto();
            info.power = CONTEST_COIN;
            info.usedCount = record.Used;
            info.winPoint = record.Points;
            List<ContestItemDto> friends = new List<ContestItemDto>();
            foreach (int id in player.Friends)
            {
                Player friend = State.ById(id);
                if (friend != null && Leader(friend) != null)
                {
                    friends.Add(ContestItem(friend, call.Now));
                }
            }
            info.friend = friends.ToArray();
            PvpNetDto data = Net(player, call.Now);
            data.contest = info;
            return Ok(data);
        }

        private Player ContestFriend(Call call, Player player)
        {
            Player friend = State.ById(Value(call, 0, -1));
            return friend != null && player.Friends.Contains(friend.Id) && Leader(friend) != null ? friend : null;
        }

        /// <summary>
        /// A friend's team for a challenge (values [friend]); the fight it prepares has the GUID
        /// the battle and the result name.
        /// </summary>
        [Handles(PVP_CONTEST_READY)]
        private Reply ContestReady(Call call, Player player)
        {
            Player friend = ContestFriend(call, player);
            if (friend == null)
            {
                return Error(NOT_A_FRIEND);
            }
            ContestRecord record = Contest(player, call.Now);
            PvpFight fight = new PvpFight();
            fight.Id = nextFightId++;
            fight.Other = friend.Id;
            fight.Win = CONTEST_WIN_POINTS;
            record.Fights[friend.Id] = fight;
            ContestReadyDto ready = new ContestReadyDto();
            ready.info = ContestItem(friend, call.Now);
            ready.info.GUID = fight.Id;
            ready.petList = ready.info.petTeam.pets;
            ready.gifts = new object[0];
            PvpNetDto data = Net(player, call.Now);
            data.contestReady = ready;
            return Ok(data);
        }

        /// <summary>
        /// Starts the challenge prepared with a friend (values [friend]): CONTEST_COIN coin, one of
        /// the day's CONTESTS_PER_DAY.
        /// </summary>
        [Handles(PVP_CONTEST_BATTLE)]
        private Reply ContestBattle(Call call, Player player)
        {
            Player friend = ContestFriend(call, player);
            ContestRecord record = Contest(player, call.Now);
            PvpFight fight;
            if (friend == null || !record.Fights.TryGetValue(friend.Id, out fight))
            {
                return Error(NO_CONTEST_FIGHT);
            }
            if (record.Used >= CONTESTS_PER_DAY)
            {
                return Error(NO_CONTEST_LEFT);
            }
            if (player.Coin < CONTEST_COIN)
            {
                return Error(NOT_ENOUGH_COIN_FOR_CONTEST);
            }
            player.Coin -= CONTEST_COIN;
            record.Used++;
            record.Started = fight;
            record.Fights.Remove(friend.Id);
            return Ok(Net(player, call.Now));
        }

        /// <summary>
        /// The result of the challenge started (values [friend, GUID, 1 won]): the friend points of
        /// the contest for a win, half of them for a loss.
        /// </summary>
        [Handles(PVP_CONTEST_CALC)]
        private Reply ContestCalc(Call call, Player player)
        {
            ContestRecord record = Contest(player, call.Now);
            PvpFight fight = record.Started;
            if (fight == null || fight.Other != Value(call, 0, -1) || fight.Id != Value(call, 1))
            {
                return Error(NO_CONTEST_FIGHT);
            }
            record.Started = null;
            int points = Value(call, 2) == 1 ? fight.Win : fight.Win / 2;
            player.FriendPoints = Math.Min(FRIEND_POINTS_MAX, player.FriendPoints + points);
            record.Points += points;
            PvpNetDto data = Net(player, call.Now);
            data.infoID = fight.Id;
            return Ok(data);
        }

        #endregion

        #region kakao and facebook

        private KakaoRecord Kakao(Player player, long now)
        {
            KakaoRecord record;
            if (!kakao.TryGetValue(player.Id, out record))
            {
                record = new KakaoRecord();
                kakao.Add(player.Id, record);
            }
            if (record.Day != now / 86400)
            {
                record.Day = now / 86400;
                record.GiftedToday.Clear();
            }
            return record;
        }

        /// <summary>
        /// The player signed in with a third-party account of this id.
        /// </summary>
        private Player ByThirdPartyId(string id)
        {
            foreach (Player p in State.Players.Values)
            {
                if (!string.IsNullOrEmpty(id) && p.Account == id)
                {
                    return p;
                }
            }
            return null;
        }

        /// <summary>
        /// The player an APPLY_A_FRIEND names: by game id, or (type 2) by the Facebook id the
        /// friend signed in with.
        /// </summary>
        private int ApplyTarget(Call call)
        {
            if (Tables.Int(call.Param, "type") == 2)
            {
                Player friend = ByThirdPartyId(Tables.Str(call.Param, "friendId"));
                return friend != null ? friend.Id : -1;
            }
            return Tables.Int(call.Param, "friendId", -1);
        }

        /// <summary>
        /// The player's Kakao friends (friends [{nickname, user_id}]) who play, best level first,
        /// and those who do not; the player's picture (imgUrl) is kept for the others' boards.
        /// </summary>
        [Handles(GET_KAKAO_LEADERBOARD)]
        private Reply KakaoLeaderboard(Call call, Player player)
        {
            KakaoRecord own = Kakao(player, call.Now);
            own.Picture = Tables.Str(call.Param, "imgUrl");
            KakaoBoardDto board = new KakaoBoardDto();
            List<KakaoUserDto> playing = new List<KakaoUserDto>();
            List<JsonObject> notInstalled = new List<JsonObject>();
            JsonArray friends = call.Param["friends"] as JsonArray;
            if (friends != null)
            {
                foreach (JsonNode node in friends)
                {
                    JsonObject friend = node as JsonObject;
                    string id = Tables.Str(friend, "user_id");
                    Player other = ByThirdPartyId(id);
                    if (other == null || other.Id == player.Id)
                    {
                        if (other == null && friend != null)
                        {
                            notInstalled.Add((JsonObject)friend.DeepClone());
                        }
                        continue;
                    }
                    KakaoUserDto user = new KakaoUserDto();
                    user.ur_id = other.Id;
                    user.ur_name = other.Name;
                    user.ur_level = other.Level;
                    user.kakao_id = id;
                    user.kl = Kakao(other, call.Now).Picture;
                    user.is_fr = player.Friends.Contains(other.Id) ? 0 : 1;
                    user.sf = own.GiftedToday.Contains(other.Id) ? 1 : 0;
                    playing.Add(user);
                }
            }
            playing.Sort((a, b) => b.ur_level.CompareTo(a.ur_level));
            board.sortedLeaderBoard = playing.ToArray();
            board.notInstalled = notInstalled.ToArray();
            return Ok(board);
        }

        /// <summary>
        /// Today's gift to a Kakao friend who plays (who): once a day each, not to one who refuses
        /// gifts.
        /// </summary>
        [Handles(GIVE_GIFT_KAKAO)]
        private Reply KakaoGive(Call call, Player player)
        {
            Player friend = State.ById(Tables.Int(call.Param, "who", -1));
            if (friend == null || friend.Id == player.Id)
            {
                return Error(UNKNOWN_PLAYER);
            }
            KakaoRecord own = Kakao(player, call.Now);
            if (own.GiftedToday.Contains(friend.Id))
            {
                return Error(KAKAO_GIFT_SENT);
            }
            KakaoRecord theirs = Kakao(friend, call.Now);
            if (theirs.Blocked)
            {
                return Error(KAKAO_GIFT_REFUSED);
            }
            own.GiftedToday.Add(friend.Id);
            theirs.Waiting.Add(player.Id);
            return Ok(null);
        }

        /// <summary>
        /// Turns the refusal of gifts on or off; data [1] while refused.
        /// </summary>
        /// <summary>
        /// A player's Kakao record, if the player has one.
        /// </summary>
        public KakaoRecord KakaoOf(int id)
        {
            KakaoRecord record;
            return kakao.TryGetValue(id, out record) ? record : null;
        }

        [Handles(KAKAO_ACCEPT_GIFT_SWITCH)]
        private Reply KakaoSwitch(Call call, Player player)
        {
            KakaoRecord own = Kakao(player, call.Now);
            own.Blocked = !own.Blocked;
            return Ok(new int[] { own.Blocked ? 1 : 0 });
        }

        /// <summary>
        /// Takes the gift of one friend (who), or all (isAll): KAKAO_GIFT_POINTS friend points each;
        /// data [points gained].
        /// </summary>
        [Handles(GET_KAKAO_GIFT)]
        private Reply KakaoTake(Call call, Player player)
        {
            KakaoRecord own = Kakao(player, call.Now);
            int count;
            JsonNode all = call.Param["isAll"];
            if (all != null && all.GetValueKind() == System.Text.Json.JsonValueKind.True)
            {
                count = own.Waiting.Count;
                own.Waiting.Clear();
            }
            else
            {
                count = own.Waiting.Remove(Tables.Int(call.Param, "who", -1)) ? 1 : 0;
            }
            if (count == 0)
            {
                return Error(NO_KAKAO_GIFT);
            }
            int before = player.FriendPoints;
            player.FriendPoints = Math.Min(FRIEND_POINTS_MAX, player.FriendPoints + count * KAKAO_GIFT_POINTS);
            return Ok(new int[] { player.FriendPoints - before });
        }

        /// <summary>
        /// An invitation to a Kakao friend who does not play yet (kakaoId); each friend counts once.
        /// </summary>
        [Handles(SEND_KAKAO_INVITE)]
        private Reply KakaoInvite(Call call, Player player)
        {
            string id = Tables.Str(call.Param, "kakaoId");
            if (string.IsNullOrEmpty(id) || ByThirdPartyId(id) != null)
            {
                return Error(BAD_PARAMETER);
            }
            Kakao(player, call.Now).Invited.Add(id);
            return Ok(null);
        }

        /// <summary>
        /// The gift for having invited lv friends (once per lv): KAKAO_INVITE_STONE gems a friend;
        /// data {co: [the new gem total], p: []}.
        /// </summary>
        [Handles(INVITE_GIFT_KAKO)]
        private Reply KakaoInviteGift(Call call, Player player)
        {
            KakaoRecord own = Kakao(player, call.Now);
            int lv = Tables.Int(call.Param, "lv");
            if (lv <= 0 || own.Invited.Count < lv)
            {
                return Error(KAKAO_INVITES_SHORT);
            }
            if (!own.InviteGiftsTaken.Add(lv))
            {
                return Error(RECRUIT_ALREADY_TAKEN);
            }
            player.Stone += lv * KAKAO_INVITE_STONE;
            return Ok(new KakaoInviteGiftDto { co = new int[] { player.Stone }, p = new PetDto[0] });
        }

        /// <summary>
        /// The reward for sharing on Facebook, once: data [FACEBOOK_SHARE_STONE] gems.
        /// </summary>
        [Handles(SHARED_FACEBOOK)]
        private Reply FacebookShared(Call call, Player player)
        {
            if (!shared.Add(player.Id))
            {
                return Error(ALREADY_SHARED);
            }
            player.Stone += FACEBOOK_SHARE_STONE;
            return Ok(new int[] { FACEBOOK_SHARE_STONE });
        }

        #endregion
    }

    // a mail as the client reads it (RetrieveMsgList; system 1 for system mail)
    public class MailDto
    {
        public int id;
        public int send_id;
        public string send_from;
        public string title;
        public string message;
        public int read_status;
        public int system;
        public int send_icon;
        public string id3;
        public long addtime;
    }

    public class MailIdDto
    {
        public int msg_id;
    }

    public class MailCountDto
    {
        public int fnm;
        public int apnm;
        public int snm;
        public int fmsgnm;
    }

    public class RecruitStateDto
    {
        public int state;
        public bool invitedHasGift;
    }

    public class RecruitInviteDto
    {
        public int playerID;
        public int headID;
        public int genderID;
        public int vipID;
        public string name;
        public int level;
        public int attack;
        public int petID;
        public int petLevel;
    }

    public class RecruitPlaceDto
    {
        public int pos;
        public int maskState;
        public int playerID;
        public int headID;
        public int genderID;
        public int vipID;
        public string name;
        public int level;
        public int giftState;
    }

    public class RewardDataDto
    {
        public int type;
        public int value;
        public PetDto rw_pet;
    }

    public class RecruitDealDto
    {
        public int state;
        public RewardDataDto[] reward;
    }

    public class RecruitPrizeDto
    {
        public RewardDataDto[] reward;
    }

    public class RankRowDto
    {
        public int ranking;
        public RankPlayerDto player;
        public FriendDto petTeam;
    }

    public class LeaderboardItemDto
    {
        public string[] u;
        public string[] au;
        public object[] s;
        public SimplePetDto[] p;
        public int trick_point;
        public SimplePetDto a;
    }

    public class LeaderboardDto
    {
        public LeaderboardItemDto[] top10;
        public LeaderboardItemDto[] ak;
        public LeaderboardItemDto[] other;
        public string[] my;
    }

    public class ContestRecord
    {
        public long Day = -1;
        public int Used;
        public int Points;
        // friend → the fight a PVP_CONTEST_READY prepared; the one PVP_CONTEST_BATTLE started
        public Dictionary<int, PvpFight> Fights = new Dictionary<int, PvpFight>();
        public PvpFight Started;
    }

    public class ContestItemDto
    {
        public int ranking;
        public RankPlayerDto player;
        public FriendDto petTeam;
        public int winPoint;
        public int power;
        public int score;
        public int attack;
        public int bead;
        public int GUID;
    }

    public class ContestInfoDto
    {
        public int power;
        public int usedCount;
        public int winPoint;
        public ContestItemDto[] friend;
    }

    public class ContestReadyDto
    {
        public ContestItemDto info;
        public SimplePetDto[] petList;
        public object[] gifts;
    }

    public class KakaoRecord
    {
        public long Day = -1;
        public string Picture;
        public bool Blocked;
        public HashSet<int> GiftedToday = new HashSet<int>();
        // senders of the gifts not yet taken
        public List<int> Waiting = new List<int>();
        public HashSet<string> Invited = new HashSet<string>();
        public HashSet<int> InviteGiftsTaken = new HashSet<int>();
    }

    public class KakaoUserDto
    {
        public int ur_id;
        public string ur_name;
        public int ur_level;
        public string kakao_id;
        public string kl;
        public int is_fr;
        public int sf;
    }

    public class KakaoBoardDto
    {
        public KakaoUserDto[] sortedLeaderBoard;
        public JsonObject[] notInstalled;
    }

    public class KakaoInviteGiftDto
    {
        public int[] co;
        public PetDto[] p;
    }
}
