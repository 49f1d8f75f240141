// Stand-in for the game's server: the PVE battle requests (enter a floor, win, quick win, revive, give up) and stamina and team-slot requests.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
    /// <summary>
    /// An entered floor: its monsters per wave, kept until the battle is won or given up.
    /// </summary>
    public class OpenBattle
    {
        public int FloorId;
        public MonsterDto[][] Waves;
    }

    public class MonsterDto
    {
        public int num;
        public int lev;
        public int hp;
        public int attack;
        public int defense;
        public int speed;
        public int isboss;
        public int s;
        public int coin;
        public int baseCoin;
        public int baseExp;
        public int egg;
        public int boss;
    }

    public class BattleDataDto
    {
        public MonsterDto[][] fl;
        public int ai;
        public int viord;
        public int violent;
        public int power;
    }

    public class WinBattleDto
    {
        public int ur_level;
        public int ur_exp;
        public int gainCoin;
        public int gainStone;
        public int gainExp;
        public int genius;
        public int te;
    }

    /// <summary>A pet given by a battle, as the client's PetInfo reads it.</summary>
    public class PetInfoDto
    {
        public int petid;
        public int num;
        public int level;
        public int type;
        public int hp;
        public int attack;
        public int recover;
        public int speed;
        public int expValue;
        public int slot;
        public int[] adds;
    }

    /// <summary>WinBattleReponse: data holds one WinBattleDto; Pets the pets dropped.</summary>
    public class WinBattleReply : Reply
    {
        public PetInfoDto[] Pets;
        public int avgBead;
        public bool show;
    }

    public class ReviveDataDto
    {
        public int ur_stone;
    }

    public class RecoveryManaDto
    {
        public int power;
        public int stone;
    }

    public class BuyPowerDto
    {
        public int num;
        public int stone;
        public int shopId;
    }

    public class ExtendTeamDto
    {
        public int id;
        public short type;
        public int rank;
    }

    public partial class Server
    {
        // RequestType values of this group (the game's GameEnums.RequestType)
        public const int GET_BATTLE_INFO = 3;
        public const int RECOVERY_MANA = 12;
        public const int WIN_BATTLE = 39;
        public const int REVIVE = 41;
        public const int DEATH = 42;
        public const int QUICK_WIN = 48;
        public const int BUY_POWER = 54;
        public const int USE_POWER = 55;
        public const int EXTEND_TEAM_COUNT = 124;

        // errorCode values of the stand-in's own error replies
        public const int NOT_ENOUGH_POWER = 9005;
        public const int NOT_ENOUGH_STONE = 9006;
        public const int NO_OPEN_BATTLE = 9007;
        public const int NOT_CLEARED = 9008;

        // the client's prices (GameUtils): revive and quick win, in gems
        public const int REVIVE_PRICE = 10;
        public const int QUICK_WIN_FEE = 5;
        // what a battle with a helper gives the player in friend points (GameUtils), by the
        // client's BattleHelper flag
        public const int HELPER_FRIEND = 1;
        public const int HELPER_STRANGER = 2;
        public const int GAIN_FROM_FRIEND = 10;
        public const int GAIN_FROM_STRANGER = 5;

        // rules of the stand-in where the client holds no value
        // gems for filling the stamina up (the client takes the balance from the reply)
        public const int RECOVER_POWER_PRICE = 10;
        // stamina given by the bottles 6001, 6002 and 6003: 10 points, half, and all of the maximum
        public const int BOTTLE_SMALL = 6001;
        public const int BOTTLE_HALF = 6002;
        public const int BOTTLE_FULL = 6003;
        public const int SMALL_BOTTLE_POWER = 10;
        // battery shop ids 4, 5, 6 are the bottles 6001, 6002, 6003 (PlayerController.buyBettery)
        public const int FIRST_BATTERY_SHOP_ID = 4;
        // monsters: up to this many per wave; the boss of the last wave enrages after VIOLENT_ROUND
        // attacks at VIOLENT_PERCENT of its attack; it targets the weakest pet at BATTLE_AI * 10 per
        // mille
        public const int MAX_MONSTERS_PER_WAVE = 3;
        public const int VIOLENT_ROUND = 10;
        public const int VIOLENT_PERCENT = 150;
        public const int BATTLE_AI = 5;
        public const int GIFT_POINTS_PER_LEVEL = 1;
        // auto battles a new player has; a won battle fought on auto (autoBattle 1) uses one up
        public const int FREE_AUTO_BATTLES = 3;

        private readonly Dictionary<int, OpenBattle> openBattles = new Dictionary<int, OpenBattle>();

        private static bool IsBattleRequest(int type)
        {
            switch (type)
            {
                case GET_BATTLE_INFO:
                case RECOVERY_MANA:
                case WIN_BATTLE:
                case REVIVE:
                case DEATH:
                case QUICK_WIN:
                case BUY_POWER:
                case USE_POWER:
                case EXTEND_TEAM_COUNT:
                    return true;
                default:
                    return IsSocialRequest(type);
            }
        }

        private Reply BattleDispatch(Call call, Player player)
        {
            switch (call.Type)
            {
                case GET_BATTLE_INFO: return EnterFloor(call, player);
                case WIN_BATTLE: return WinBattle(call, player, false);
                case QUICK_WIN: return WinBattle(call, player, true);
                case REVIVE: return Revive(player);
                case DEATH:
                    openBattles.Remove(player.Id);
                    return Ok(null);
                case RECOVERY_MANA: return RecoverPower(call, player);
                case USE_POWER: return UsePower(call, player);
                case BUY_POWER: return BuyPower(call, player);
                case EXTEND_TEAM_COUNT: return ExtendTeams(player);
                default: return SocialDispatch(call, player);
            }
        }

        public JsonObject Floor(int floorId)
        {
            foreach (JsonObject row in Tables.Floors)
            {
                if (Tables.Int(row, "floorid") == floorId)
                {
                    return row;
                }
            }
            return null;
        }

        /// <summary>
        /// Stamina regenerates one point per POWER_REGEN_SECONDS since the last change, up to the
        /// level's maximum (as at login).
        /// </summary>
        private void RegenPower(Player player, long now)
        {
            int max = MaxPower(player.Level);
            if (player.Power < max)
            {
                long gained = (now - player.PowerTime) / POWER_REGEN_SECONDS;
                player.Power = (int)Math.Min(max, player.Power + gained);
                player.PowerTime += gained * POWER_REGEN_SECONDS;
            }
            if (player.Power >= max)
            {
                player.PowerTime = now;
            }
        }

        /// <summary>
        /// GET_BATTLE_INFO {ur_id, floorid, pid, pnumber}: debits the floor's costPower and answers
        /// the floor's waves of monsters (BattleResponse.data).
        /// </summary>
        private Reply EnterFloor(Call call, Player player)
        {
            int floorId = Tables.Int(call.Param, "floorid", -1);
            JsonObject floor = Floor(floorId);
            if (floor == null)
            {
                return Error(BAD_PARAMETER);
            }
            RegenPower(player, call.Now);
            int cost = Tables.Int(floor, "costPower");
            if (player.Power < cost)
            {
                return Error(NOT_ENOUGH_POWER);
            }
            if (player.Power >= MaxPower(player.Level))
            {
                player.PowerTime = call.Now;
            }
            player.Power -= cost;

            OpenBattle battle = new OpenBattle();
            battle.FloorId = floorId;
            battle.Waves = Monsters(floor);
            openBattles[player.Id] = battle;

            BattleDataDto data = new BattleDataDto();
            data.fl = battle.Waves;
            data.ai = BATTLE_AI;
            data.viord = VIOLENT_ROUND;
            data.violent = VIOLENT_PERCENT;
            data.power = player.Power;
            return Ok(data);
        }

        /// <summary>
        /// The monsters of a floor, from petData: wave w (1..waves) has min(w + 1, 3) monsters, taken
        /// from the pet table in turn from the floor's place in the floor table; their level is that
        /// place plus the wave, their stats the pet's at that level. The last monster of the last
        /// wave is the boss and drops its egg. Each monster gives coins (price x level) and exp
        /// (feedExp x level).
        /// </summary>
        public MonsterDto[][] Monsters(JsonObject floor)
        {
            int waves = Math.Max(1, Tables.Int(floor, "waves", 1));
            int place = Tables.Floors.IndexOf(floor);
            MonsterDto[][] fl = new MonsterDto[waves][];
            int next = place;
            for (int w = 1; w <= waves; w++)
            {
                int count = Math.Min(w + 1, MAX_MONSTERS_PER_WAVE);
                fl[w - 1] = new MonsterDto[count];
                for (int i = 0; i < count; i++)
                {
                    JsonObject row = Tables.Pets.Count > 0 ? Tables.Pets[next % Tables.Pets.Count] : null;
                    next++;
                    MonsterDto m = new MonsterDto();
                    m.num = Tables.Int(row, "number");
                    m.lev = place + w;
                    m.hp = StatAtLevel(row, "minHP", "maxHP", m.lev);
                    m.attack = StatAtLevel(row, "minAtt", "maxAtt", m.lev);
                    m.defense = Tables.Int(row, "defense");
                    m.speed = Tables.Int(row, "speed");
                    m.coin = Tables.Int(row, "price") * m.lev;
                    m.baseExp = Tables.Int(row, "feedExp") * m.lev;
                    if (w == waves && i == count - 1)
                    {
                        m.isboss = 1;
                        m.egg = 1;
                    }
                    fl[w - 1][i] = m;
                }
            }
            return fl;
        }

        /// <summary>
        /// A stat of a petData row at a level: straight from the level-1 value to the maxLevel
        /// value, as the client's PetData computes it.
        /// </summary>
        public static int StatAtLevel(JsonObject row, string minName, string maxName, int level)
        {
            int min = Tables.Int(row, minName);
            int max = Tables.Int(row, maxName, min);
            int maxLevel = Tables.Int(row, "maxLevel", 1);
            if (maxLevel <= 1 || level <= 1)
            {
                return min;
            }
            if (level >= maxLevel)
            {
                return max;
            }
            return (int)Math.Round(min + (max - min) * (level - 1) / (float)(maxLevel - 1), MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// WIN_BATTLE {ur_id, floorid, aim_id, flag, …} and QUICK_WIN {ur_id, floorid, aim_id, flag}
        /// for the floor entered last: coins and exp of all its monsters, the eggs as new pets, the
        /// floor as cleared, friend points for the helper, levels from the userlevel table (one
        /// gift point each); a quick win also costs QUICK_WIN_FEE gems.
        /// </summary>
        private Reply WinBattle(Call call, Player player, bool quick)
        {
            OpenBattle battle;
            int floorId = Tables.Int(call.Param, "floorid", -1);
            if (!openBattles.TryGetValue(player.Id, out battle) || battle.FloorId != floorId)
            {
                return Error(NO_OPEN_BATTLE);
            }
            if (quick && player.Stone < QUICK_WIN_FEE)
            {
                return Error(NOT_ENOUGH_STONE);
            }
            // as the client offers it: only on a floor already cleared (up to the last one won)
            if (quick && floorId > player.FinishedFloor)
            {
                return Error(NOT_CLEARED);
            }
            openBattles.Remove(player.Id);

            WinBattleDto win = new WinBattleDto();
            List<PetInfoDto> pets = new List<PetInfoDto>();
            foreach (MonsterDto[] wave in battle.Waves)
            {
                foreach (MonsterDto m in wave)
                {
                    win.gainCoin += m.coin + m.baseCoin;
                    win.gainExp += m.baseExp;
                    if (m.egg > 0 && player.Pets.Count < player.PetBox)
                    {
                        OwnedPet pet = NewPet(m.num, m.lev);
                        JsonObject row = Tables.Pet(m.num);
                        pet.Hp = StatAtLevel(row, "minHP", "maxHP", m.lev);
                        pet.Attack = StatAtLevel(row, "minAtt", "maxAtt", m.lev);
                        pet.Recover = StatAtLevel(row, "minCure", "maxCure", m.lev);
                        player.Pets.Add(pet);
                        PetInfoDto info = new PetInfoDto();
                        info.petid = pet.Id;
                        info.num = pet.Number;
                        info.level = pet.Level;
                        info.hp = pet.Hp;
                        info.attack = pet.Attack;
                        info.recover = pet.Recover;
                        info.speed = pet.Speed;
                        info.slot = pet.Slots;
                        info.adds = pet.Add;
                        pets.Add(info);
                    }
                }
            }
            player.Coin += win.gainCoin;
            player.Exp += win.gainExp;
            if (quick)
            {
                player.Stone -= QUICK_WIN_FEE;
            }
            player.FinishedFloor = Math.Max(player.FinishedFloor, floorId);
            int flag = Tables.Int(call.Param, "flag");
            if (flag == HELPER_FRIEND)
            {
                player.FriendPoints = Math.Min(FRIEND_POINTS_MAX, player.FriendPoints + GAIN_FROM_FRIEND);
            }
            else if (flag == HELPER_STRANGER)
            {
                player.FriendPoints = Math.Min(FRIEND_POINTS_MAX, player.FriendPoints + GAIN_FROM_STRANGER);
            }
            int oldLevel = player.Level;
            while (true)
            {
                JsonObject level = Tables.Level(player.Level);
                if (level == null || Tables.Level(player.Level + 1) == null || player.Exp < Tables.Int(level, "exp", int.MaxValue))
                {
                    break;
                }
                player.Level++;
            }
            if (player.Level > oldLevel)
            {
                // A new level fills the stamina up to its maximum.
                player.Power = Math.Max(player.Power, MaxPower(player.Level));
                player.PowerTime = call.Now;
            }
            win.genius = (player.Level - oldLevel) * GIFT_POINTS_PER_LEVEL;
            player.GiftPoints += win.genius;
            if (Tables.Int(call.Param, "autoBattle") == 1 && player.AutoBattles > 0)
            {
                player.AutoBattles--;
            }
            win.te = player.AutoBattles;
            win.ur_level = player.Level;
            win.ur_exp = player.Exp;

            WinBattleReply reply = new WinBattleReply();
            reply.status = Reply.OK;
            reply.data = new WinBattleDto[] { win };
            reply.Pets = pets.ToArray();
            return reply;
        }

        /// <summary>REVIVE {ur_id}: REVIVE_PRICE gems for the battle under way.</summary>
        private Reply Revive(Player player)
        {
            if (!openBattles.ContainsKey(player.Id))
            {
                return Error(NO_OPEN_BATTLE);
            }
            if (player.Stone < REVIVE_PRICE)
            {
                return Error(NOT_ENOUGH_STONE);
            }
            player.Stone -= REVIVE_PRICE;
            ReviveDataDto data = new ReviveDataDto();
            data.ur_stone = player.Stone;
            return Ok(new ReviveDataDto[] { data });
        }

        /// <summary>RECOVERY_MANA {ur_id}: the stamina filled to the level's maximum for gems.</summary>
        private Reply RecoverPower(Call call, Player player)
        {
            RegenPower(player, call.Now);
            int max = MaxPower(player.Level);
            if (player.Power < max)
            {
                if (player.Stone < RECOVER_POWER_PRICE)
                {
                    return Error(NOT_ENOUGH_STONE);
                }
                player.Stone -= RECOVER_POWER_PRICE;
                player.Power = max;
                player.PowerTime = call.Now;
            }
            RecoveryManaDto data = new RecoveryManaDto();
            data.power = player.Power;
            data.stone = player.Stone;
            return Ok(data);
        }

        /// <summary>
        /// USE_POWER {ur_id, num}: one bottle num (6001-6003) used; answers [num, stamina given],
        /// the stamina never going past the level's maximum.
        /// </summary>
        private Reply UsePower(Call call, Player player)
        {
            int number = Tables.Int(call.Param, "value", Tables.Int(call.Param, "num", Tables.Int(call.Param, "number")));
            int index = number - BOTTLE_SMALL;
            if (index < 0 || index >= player.Batteries.Length || player.Batteries[index] <= 0)
            {
                return Error(BAD_PARAMETER);
            }
            RegenPower(player, call.Now);
            int max = MaxPower(player.Level);
            int give = number == BOTTLE_SMALL ? SMALL_BOTTLE_POWER : (number == BOTTLE_HALF ? max / 2 : max);
            int before = player.Power;
            player.Power = Math.Max(player.Power, Math.Min(max, player.Power + give));
            player.Batteries[index]--;
            if (player.Power >= max)
            {
                player.PowerTime = call.Now;
            }
            return Ok(new int[] { number, player.Power - before });
        }

        /// <summary>
        /// BUY_POWER {ur_id, shopId, num}: num bottles of the battery shop item (shop ids 4-6 are
        /// bottles 6001-6003) at its shop-table gem price each.
        /// </summary>
        private Reply BuyPower(Call call, Player player)
        {
            int shopId = Tables.Int(call.Param, "shopId", Tables.Int(call.Param, "id"));
            int num = Math.Max(1, Tables.Int(call.Param, "num", 1));
            int index = shopId - FIRST_BATTERY_SHOP_ID;
            JsonObject item = null;
            foreach (JsonObject row in Tables.Shop)
            {
                if (Tables.Int(row, "shopId") == shopId)
                {
                    item = row;
                }
            }
            if (item == null || index < 0 || index >= player.Batteries.Length)
            {
                return Error(BAD_PARAMETER);
            }
            int stone = Tables.Int(item, "stone", Tables.Int(item, "price")) * num;
            if (player.Stone < stone)
            {
                return Error(NOT_ENOUGH_STONE);
            }
            player.Stone -= stone;
            player.Batteries[index] += num;
            BuyPowerDto data = new BuyPowerDto();
            data.num = num;
            data.stone = stone;
            data.shopId = shopId;
            return Ok(data);
        }

        /// <summary>
        /// EXTEND_TEAM_COUNT {ur_id}: opens the teams of types 3 and 4 (once), each led by the leader
        /// of the first team; answers the new teams.
        /// </summary>
        private Reply ExtendTeams(Player player)
        {
            foreach (Team team in player.Teams)
            {
                if (team.Type > STARTER_TEAM_COUNT)
                {
                    return Error(BAD_PARAMETER);
                }
            }
            int leader = player.Teams.Count > 0 ? player.Teams[0].Members[0] : 0;
            ExtendTeamDto[] data = new ExtendTeamDto[STARTER_TEAM_COUNT];
            for (int i = 0; i < STARTER_TEAM_COUNT; i++)
            {
                Team team = new Team();
                team.Id = State.NewTeamId();
                team.Type = STARTER_TEAM_COUNT + 1 + i;
                team.Members[0] = leader;
                player.Teams.Add(team);
                data[i] = new ExtendTeamDto();
                data[i].id = team.Id;
                data[i].type = (short)team.Type;
                data[i].rank = team.Rank;
            }
            return Ok(data);
        }
    }
}
