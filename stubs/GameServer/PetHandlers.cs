// Stand-in for the game's server: the pet requests (teams and team rank, feeding, passive feeding, evolution, super evolution, skills, selling, pet box, talents).
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
    public class PetUpgradeDto
    {
        public int level;
        public int expValue;
        public int[] add;
        public int skill;
        public int skl;
        public int skexp;
        public float flag;
        public int needcoin;
    }

    public class EvolutionDto
    {
        public int ur_petid;
        public int[] add;
        public SkillDto pet_skill;
        public int needcoin;
    }

    public class LearnSkillDto
    {
        public float flag;
        public NegSkillDto[] own;
    }

    public class UpgradeSkillDto
    {
        public NegSkillDto[] own;
        public float ext;
    }

    public class RemoveNegSkillDto
    {
        public int index;
        public int stone;
    }

    public class SellDto
    {
        public int ur_coin;
    }

    public class BoxDto
    {
        public int box;
    }

    public class RankDto
    {
        public int ranking;
    }

    public partial class Server
    {
        // RequestType values of this group (the game's GameEnums.RequestType)
        public const int EXTENED_BOX = 8;
        public const int ORGANIZE_INTO_TEAM = 32;
        public const int SELL_TO_NPC = 33;
        public const int PET_EVOLUTION = 34;
        public const int PET_UPGRADE = 35;
        public const int SKILL_UPGRADE = 37;
        public const int SKILL_LEARN = 38;
        public const int UPGRADE_GIFT = 45;
        public const int REMOVE_GIFT = 46;
        public const int GET_YOUR_RANK = 67;
        public const int REMOVE_NEG_SKILL = 100;
        public const int SUPER_EVO = 114;
        public const int EXTEND_PET_SLOT = 125;

        // errorCode values of this group
        public const int NOT_ENOUGH_COIN = 9030;
        public const int PET_IN_TEAM = 9031;
        public const int NOT_OWNED = 9032;
        public const int PET_BOX_FULL = 9033;
        public const int CANNOT_EVOLVE = 9034;
        public const int WRONG_MATERIAL = 9035;
        public const int NO_FREE_SLOT = 9036;
        public const int SKILL_AT_MAX = 9037;
        // the client's own talent error codes (GiftController)
        public const int GIFTSPOINTNOTENOUGH = 4100;
        public const int GIFTSNOTEXIST = 4101;
        public const int GIFTSREACHMAXLEVEL = 4102;
        public const int GIFTSCANNTLEARN = 4103;

        // the client's rules (PetData, GameUtils, PetDataController, SQYUISkillController, SQYTF_BottomCtrl)
        public const int EAT_COST_PER_LEVEL = 10;
        public const int EVO_FEE_PER_LEVEL = 100;
        public const int UPGRADE_COST_PER_LEVEL = 100;
        public const int EXTEND_PET_BOX_PRICE = 10;
        public const int SKILL_BOOK_LEVEL_1_FEE = 100;
        public const int SKILL_BOOK_LEVEL_2_FEE = 500;
        public const int SKILL_BOOK_LEVEL_3_FEE = 1000;
        public const int SKILL_BOOK_EXP = 100;
        public const int REMOVE_SKILL_PRICE = 5;
        public const int RESET_GIFT_PRICE = 5;
        public const int MAX_SKILL_SLOTS = 4;
        public const int SKILL_BOOK_NUMBER_MIN = 3000;
        public const int SKILL_BOOK_NUMBER_MAX = 5000;
        public const int TEAM_SIZE = 5;
        public const int NORMAL_TEAM_TYPES = 4;

        // rules of the stand-in where the client holds no value
        public const int EXTEND_PET_BOX_STEP = 5;
        public const int MAX_PET_BOX = 200;
        public const int EXTEND_SLOT_PRICE = 10;

        private List<JsonObject> skillRows;
        private List<JsonObject> passiveRows;
        private List<JsonObject> materialRows;
        private List<JsonObject> giftRows;
        private List<JsonObject> superEvoRows;

        private List<JsonObject> Rows(ref List<JsonObject> rows, string name)
        {
            if (rows == null)
            {
                rows = Tables.ReadLines(Tables.Folder, name);
            }
            return rows;
        }

        private JsonObject Row(List<JsonObject> rows, string key, int value)
        {
            foreach (JsonObject row in rows)
            {
                if (Tables.Int(row, key, int.MinValue) == value)
                {
                    return row;
                }
            }
            return null;
        }

        private JsonObject Skill(int id)
        {
            return Row(Rows(ref skillRows, "skill"), "id", id);
        }

        private static int[] Ints(JsonObject param, string name)
        {
            List<int> list = new List<int>();
            JsonArray array = param[name] as JsonArray;
            if (array != null)
            {
                foreach (JsonNode node in array)
                {
                    int value;
                    if (node != null && node.AsValue().TryGetValue(out value))
                    {
                        list.Add(value);
                    }
                }
            }
            return list.ToArray();
        }

        private static bool InTeam(Player player, int petId)
        {
            foreach (Team team in player.Teams)
            {
                if (Array.IndexOf(team.Members, petId) >= 0)
                {
                    return true;
                }
            }
            return false;
        }

        private static bool IsBook(OwnedPet pet)
        {
            return pet.Number >= SKILL_BOOK_NUMBER_MIN && pet.Number < SKILL_BOOK_NUMBER_MAX;
        }

        /// <summary>
        /// The owned items of the ids, each once, none of them the excluded id nor in a team; null
        /// (with the error) when one is not.
        /// </summary>
        private List<OwnedPet> Materials(Player player, int[] ids, int excluded, out Reply error)
        {
            List<OwnedPet> list = new List<OwnedPet>();
            error = null;
            foreach (int id in ids)
            {
                OwnedPet pet = player.Pet(id);
                if (pet == null || id == excluded || list.Contains(pet))
                {
                    error = Error(NOT_OWNED);
                    return null;
                }
                if (InTeam(player, id))
                {
                    error = Error(PET_IN_TEAM);
                    return null;
                }
                list.Add(pet);
            }
            return list;
        }

        /// <summary>
        /// Total exp at the start of a level (PetData.getPrivotExp): ((level-1)/98)^exp1 * lv99Exp.
        /// </summary>
        private static int PivotExp(JsonObject row, int level)
        {
            if (level <= 1)
            {
                return 0;
            }
            double exp1 = 2;
            string text = Tables.Str(row, "exp1");
            if (text != null)
            {
                double.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out exp1);
            }
            return (int)(Math.Pow((level - 1) / 98d, exp1) * Tables.Int(row, "lv99Exp"));
        }

        /// <summary>
        /// A stat at a level (PetData.statAtLevel): straight from the level-1 value to the maxLevel value.
        /// </summary>
        private static int StatAt(JsonObject row, string min, string max, int level)
        {
            int low = Tables.Int(row, min);
            int high = Tables.Int(row, max);
            int maxLevel = Tables.Int(row, "maxLevel", 1);
            if (maxLevel <= 1 || level <= 1)
            {
                return low;
            }
            if (level >= maxLevel)
            {
                return high;
            }
            return (int)Math.Round(low + (high - low) * (level - 1) / (float)(maxLevel - 1), MidpointRounding.AwayFromZero);
        }

        private static void SetLevel(OwnedPet pet, JsonObject row, int level)
        {
            pet.Level = level;
            pet.Hp = StatAt(row, "minHP", "maxHP", level);
            pet.Attack = StatAt(row, "minAtt", "maxAtt", level);
            pet.Recover = StatAt(row, "minCure", "maxCure", level);
        }

        private void RemoveAll(Player player, List<OwnedPet> items)
        {
            foreach (OwnedPet item in items)
            {
                player.Pets.Remove(item);
            }
        }

        #region teams

        /// <summary>
        /// Stores a team's leader and members (owned pets, each once, a leader required) and its
        /// strength; the reply is the team's new rank.
        /// </summary>
        [Handles(ORGANIZE_INTO_TEAM)]
        private Reply OrganizeTeam(Call call, Player player)
        {
            int type = Tables.Int(call.Param, "team_type");
            int teamId = Tables.Int(call.Param, "team_id");
            Team team = null;
            foreach (Team t in player.Teams)
            {
                if (t.Id == teamId || (teamId <= 0 && t.Type == type))
                {
                    team = t;
                }
            }
            if (team == null)
            {
                return Error(BAD_PARAMETER);
            }
            string[] names = { "cap_id", "com1_id", "com2_id", "com3_id", "com4_id" };
            int[] members = new int[TEAM_SIZE];
            for (int i = 0; i < TEAM_SIZE; i++)
            {
                members[i] = Tables.Int(call.Param, names[i]);
                if (members[i] <= 0)
                {
                    members[i] = 0;
                    continue;
                }
                OwnedPet pet = player.Pet(members[i]);
                if (pet == null || IsBook(pet) || Array.IndexOf(members, members[i]) < i)
                {
                    return Error(NOT_OWNED);
                }
            }
            if (members[0] == 0)
            {
                return Error(BAD_PARAMETER);
            }
            team.Members = members;
            team.Score = Tables.Int(call.Param, "gs");
            team.Rank = TeamRank(team);
            return Ok(new int[] { team.Rank });
        }

        /// <summary>
        /// The place of a team among all players' teams of its type, by strength (1 is the strongest).
        /// </summary>
        private int TeamRank(Team team)
        {
            int rank = 1;
            foreach (Player other in State.Players.Values)
            {
                foreach (Team t in other.Teams)
                {
                    if (t != team && t.Type == team.Type && Strength(other, t) > team.Score)
                    {
                        rank++;
                    }
                }
            }
            return rank;
        }

        /// <summary>
        /// The gs the player's game last sent for the team, else (a player who never sent one, as
        /// the seeded players) its members' by the game's weights of their hp, recovery, attack and
        /// speed (Pet.getGs, without its skills).
        /// </summary>
        private static int Strength(Player player, Team team)
        {
            if (team.Score > 0)
            {
                return team.Score;
            }
            double gs = 0;
            foreach (int id in team.Members)
            {
                OwnedPet pet = player.Pet(id);
                if (pet != null)
                {
                    gs += pet.Hp * 0.07 + pet.Recover * 0.333 + pet.Attack * 0.333 + pet.Speed * 0.5;
                }
            }
            return (int)gs;
        }

        [Handles(GET_YOUR_RANK)]
        private Reply FreshTeamRank(Call call, Player player)
        {
            int type = Tables.Int(call.Param, "team");
            foreach (Team team in player.Teams)
            {
                if (team.Type == type)
                {
                    team.Score = Tables.Int(call.Param, "score");
                    team.Rank = TeamRank(team);
                    RankDto rank = new RankDto();
                    rank.ranking = team.Rank;
                    return Ok(rank);
                }
            }
            return Error(BAD_PARAMETER);
        }

        #endregion

        #region feeding and evolution

        /// <summary>
        /// Type 1: the pets eaten give their feedExp times their level (PetData.eatMaterialExp) and
        /// cost EAT_COST_PER_LEVEL times the fed pet's level each (PetData.eatMaterialCost); the
        /// level follows the exp curve up to maxLevel. Type 2: the pets and books eaten must carry
        /// the fed pet's passive skill; each gives the feedexp of its passive's level and costs
        /// UPGRADE_COST_PER_LEVEL times the passive's level (PetData.getUpgradePriceWithPet).
        /// </summary>
        [Handles(PET_UPGRADE)]
        private Reply UpgradePet(Call call, Player player)
        {
            OwnedPet pet = player.Pet(Tables.Int(call.Param, "up_petid"));
            if (pet == null || IsBook(pet))
            {
                return Error(NOT_OWNED);
            }
            int[] ids = Ints(call.Param, "mat_petList");
            Reply error;
            List<OwnedPet> foods = Materials(player, ids, pet.Id, out error);
            if (foods == null)
            {
                return error;
            }
            if (foods.Count == 0)
            {
                return Error(BAD_PARAMETER);
            }
            PetUpgradeDto result = new PetUpgradeDto();
            result.flag = 1;
            if (Tables.Int(call.Param, "type") == 1)
            {
                JsonObject row = Tables.Pet(pet.Number);
                int maxLevel = Tables.Int(row, "maxLevel", 1);
                if (pet.Level >= maxLevel)
                {
                    return Error(SKILL_AT_MAX);
                }
                int cost = EAT_COST_PER_LEVEL * pet.Level * foods.Count;
                if (cost > player.Coin)
                {
                    return Error(NOT_ENOUGH_COIN);
                }
                int exp = 0;
                foreach (OwnedPet food in foods)
                {
                    exp += Tables.Int(Tables.Pet(food.Number), "feedExp") * food.Level;
                }
                pet.Exp = Math.Min(pet.Exp + exp, PivotExp(row, maxLevel));
                int level = pet.Level;
                while (level < maxLevel && PivotExp(row, level + 1) <= pet.Exp)
                {
                    level++;
                }
                SetLevel(pet, row, level);
                player.Coin -= cost;
                result.needcoin = cost;
            }
            else
            {
                int cost = UPGRADE_COST_PER_LEVEL * pet.PassiveLevel * foods.Count;
                if (pet.PassiveSkill <= 0)
                {
                    return Error(BAD_PARAMETER);
                }
                if (cost > player.Coin)
                {
                    return Error(NOT_ENOUGH_COIN);
                }
                int exp = 0;
                foreach (OwnedPet food in foods)
                {
                    if (food.PassiveSkill != pet.PassiveSkill)
                    {
                        return Error(WRONG_MATERIAL);
                    }
                    exp += Tables.Int(PassiveRow(food.PassiveSkill, food.PassiveLevel), "feedexp");
                }
                JsonObject step = PassiveRow(pet.PassiveSkill, pet.PassiveLevel);
                if (step == null || Tables.Int(step, "nextexp") <= 0)
                {
                    return Error(SKILL_AT_MAX);
                }
                pet.PassiveExp += exp;
                while (step != null && Tables.Int(step, "nextexp") > 0 && pet.PassiveExp >= Tables.Int(step, "nextexp")
                       && PassiveRow(pet.PassiveSkill, pet.PassiveLevel + 1) != null)
                {
                    pet.PassiveExp -= Tables.Int(step, "nextexp");
                    pet.PassiveLevel++;
                    step = PassiveRow(pet.PassiveSkill, pet.PassiveLevel);
                }
                player.Coin -= cost;
                result.needcoin = cost;
            }
            RemoveAll(player, foods);
            result.level = pet.Level;
            result.expValue = pet.Exp;
            result.add = (int[])pet.Add.Clone();
            result.skill = pet.PassiveSkill;
            result.skl = pet.PassiveLevel;
            result.skexp = pet.PassiveExp;
            return Ok(new PetUpgradeDto[] { result });
        }

        private JsonObject PassiveRow(int skillId, int level)
        {
            foreach (JsonObject row in Rows(ref passiveRows, "passiveskillupgrade"))
            {
                if (Tables.Int(row, "skillid") == skillId && Tables.Int(row, "skilllevel") == level)
                {
                    return row;
                }
            }
            return null;
        }

        /// <summary>
        /// A pet at its max level that evolves (evoToNumber) becomes a new pet of the next number at
        /// level 1, keeping its bonuses, slots and learned skills, for the materials of its eatingmat
        /// row (evoEating) and EVO_FEE_PER_LEVEL times its max level per material (PetData.Evo_Fee).
        /// </summary>
        [Handles(PET_EVOLUTION)]
        private Reply EvolvePet(Call call, Player player)
        {
            OwnedPet pet = player.Pet(Tables.Int(call.Param, "var_petid"));
            if (pet == null || IsBook(pet))
            {
                return Error(NOT_OWNED);
            }
            JsonObject row = Tables.Pet(pet.Number);
            int target = Tables.Int(row, "evoToNumber");
            int maxLevel = Tables.Int(row, "maxLevel", 1);
            if (target <= 0 || Tables.Pet(target) == null || pet.Level < maxLevel)
            {
                return Error(CANNOT_EVOLVE);
            }
            JsonObject recipe = Row(Rows(ref materialRows, "eatingmat"), "pet_materialid", Tables.Int(row, "evoEating"));
            List<int> need = new List<int>();
            for (int i = 1; i <= 5; i++)
            {
                int number = Tables.Int(recipe, "material_pet_num" + i);
                if (number > 0)
                {
                    need.Add(number);
                }
            }
            Reply error;
            List<OwnedPet> materials = Materials(player, Ints(call.Param, "mat_petList"), pet.Id, out error);
            if (materials == null)
            {
                return error;
            }
            if (!SameNumbers(materials, need))
            {
                return Error(WRONG_MATERIAL);
            }
            int fee = EVO_FEE_PER_LEVEL * maxLevel * need.Count;
            if (fee > player.Coin)
            {
                return Error(NOT_ENOUGH_COIN);
            }
            OwnedPet evolved = NewPet(target, 1);
            evolved.Add = (int[])pet.Add.Clone();
            evolved.Slots = pet.Slots;
            evolved.Skills = new List<NegSkillDto>(pet.Skills);
            RemoveAll(player, materials);
            player.Pets[player.Pets.IndexOf(pet)] = evolved;
            ReplaceInTeams(player, pet.Id, evolved.Id);
            player.Coin -= fee;
            EvolutionDto result = new EvolutionDto();
            result.ur_petid = evolved.Id;
            result.add = (int[])evolved.Add.Clone();
            result.pet_skill = ToDto(evolved).pet_skill;
            result.needcoin = fee;
            return Ok(new EvolutionDto[] { result });
        }

        private static bool SameNumbers(List<OwnedPet> pets, List<int> numbers)
        {
            List<int> left = new List<int>(numbers);
            foreach (OwnedPet pet in pets)
            {
                if (!left.Remove(pet.Number))
                {
                    return false;
                }
            }
            return left.Count == 0;
        }

        private static void ReplaceInTeams(Player player, int oldId, int newId)
        {
            foreach (Team team in player.Teams)
            {
                for (int i = 0; i < team.Members.Length; i++)
                {
                    if (team.Members[i] == oldId)
                    {
                        team.Members[i] = newId;
                    }
                }
            }
        }

        /// <summary>
        /// A row of the SuperEVO table: the pets of its foodList (not in a team) and its coin and
        /// stone make a new pet of target_ID at level 1.
        /// </summary>
        [Handles(SUPER_EVO)]
        private Reply SuperEvolve(Call call, Player player)
        {
            JsonObject recipe = Row(Rows(ref superEvoRows, "SuperEVO"), "target_ID", Tables.Int(call.Param, "target"));
            if (recipe == null || Tables.Pet(Tables.Int(recipe, "target_ID")) == null)
            {
                return Error(CANNOT_EVOLVE);
            }
            Reply error;
            List<OwnedPet> foods = Materials(player, Ints(call.Param, "foods"), 0, out error);
            if (foods == null)
            {
                return error;
            }
            List<int> need = new List<int>(Ints(recipe, "foodList"));
            if (!SameNumbers(foods, need))
            {
                return Error(WRONG_MATERIAL);
            }
            int coin = Tables.Int(recipe, "coin");
            int stone = Tables.Int(recipe, "stone");
            if (coin > player.Coin)
            {
                return Error(NOT_ENOUGH_COIN);
            }
            if (stone > player.Stone)
            {
                return Error(NOT_ENOUGH_STONE);
            }
            RemoveAll(player, foods);
            player.Coin -= coin;
            player.Stone -= stone;
            OwnedPet made = NewPet(Tables.Int(recipe, "target_ID"), 1);
            player.Pets.Add(made);
            return Ok(ToDto(made));
        }

        #endregion

        #region skills

        /// <summary>
        /// A skill book (an owned item numbered 3000–4999 whose number is a skill) teaches its skill
        /// to a pet with a free slot that does not know it; the book is used up.
        /// </summary>
        [Handles(SKILL_LEARN)]
        private Reply LearnSkill(Call call, Player player)
        {
            OwnedPet pet = player.Pet(Tables.Int(call.Param, "pet_id"));
            OwnedPet book = player.Pet(Tables.Int(call.Param, "skill_id"));
            if (pet == null || IsBook(pet) || book == null || !IsBook(book) || Skill(book.Number) == null)
            {
                return Error(NOT_OWNED);
            }
            if (pet.Skills.Count >= pet.Slots)
            {
                return Error(NO_FREE_SLOT);
            }
            foreach (NegSkillDto known in pet.Skills)
            {
                if (SkillRoot(known.d) == SkillRoot(book.Number))
                {
                    return Error(WRONG_MATERIAL);
                }
            }
            pet.Skills.Add(NegSkill(book.Number, 0));
            player.Pets.Remove(book);
            LearnSkillDto result = new LearnSkillDto();
            result.flag = 1;
            result.own = pet.Skills.ToArray();
            return Ok(result);
        }

        /// <summary>
        /// A learned skill as the client reads NegSkillInfo: d (and id) the skill's id in the skill
        /// table, which also names its level, e the exp towards the next level.
        /// </summary>
        private static NegSkillDto NegSkill(int skillId, int exp)
        {
            NegSkillDto skill = new NegSkillDto();
            skill.id = skillId;
            skill.level = skillId;
            skill.d = skillId;
            skill.e = exp;
            return skill;
        }

        /// <summary>
        /// The first skill of a skill's level chain (following needid back).
        /// </summary>
        private int SkillRoot(int skillId)
        {
            JsonObject row = Skill(skillId);
            int steps = 0;
            while (row != null && Tables.Int(row, "needid") > 0 && steps++ < 100)
            {
                skillId = Tables.Int(row, "needid");
                row = Skill(skillId);
            }
            return skillId;
        }

        /// <summary>
        /// Books fed to a learned skill of their own chain give SKILL_BOOK_EXP each; the skill moves
        /// along nextid while its exp reaches nextexp. Each book costs the coin of its level
        /// (PetDataController.eatingBookForFee) and is used up.
        /// </summary>
        [Handles(SKILL_UPGRADE)]
        private Reply UpgradeSkill(Call call, Player player)
        {
            OwnedPet pet = player.Pet(Tables.Int(call.Param, "pet_id"));
            if (pet == null || IsBook(pet))
            {
                return Error(NOT_OWNED);
            }
            Reply error;
            List<OwnedPet> books = Materials(player, Ints(call.Param, "skillIds"), pet.Id, out error);
            if (books == null)
            {
                return error;
            }
            if (books.Count == 0)
            {
                return Error(BAD_PARAMETER);
            }
            NegSkillDto target = null;
            int fee = 0;
            foreach (OwnedPet book in books)
            {
                JsonObject row = IsBook(book) ? Skill(book.Number) : null;
                if (row == null)
                {
                    return Error(WRONG_MATERIAL);
                }
                NegSkillDto learned = null;
                foreach (NegSkillDto known in pet.Skills)
                {
                    if (SkillRoot(known.d) == SkillRoot(book.Number))
                    {
                        learned = known;
                    }
                }
                if (learned == null || (target != null && learned != target))
                {
                    return Error(WRONG_MATERIAL);
                }
                target = learned;
                int level = Tables.Int(row, "skilllevel");
                fee += level == 1 ? SKILL_BOOK_LEVEL_1_FEE : level == 2 ? SKILL_BOOK_LEVEL_2_FEE : SKILL_BOOK_LEVEL_3_FEE;
            }
            JsonObject current = Skill(target.d);
            if (Tables.Int(current, "nextexp") <= 0 || Tables.Int(current, "nextid") <= 0)
            {
                return Error(SKILL_AT_MAX);
            }
            if (fee > player.Coin)
            {
                return Error(NOT_ENOUGH_COIN);
            }
            int exp = target.e + SKILL_BOOK_EXP * books.Count;
            int id = target.d;
            while (current != null && Tables.Int(current, "nextexp") > 0 && Tables.Int(current, "nextid") > 0
                   && exp >= Tables.Int(current, "nextexp"))
            {
                exp -= Tables.Int(current, "nextexp");
                id = Tables.Int(current, "nextid");
                current = Skill(id);
            }
            if (current == null || Tables.Int(current, "nextexp") <= 0)
            {
                exp = 0;
            }
            pet.Skills[pet.Skills.IndexOf(target)] = NegSkill(id, exp);
            RemoveAll(player, books);
            player.Coin -= fee;
            UpgradeSkillDto result = new UpgradeSkillDto();
            result.own = pet.Skills.ToArray();
            result.ext = 1;
            return Ok(result);
        }

        /// <summary>
        /// Forgets the learned skill at a 1-based index for REMOVE_SKILL_PRICE gems.
        /// </summary>
        [Handles(REMOVE_NEG_SKILL)]
        private Reply RemoveSkill(Call call, Player player)
        {
            OwnedPet pet = player.Pet(Tables.Int(call.Param, "petId"));
            int index = Tables.Int(call.Param, "index");
            if (pet == null || index < 1 || index > pet.Skills.Count)
            {
                return Error(NOT_OWNED);
            }
            if (player.Stone < REMOVE_SKILL_PRICE)
            {
                return Error(NOT_ENOUGH_STONE);
            }
            pet.Skills.RemoveAt(index - 1);
            player.Stone -= REMOVE_SKILL_PRICE;
            RemoveNegSkillDto result = new RemoveNegSkillDto();
            result.index = index;
            result.stone = REMOVE_SKILL_PRICE;
            return Ok(result);
        }

        /// <summary>
        /// One more skill slot, up to MAX_SKILL_SLOTS (PetDataController.MAX_DRAGON_SLOT_COUNT), for
        /// EXTEND_SLOT_PRICE gems; the reply is the gem total.
        /// </summary>
        [Handles(EXTEND_PET_SLOT)]
        private Reply ExtendSkillSlot(Call call, Player player)
        {
            OwnedPet pet = player.Pet(Tables.Int(call.Param, "pid"));
            if (pet == null || IsBook(pet))
            {
                return Error(NOT_OWNED);
            }
            if (pet.Slots >= MAX_SKILL_SLOTS)
            {
                return Error(SKILL_AT_MAX);
            }
            if (player.Stone < EXTEND_SLOT_PRICE)
            {
                return Error(NOT_ENOUGH_STONE);
            }
            pet.Slots++;
            player.Stone -= EXTEND_SLOT_PRICE;
            return Ok(player.Stone);
        }

        #endregion

        #region selling and the box

        /// <summary>
        /// Pets (not in a team) sell for their price times their level (PetData.getSellPriceWithPets),
        /// books for their skill's price (PetData.getSellPriceWithSkillBook).
        /// </summary>
        [Handles(SELL_TO_NPC)]
        private Reply Sell(Call call, Player player)
        {
            Reply error;
            List<OwnedPet> items = Materials(player, Ints(call.Param, "petList"), 0, out error);
            if (items == null)
            {
                return error;
            }
            if (items.Count == 0)
            {
                return Error(BAD_PARAMETER);
            }
            int gain = 0;
            foreach (OwnedPet item in items)
            {
                gain += IsBook(item) ? Tables.Int(Skill(item.Number), "price") : Tables.Int(Tables.Pet(item.Number), "price") * item.Level;
            }
            RemoveAll(player, items);
            player.Coin += gain;
            SellDto result = new SellDto();
            result.ur_coin = gain;
            return Ok(new SellDto[] { result });
        }

        /// <summary>
        /// EXTEND_PET_BOX_STEP more places for GameUtils.EXTEND_PET_BOX gems, up to MAX_PET_BOX.
        /// </summary>
        [Handles(EXTENED_BOX)]
        private Reply ExtendBox(Call call, Player player)
        {
            if (player.PetBox + EXTEND_PET_BOX_STEP > MAX_PET_BOX)
            {
                return Error(PET_BOX_FULL);
            }
            if (player.Stone < EXTEND_PET_BOX_PRICE)
            {
                return Error(NOT_ENOUGH_STONE);
            }
            player.Stone -= EXTEND_PET_BOX_PRICE;
            player.PetBox += EXTEND_PET_BOX_STEP;
            BoxDto box = new BoxDto();
            box.box = player.PetBox;
            return Ok(new BoxDto[] { box });
        }

        #endregion

        #region talents

        private Dictionary<int, int> LearnedGifts(Player player)
        {
            Dictionary<int, int> learned = new Dictionary<int, int>();
            foreach (string entry in player.Gifts.Split(',', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = entry.Split(':');
                learned[int.Parse(parts[0])] = int.Parse(parts[1]);
            }
            return learned;
        }

        private static string GiftText(Dictionary<int, int> learned)
        {
            List<string> parts = new List<string>();
            foreach (KeyValuePair<int, int> gift in learned)
            {
                parts.Add(gift.Key + ":" + gift.Value);
            }
            return string.Join(",", parts);
        }

        /// <summary>
        /// One talent point raises a talent one level, up to its max_level, once the talent before
        /// it (previous_id) is at its max level (GiftController.canLearnGift); the reply holds the
        /// talent and its new level.
        /// </summary>
        [Handles(UPGRADE_GIFT)]
        private Reply UpgradeGift(Call call, Player player)
        {
            int giftId = Tables.Int(call.Param, "skill_id");
            List<JsonObject> gifts = Rows(ref giftRows, "gift");
            JsonObject gift = Row(gifts, "gift_id", giftId);
            if (gift == null)
            {
                return Error(GIFTSNOTEXIST);
            }
            if (player.GiftPoints <= 0)
            {
                return Error(GIFTSPOINTNOTENOUGH);
            }
            Dictionary<int, int> learned = LearnedGifts(player);
            int level;
            learned.TryGetValue(giftId, out level);
            if (level >= Tables.Int(gift, "max_level"))
            {
                return Error(GIFTSREACHMAXLEVEL);
            }
            int previous = Tables.Int(gift, "previous_id");
            int previousLevel;
            if (previous > 0 && (!learned.TryGetValue(previous, out previousLevel)
                                 || previousLevel < Tables.Int(Row(gifts, "gift_id", previous), "max_level")))
            {
                return Error(GIFTSCANNTLEARN);
            }
            learned[giftId] = level + 1;
            player.Gifts = GiftText(learned);
            player.GiftPoints--;
            return Ok(new int[] { giftId, level + 1 });
        }

        /// <summary>
        /// Forgets every talent for RESET_GIFT_PRICE gems and gives back their points; the reply is
        /// [points given back, gems paid].
        /// </summary>
        [Handles(REMOVE_GIFT)]
        private Reply ResetGifts(Call call, Player player)
        {
            Dictionary<int, int> learned = LearnedGifts(player);
            if (learned.Count == 0)
            {
                return Error(GIFTSNOTEXIST);
            }
            if (player.Stone < RESET_GIFT_PRICE)
            {
                return Error(NOT_ENOUGH_STONE);
            }
            int points = 0;
            foreach (int level in learned.Values)
            {
                points += level;
            }
            player.GiftPoints += points;
            player.Gifts = "";
            player.Stone -= RESET_GIFT_PRICE;
            return Ok(new int[] { points, RESET_GIFT_PRICE });
        }

        #endregion
    }
}
