// Stand-in for the game's server: friends (apply, accept or refuse, remove) and the PVP arena (standing, search, fight results, reports, ranking, revenge).
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class Server
    {
        // RequestType values of this group
        public const int APPLY_A_FRIEND = 14;
        public const int RETRIEVE_APPLY_LIST = 15;
        public const int HANDLE_APPLY = 16;
        public const int REMOVE_FRIEND = 18;
        public const int PVP_BASE_INFO = 126;
        public const int PVP_BASE_INFO_UPDATE = 127;
        public const int PVP_SEARCH_INFO = 128;
        public const int PVP_READY_BACK = 129;
        public const int PVP_SCAN_MORE = 130;
        public const int PVP_CALC_INFO = 131;
        public const int PVP_FINISH = 132;
        public const int PVP_SEND_MSG = 133;
        public const int PVP_RANK_INFO = 134;
        public const int PVP_HISTORY_INFO = 139;
        public const int PVP_ADD_FRIEND = 140;
        public const int PVP_REVENGE_INFO = 141;
        public const int PVP_REVENGE_CALC = 142;

        // errorCode values of this group
        public const int ALREADY_FRIEND = 9010;
        public const int NO_SUCH_APPLY = 9011;
        public const int NO_OPEN_FIGHT = 9012;
        public const int NO_SUCH_REPORT = 9013;
        // the act PVPSystem.DealError offers a new search for
        public const int ACT_NO_OPPONENT = 232;

        // rules of the stand-in
        public const int PVP_PET_TYPE = 5;
        public const int PVP_FREE_SEARCHES = 5;
        public const int PVP_SEARCH_STONE = 5;
        public const int PVP_SCAN_STONE = 1;
        public const int PVP_BASE_SCORE = 20;
        public const int PVP_MIN_SCORE = 5;
        public const int PVP_MAX_SCORE = 40;
        public const int PVP_SCORE_STEP = 100;
        public const int PVP_RANK_SHOWN = 20;
        public const int PVP_RANK_HOURS = 24;
        public const int PVP_REPORT_DAYS = 3;
        public const int RIVAL_COUNT = 2;
        public const int RIVAL_LEVEL = 5;

        private readonly Dictionary<int, HashSet<int>> applies = new Dictionary<int, HashSet<int>>();
        private readonly Dictionary<int, PvpRecord> pvp = new Dictionary<int, PvpRecord>();
        private int nextFightId = 1;
        private List<JsonObject> pvpScores;
        private List<JsonObject> pvpLevels;
        private List<JsonObject> pvpRanks;

        private Reply SocialDispatch(Call call, Player player)
        {
            switch (call.Type)
            {
                case APPLY_A_FRIEND: return Apply(player, ApplyTarget(call));
                case RETRIEVE_APPLY_LIST: return Ok(ApplyList(player));
                case HANDLE_APPLY: return HandleApply(player, Tables.Int(call.Param, "id", -1), Tables.Int(call.Param, "yes_no") == 1);
                case REMOVE_FRIEND: return RemoveFriend(player, Tables.Int(call.Param, "friendId", -1));
                case PVP_BASE_INFO:
                case PVP_BASE_INFO_UPDATE: return PvpBase(call, player);
                case PVP_SEARCH_INFO: return PvpSearch(call, player);
                case PVP_READY_BACK:
                    Pvp(player, call.Now).Fight = null;
                    return Ok(null);
                case PVP_SCAN_MORE: return PvpScan(call, player);
                case PVP_CALC_INFO: return PvpCalc(call, player);
                case PVP_FINISH:
                    Pvp(player, call.Now).Fights++;
                    return Ok(null);
                case PVP_SEND_MSG: return PvpSendMsg(call, player);
                case PVP_RANK_INFO: return PvpRank(player, call.Now);
                case PVP_HISTORY_INFO: return PvpHistory(player, call.Now);
                case PVP_ADD_FRIEND: return Apply(player, Value(call, 0, -1));
                case PVP_REVENGE_INFO: return PvpRevengeInfo(call, player);
                case PVP_REVENGE_CALC: return PvpRevengeCalc(call, player);
                default: return Routed(call, player);
            }
        }

        private static bool IsSocialRequest(int type)
        {
            switch (type)
            {
                case APPLY_A_FRIEND:
                case RETRIEVE_APPLY_LIST:
                case HANDLE_APPLY:
                case REMOVE_FRIEND:
                case PVP_BASE_INFO:
                case PVP_BASE_INFO_UPDATE:
                case PVP_SEARCH_INFO:
                case PVP_READY_BACK:
                case PVP_SCAN_MORE:
                case PVP_CALC_INFO:
                case PVP_FINISH:
                case PVP_SEND_MSG:
                case PVP_RANK_INFO:
                case PVP_HISTORY_INFO:
                case PVP_ADD_FRIEND:
                case PVP_REVENGE_INFO:
                case PVP_REVENGE_CALC:
                    return true;
                default:
                    return Routes.ContainsKey(type);
            }
        }

        /// <summary>
        /// values[index] of a RequestWithIntArray parameter.
        /// </summary>
        private static int Value(Call call, int index, int otherwise = 0)
        {
            JsonArray values = call.Param["values"] as JsonArray;
            if (values == null || index >= values.Count || values[index] == null)
            {
                return otherwise;
            }
            int value;
            return values[index].AsValue().TryGetValue(out value) ? value : otherwise;
        }

        #region friends

        /// <summary>
        /// How many of the players already there (first registered first) ask each new player to
        /// be friends, each with a mail saying so (Program's --applies).
        /// </summary>
        public int Applies;

        private void AppliedByOthers(Player player)
        {
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            int asked = 0;
            foreach (Player other in State.Players.Values)
            {
                if (asked >= Applies)
                {
                    break;
                }
                if (other.Id != player.Id && !IsRival(other))
                {
                    Apply(other, player.Id);
                    Deliver(other, player.Id, other.Name + " (" + other.Id + ") asks to be your friend.", now);
                    asked++;
                }
            }
        }

        private Reply Apply(Player player, int targetId)
        {
            Player target = State.ById(targetId);
            if (target == null || target.Id == player.Id)
            {
                return Error(UNKNOWN_PLAYER);
            }
            if (player.Friends.Contains(target.Id))
            {
                return Error(ALREADY_FRIEND);
            }
            HashSet<int> list;
            if (!applies.TryGetValue(target.Id, out list))
            {
                list = new HashSet<int>();
                applies.Add(target.Id, list);
            }
            list.Add(player.Id);
            return Ok(null);
        }

        private ApplyDto[] ApplyList(Player player)
        {
            List<ApplyDto> list = new List<ApplyDto>();
            HashSet<int> ids;
            if (applies.TryGetValue(player.Id, out ids))
            {
                foreach (int id in ids)
                {
                    Player other = State.ById(id);
                    if (other != null)
                    {
                        ApplyDto apply = new ApplyDto();
                        apply.id = other.Id;
                        apply.ur_name = other.Name;
                        apply.ur_level = other.Level;
                        apply.ur_icon = other.Icon;
                        list.Add(apply);
                    }
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// An application accepted makes the two friends (the acceptance counts for the
        /// friend task); refused, it is only dropped.
        /// </summary>
        private Reply HandleApply(Player player, int applicantId, bool yes)
        {
            HashSet<int> ids;
            if (!applies.TryGetValue(player.Id, out ids) || !ids.Remove(applicantId))
            {
                return Error(NO_SUCH_APPLY);
            }
            Player other = State.ById(applicantId);
            if (yes && other != null)
            {
                player.Friends.Add(other.Id);
                other.Friends.Add(player.Id);
            }
            return Ok(null);
        }

        private Reply RemoveFriend(Player player, int friendId)
        {
            if (!player.Friends.Remove(friendId))
            {
                return Error(UNKNOWN_PLAYER);
            }
            Player other = State.ById(friendId);
            if (other != null)
            {
                other.Friends.Remove(player.Id);
            }
            return Ok(null);
        }

        #endregion

        #region pvp

        private void LoadPvpTables()
        {
            if (pvpScores != null)
            {
                return;
            }
            string folder = Tables.Folder;
            pvpScores = Tables.ReadLines(folder, "PVPScoreInfo");
            pvpLevels = Tables.ReadLines(folder, "PVPLevel");
            pvpRanks = Tables.ReadLines(folder, "PVPRankInfo");
            pvpScores.Sort((a, b) => Tables.Int(a, "minScore").CompareTo(Tables.Int(b, "minScore")));
        }

        /// <summary>
        /// The honour level of a score, as the client reads PVPScoreInfo.
        /// </summary>
        public int HonorLevel(int score)
        {
            LoadPvpTables();
            int level = 0;
            foreach (JsonObject row in pvpScores)
            {
                if (level == 0 || score >= Tables.Int(row, "minScore"))
                {
                    level = Tables.Int(row, "level");
                }
                if (score <= Tables.Int(row, "maxScore"))
                {
                    break;
                }
            }
            return level;
        }

        /// <summary>
        /// The honour a win brings at a score: addHonor of its level in PVPLevel.
        /// </summary>
        private int WinHonor(int score)
        {
            int level = HonorLevel(score);
            foreach (JsonObject row in pvpLevels)
            {
                if (Tables.Int(row, "level") == level)
                {
                    return Tables.Int(row, "addHonor");
                }
            }
            return 0;
        }

        /// <summary>
        /// The honour a ranking earns when the ranking period ends (PVPRankInfo, maxRank below 0
        /// open at the bottom).
        /// </summary>
        private int RankHonor(int ranking)
        {
            LoadPvpTables();
            foreach (JsonObject row in pvpRanks)
            {
                int max = Tables.Int(row, "maxRank");
                if (ranking >= Tables.Int(row, "minRank") && (max < 0 || ranking <= max))
                {
                    return Tables.Int(row, "addHonor");
                }
            }
            return 0;
        }

        /// <summary>
        /// Score won against an opponent: PVP_BASE_SCORE, one more for every PVP_SCORE_STEP the
        /// opponent is above (one less below), within PVP_MIN_SCORE..PVP_MAX_SCORE. A loss costs
        /// the score the opponent would have won.
        /// </summary>
        public static int ScoreWon(int own, int other)
        {
            int score = PVP_BASE_SCORE + (other - own) / PVP_SCORE_STEP;
            return Math.Max(PVP_MIN_SCORE, Math.Min(PVP_MAX_SCORE, score));
        }

        /// <summary>
        /// A player's arena record, if the player has been in the arena.
        /// </summary>
        public PvpRecord PvpOf(int id)
        {
            PvpRecord record;
            return pvp.TryGetValue(id, out record) ? record : null;
        }

        private PvpRecord Pvp(Player player, long now)
        {
            PvpRecord record;
            if (!pvp.TryGetValue(player.Id, out record))
            {
                record = new PvpRecord();
                pvp.Add(player.Id, record);
            }
            long day = now / 86400;
            if (record.Day != day)
            {
                record.Day = day;
                record.SearchesLeft = PVP_FREE_SEARCHES;
            }
            record.Reports.RemoveAll(r => r.time + PVP_REPORT_DAYS * 86400L < now);
            return record;
        }

        private int Ranking(Player player)
        {
            List<Player> ranked = Ranked();
            return ranked.IndexOf(player) + 1;
        }

        /// <summary>
        /// The players who fought in PVP, best score first (fewer fights first on equal score).
        /// </summary>
        private List<Player> Ranked()
        {
            List<Player> ranked = new List<Player>();
            foreach (Player p in State.Players.Values)
            {
                PvpRecord record;
                if (pvp.TryGetValue(p.Id, out record) && record.Fights > 0)
                {
                    ranked.Add(p);
                }
            }
            ranked.Sort((a, b) =>
            {
                int byScore = pvp[b.Id].Score.CompareTo(pvp[a.Id].Score);
                return byScore != 0 ? byScore : pvp[a.Id].Fights.CompareTo(pvp[b.Id].Fights);
            });
            return ranked;
        }

        private PvpBaseDto BaseInfo(Player player, long now)
        {
            PvpRecord record = Pvp(player, now);
            PvpBaseDto info = new PvpBaseDto();
            info.rank = record.Fights > 0 ? Ranking(player) : 0;
            info.score = record.Score;
            info.honor = record.Honor;
            info.winCount = record.Wins;
            info.totalCount = record.Fights;
            info.attack = record.Attack;
            info.totalSCount = PVP_FREE_SEARCHES;
            info.leftSCount = record.SearchesLeft;
            info.costStone = record.SearchesLeft > 0 ? 0 : PVP_SEARCH_STONE;
            info.newInfoCount = record.NewReports;
            return info;
        }

        private PvpNetDto Net(Player player, long now)
        {
            PvpNetDto data = new PvpNetDto();
            data.baseInfo = BaseInfo(player, now);
            data.stone = player.Stone;
            data.coin = player.Coin;
            return data;
        }

        /// <summary>
        /// PVP_BASE_INFO(_UPDATE): keeps the team strength the client sends (values [level, team
        /// strength, icon]); the PVP team is the first team.
        /// </summary>
        private Reply PvpBase(Call call, Player player)
        {
            EnsureRivals(call.Now);
            PvpRecord record = Pvp(player, call.Now);
            record.Attack = Value(call, 1, record.Attack);
            PvpNetDto data = Net(player, call.Now);
            if (call.Type == PVP_BASE_INFO && player.Teams.Count > 0)
            {
                data.g = new int[] { player.Teams[0].Id, PVP_PET_TYPE };
            }
            return Ok(data);
        }

        /// <summary>
        /// The opponent nearest in score among the other players with a team (the stand-in's rivals
        /// only when no player has one); free while the
        /// day's free searches last, PVP_SEARCH_STONE stones after. No opponent: error with
        /// act ACT_NO_OPPONENT.
        /// </summary>
        private Reply PvpSearch(Call call, Player player)
        {
            EnsureRivals(call.Now);
            PvpRecord record = Pvp(player, call.Now);
            bool free = record.SearchesLeft > 0;
            if (!free && player.Stone < PVP_SEARCH_STONE)
            {
                return Error(NOT_ENOUGH_STONE);
            }
            Player best = Nearest(player, record.Score, false, call.Now) ?? Nearest(player, record.Score, true, call.Now);
            if (best == null)
            {
                Reply none = Error(NO_OPEN_FIGHT);
                none.act = ACT_NO_OPPONENT;
                return none;
            }
            if (free)
            {
                record.SearchesLeft--;
            }
            else
            {
                player.Stone -= PVP_SEARCH_STONE;
            }
            PvpRecord theirs = Pvp(best, call.Now);
            PvpFight fight = new PvpFight();
            fight.Id = nextFightId++;
            fight.Other = best.Id;
            fight.Win = ScoreWon(record.Score, theirs.Score);
            fight.Lose = -ScoreWon(theirs.Score, record.Score);
            fight.Honor = WinHonor(record.Score);
            record.Fight = fight;

            PvpSearchDto search = new PvpSearchDto();
            search.GUID = fight.Id;
            search.otherID = best.Id;
            search.otherName = best.Name;
            search.otherIcon = best.Icon;
            search.otherVip = best.Vip;
            search.otherGender = best.Sex;
            search.otherLevel = best.Level;
            search.otherScore = theirs.Score;
            search.otherAttack = theirs.Attack;
            search.petList = TeamPets(best).ToArray();
            search.gifts = new object[0];
            search.winInfo = new CalcScoreDto { score = fight.Win, honor = fight.Honor };
            search.loseInfo = new CalcScoreDto { score = fight.Lose };
            PvpNetDto data = Net(player, call.Now);
            data.search = search;
            return Ok(data);
        }

        /// <summary>
        /// The player nearest in score among the others with a team, the first met on a tie: among
        /// the players (rivals false) or among the stand-in's rivals (true).
        /// </summary>
        private Player Nearest(Player player, int score, bool rivals, long now)
        {
            Player best = null;
            foreach (Player other in State.Players.Values)
            {
                if (other.Id == player.Id || IsRival(other) != rivals || TeamPets(other).Count == 0)
                {
                    continue;
                }
                if (best == null || Math.Abs(Pvp(other, now).Score - score) < Math.Abs(Pvp(best, now).Score - score))
                {
                    best = other;
                }
            }
            return best;
        }

        private static bool IsRival(Player player)
        {
            return player.Mac == null && player.Account == null;
        }

        private List<SimplePetDto> TeamPets(Player player)
        {
            FriendDto shown = AsFriend(player);
            return new List<SimplePetDto>(shown.pets ?? new SimplePetDto[0]);
        }

        /// <summary>
        /// Uncovers one more pet of the opponent found (values [place]) for PVP_SCAN_STONE stones.
        /// </summary>
        private Reply PvpScan(Call call, Player player)
        {
            PvpRecord record = Pvp(player, call.Now);
            if (record.Fight == null)
            {
                return Error(NO_OPEN_FIGHT);
            }
            if (player.Stone < PVP_SCAN_STONE)
            {
                return Error(NOT_ENOUGH_STONE);
            }
            player.Stone -= PVP_SCAN_STONE;
            PvpNetDto data = Net(player, call.Now);
            data.scan = new PvpScanDto { pos = new int[] { Value(call, 0) } };
            return Ok(data);
        }

        /// <summary>
        /// The result of the fight found (values [opponent, fight id, 1 won]): the score moves
        /// both ways, a win adds the honour of the player's level, and the opponent gets a report
        /// of its defence. The reply carries the player's new standing and the report id.
        /// </summary>
        private Reply PvpCalc(Call call, Player player)
        {
            PvpRecord record = Pvp(player, call.Now);
            PvpFight fight = record.Fight;
            if (fight == null || fight.Id != Value(call, 1) || fight.Other != Value(call, 0))
            {
                return Error(NO_OPEN_FIGHT);
            }
            record.Fight = null;
            bool win = Value(call, 2) == 1;
            Player other = State.ById(fight.Other);
            PvpRecord theirs = Pvp(other, call.Now);
            record.Fights++;
            if (win)
            {
                record.Wins++;
                record.Score += fight.Win;
                record.Honor += fight.Honor;
                theirs.Score = Math.Max(0, theirs.Score - fight.Win);
            }
            else
            {
                record.Score = Math.Max(0, record.Score + fight.Lose);
                theirs.Score -= fight.Lose;
            }
            PvpReportDto report = new PvpReportDto();
            report.GUID = fight.Id;
            report.time = call.Now;
            report.dateTime = DateTimeOffset.FromUnixTimeSeconds(call.Now).UtcDateTime;
            report.type = 0;
            report.state = win ? 3 : 2;
            report.player = AsRankPlayer(player);
            report.petTeam = AsFriend(player);
            report.playerScore = record.Score;
            report.playerAttack = record.Attack;
            report.score = win ? -fight.Win : -fight.Lose;
            report.winScore = fight.Win;
            report.winHonor = WinHonor(theirs.Score);
            theirs.Reports.Insert(0, report);
            theirs.NewReports++;
            PvpNetDto data = Net(player, call.Now);
            data.infoID = fight.Id;
            return Ok(data);
        }

        /// <summary>
        /// Leaves a message (values [report id, message id, opponent]) on the opponent's report.
        /// </summary>
        private Reply PvpSendMsg(Call call, Player player)
        {
            Player other = State.ById(Value(call, 2, -1));
            if (other == null)
            {
                return Error(UNKNOWN_PLAYER);
            }
            foreach (PvpReportDto report in Pvp(other, call.Now).Reports)
            {
                if (report.GUID == Value(call, 0) && report.player.playerID == player.Id)
                {
                    report.msgID = Value(call, 1);
                    return Ok(null);
                }
            }
            return Error(NO_SUCH_REPORT);
        }

        private Reply PvpHistory(Player player, long now)
        {
            PvpRecord record = Pvp(player, now);
            record.NewReports = 0;
            PvpNetDto data = Net(player, now);
            data.history = record.Reports.ToArray();
            return Ok(data);
        }

        /// <summary>
        /// The ranking: the player's own row first, then the best PVP_RANK_SHOWN; the period ends
        /// at the next midnight (UTC), when a place earns the honour of its PVPRankInfo band.
        /// </summary>
        private Reply PvpRank(Player player, long now)
        {
            List<Player> ranked = Ranked();
            PvpRankDto rank = new PvpRankDto();
            List<PvpRankItemDto> list = new List<PvpRankItemDto>();
            list.Add(AsRankItem(player, ranked.IndexOf(player) + 1, now));
            for (int i = 0; i < ranked.Count && i < PVP_RANK_SHOWN; i++)
            {
                list.Add(AsRankItem(ranked[i], i + 1, now));
            }
            rank.list = list.ToArray();
            rank.keepTime = PVP_RANK_HOURS;
            rank.rHonor = RankHonor(ranked.IndexOf(player) + 1);
            rank.endTime = DateTimeOffset.FromUnixTimeSeconds((now / 86400 + 1) * 86400).UtcDateTime;
            PvpNetDto data = Net(player, now);
            data.rank = rank;
            return Ok(data);
        }

        private PvpRankItemDto AsRankItem(Player player, int ranking, long now)
        {
            PvpRecord record = Pvp(player, now);
            PvpRankItemDto item = new PvpRankItemDto();
            item.ranking = ranking;
            item.player = AsRankPlayer(player);
            item.petTeam = AsFriend(player);
            item.score = record.Score;
            item.winCount = record.Wins;
            return item;
        }

        private static RankPlayerDto AsRankPlayer(Player player)
        {
            RankPlayerDto p = new RankPlayerDto();
            p.playerID = player.Id;
            p.name = player.Name;
            p.icon = player.Icon;
            p.sex = player.Sex;
            p.level = player.Level;
            p.vip = player.Vip;
            return p;
        }

        private PvpReportDto Report(Player player, int otherId, long now)
        {
            foreach (PvpReportDto report in Pvp(player, now).Reports)
            {
                if (report.player.playerID == otherId && (report.state == 3 || report.state == 6))
                {
                    return report;
                }
            }
            return null;
        }

        /// <summary>
        /// A revenge on the player of a lost defence (values [player]): the opponent's runes.
        /// </summary>
        private Reply PvpRevengeInfo(Call call, Player player)
        {
            if (Report(player, Value(call, 0, -1), call.Now) == null)
            {
                return Error(NO_SUCH_REPORT);
            }
            PvpNetDto data = Net(player, call.Now);
            data.gifts = new object[0];
            return Ok(data);
        }

        /// <summary>
        /// The revenge result (values [opponent, report id, 1 won]): a win gives back the score the
        /// report lost and the honour it promises, and closes the report; a loss leaves it open.
        /// </summary>
        private Reply PvpRevengeCalc(Call call, Player player)
        {
            PvpReportDto report = Report(player, Value(call, 0, -1), call.Now);
            if (report == null || report.GUID != Value(call, 1))
            {
                return Error(NO_SUCH_REPORT);
            }
            PvpRecord record = Pvp(player, call.Now);
            record.Fights++;
            if (Value(call, 2) == 1)
            {
                record.Wins++;
                record.Score += report.winScore;
                record.Honor += report.winHonor;
                report.state = 5;
            }
            else
            {
                report.state = 6;
            }
            return Ok(Net(player, call.Now));
        }

        /// <summary>
        /// The stand-in's own players (RIVAL_COUNT, at RIVAL_LEVEL with the starter pets), so that a
        /// lone player has opponents in the arena.
        /// </summary>
        private void EnsureRivals(long now)
        {
            int rivals = 0;
            foreach (Player p in State.Players.Values)
            {
                if (IsRival(p))
                {
                    rivals++;
                }
            }
            for (; rivals < RIVAL_COUNT; rivals++)
            {
                Player rival = new Player();
                rival.Id = State.NewPlayerId();
                rival.Name = "Rival " + (rivals + 1);
                rival.Level = RIVAL_LEVEL;
                rival.Created = now;
                rival.LoginTime = now;
                foreach (int number in StarterPets(0))
                {
                    rival.Pets.Add(NewPet(number, RIVAL_LEVEL));
                }
                Team team = new Team();
                team.Id = State.NewTeamId();
                team.Type = 1;
                for (int i = 0; i < rival.Pets.Count && i < team.Members.Length; i++)
                {
                    team.Members[i] = rival.Pets[i].Id;
                }
                rival.Teams.Add(team);
                State.Players.Add(rival.Id, rival);
            }
        }

        #endregion
    }

    public class PvpFight
    {
        public int Id;
        public int Other;
        public int Win;
        public int Lose;
        public int Honor;
    }

    public class PvpRecord
    {
        public int Score;
        public int Honor;
        public int Wins;
        public int Fights;
        public int Attack;
        public int SearchesLeft;
        public long Day = -1;
        public int NewReports;
        public PvpFight Fight;
        public List<PvpReportDto> Reports = new List<PvpReportDto>();
    }

    public class ApplyDto
    {
        public int id;
        public string ur_name;
        public int ur_level;
        public int ur_icon;
    }

    public class CalcScoreDto
    {
        public int score;
        public int honor;
        public int fValue;
    }

    public class RankPlayerDto
    {
        public int playerID;
        public string name;
        public int icon;
        public int sex;
        public int level;
        public int vip;
    }

    public class PvpBaseDto
    {
        public int rank;
        public int score;
        public int honor;
        public int winCount;
        public int totalCount;
        public int attack;
        public int costStone;
        public int totalSCount;
        public int leftSCount;
        public int newInfoCount;
    }

    public class PvpSearchDto
    {
        public int GUID;
        public int otherID;
        public string otherName;
        public int otherIcon;
        public int otherVip;
        public int otherGender;
        public int otherLevel;
        public int otherScore;
        public int otherAttack;
        public int bead;
        public SimplePetDto[] petList;
        public object[] gifts;
        public CalcScoreDto winInfo;
        public CalcScoreDto loseInfo;
    }

    public class PvpScanDto
    {
        public int[] pos;
    }

    // a report of the client's PVPInformationItemData (type 0 Defend; state 2 DefendWin,
    // 3 DefendLose, 5 RevengeWin, 6 RevengeLose)
    public class PvpReportDto
    {
        public int GUID;
        public long time;
        public DateTime dateTime;
        public int type;
        public int state;
        public RankPlayerDto player;
        public FriendDto petTeam;
        public int playerScore;
        public int playerAttack;
        public int msgID;
        public int score;
        public int honor;
        public int winScore;
        public int winHonor;
    }

    public class PvpRankItemDto
    {
        public int ranking;
        public RankPlayerDto player;
        public FriendDto petTeam;
        public int score;
        public int winCount;
    }

    public class PvpRankDto
    {
        public PvpRankItemDto[] list;
        public DateTime endTime;
        public int rHonor;
        public int keepTime;
    }

    public class PvpNetDto
    {
        public int[] g;
        public PvpBaseDto baseInfo;
        public int stone = -1;
        public int coin = -1;
        public PvpSearchDto search;
        public PvpScanDto scan;
        public PvpRankDto rank;
        public ContestInfoDto contest;
        public ContestReadyDto contestReady;
        public PvpReportDto[] history;
        public object[] gifts;
        public int infoID;
    }
}
