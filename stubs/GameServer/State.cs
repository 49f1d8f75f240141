// Stand-in for the game's server: its in-memory state (accounts, players, pets, teams, progress, friends).
using System.Collections.Generic;

namespace GameServer
{
    public class OwnedPet
    {
        public int Id;
        public int Number;
        public int Level = 1;
        public int Exp;
        public int Hp;
        public int Attack;
        public int Recover;
        public int Speed;
        public int[] Add = new int[4];
        public int LeaderSkill;
        public int PassiveSkill;
        public int PassiveLevel = 1;
        public int PassiveExp;
        public int Slots = 1;
        public List<NegSkillDto> Skills = new List<NegSkillDto>();
    }

    public class Team
    {
        public int Id;
        public int Type;
        public int Rank;
        // the team's strength (gs) last sent with ORGANIZE_INTO_TEAM or GET_YOUR_RANK, 0 while none was; teams of a type are ranked by it (Server.Strength)
        public int Score;
        // ur_petid of leader and members, 0 for an empty slot
        public int[] Members = new int[5];
    }

    public class Player
    {
        public int Id;
        public string Mac;
        public string Account;
        public int Platform;
        // logins that reported the session before as ended without logging in (LOGIN crash)
        public int Crashes;
        public string Name;
        public int Sex;
        public int Icon;
        public int Level = 1;
        public int Exp;
        public int Coin;
        public int Stone;
        public int Power;
        public long PowerTime;
        public int FriendPoints;
        public int PetBox;
        public int[] Batteries = new int[3];
        public int GiftPoints;
        public string Gifts = "";
        public int Vip;
        // 1 once the tutorial is finished (FINISHED_USERGUIDE)
        public int Help;
        public int FinishedFloor;
        // auto battles left (the client offers the auto button below level 30 while some are left)
        public int AutoBattles = Server.FREE_AUTO_BATTLES;
        public long Created;
        public long LoginTime;
        public long LoginDay = -1;
        public int ContinuousDay;
        public int TotalDay;
        public List<OwnedPet> Pets = new List<OwnedPet>();
        public List<Team> Teams = new List<Team>();
        public HashSet<int> Friends = new HashSet<int>();
        // daily task id → times done today (cleared on the first login of a day)
        public Dictionary<int, int> TaskProgress = new Dictionary<int, int>();
        // main-task step id → times done
        public Dictionary<int, int> MainStepProgress = new Dictionary<int, int>();
        public HashSet<int> MainTasksRewarded = new HashSet<int>();
        // reward-list type → ids of gifts collected
        public Dictionary<int, HashSet<int>> CollectedRewards = new Dictionary<int, HashSet<int>>();

        public OwnedPet Pet(int id)
        {
            foreach (OwnedPet pet in Pets)
            {
                if (pet.Id == id)
                {
                    return pet;
                }
            }
            return null;
        }
    }

    public class GameState
    {
        public Dictionary<int, Player> Players = new Dictionary<int, Player>();
        public List<SystemNoticeDto> Notices = new List<SystemNoticeDto>();
        public List<WorldMessageDto> WorldMessages = new List<WorldMessageDto>();
        private int nextPlayerId = 10001;
        private int nextPetId = 1;
        private int nextTeamId = 1;

        public int NewPlayerId()
        {
            return nextPlayerId++;
        }

        public int NewPetId()
        {
            return nextPetId++;
        }

        public int NewTeamId()
        {
            return nextTeamId++;
        }

        public Player ByMac(string mac)
        {
            foreach (Player p in Players.Values)
            {
                if (!string.IsNullOrEmpty(mac) && p.Mac == mac)
                {
                    return p;
                }
            }
            return null;
        }

        public Player ByAccount(string account, int platform)
        {
            foreach (Player p in Players.Values)
            {
                if (!string.IsNullOrEmpty(account) && p.Account == account && p.Platform == platform)
                {
                    return p;
                }
            }
            return null;
        }

        public Player ById(int id)
        {
            Player p;
            Players.TryGetValue(id, out p);
            return p;
        }
    }
}
