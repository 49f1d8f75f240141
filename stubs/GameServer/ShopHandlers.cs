// Stand-in for the game's server: the shops (gem offers, stone-use and skill-book shop, VIP shop, mystical merchant, auction, dragon-soul and PVP shops), the lottery and the purchase and recharge-code requests, which no store here can pay.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
    /// <summary>
    /// What the shops keep for one player: dragon souls, the last free draw, the merchant's
    /// offer, the VIP pets bought and the PVP shop items bought.
    /// </summary>
    public class ShopRecord
    {
        public int DragonSouls;
        // time of the last free draw, 0 for none
        public long FreeDrawTime;
        public List<SecretItemDto> SecretItems;
        public long SecretRefreshTime;
        public HashSet<int> VipPetsBought = new HashSet<int>();
        public Dictionary<int, int> PvpBought = new Dictionary<int, int>();
    }

    /// <summary>A gem offer of the stone shop, as the client's ItemOnSale reads it.</summary>
    public class ItemOnSaleDto
    {
        public int id;
        public string pid;
        public int m;
        public int stone;
        public int t;
        public int times;
        public float rate;
        public int sts;
        public int cnt;
        public int s;
    }

    public class FreeLotteryDto
    {
        public int s;
        public long st;
        public long et;
        public long d;
    }

    /// <summary>A dragon-soul entry of a draw: the souls now held (lh) and those the draw gave (ad).</summary>
    public class DragonSoulDto
    {
        public int lh;
        public int ad;
    }

    public class CoinBoughtDto
    {
        public int type;
        public int data;
        public int propId;
    }

    public class ItemsBoughtDto
    {
        public int type;
        public int nm;
        public int propId;
        public PetDto[] data;
    }

    public class BatteriesBoughtDto
    {
        public int type;
        public int nm;
        public BuyPowerDto data;
    }

    public class ShopMenuDto
    {
        public int[] p;
    }

    public class VipBoughtDto
    {
        public int stone;
        public PetDto[] p;
    }

    /// <summary>A pet on offer (merchant, auction), as the client's SecretItem reads it.</summary>
    public class SecretItemDto : PetDto
    {
        public int id;
        public int price;
        public int count;
        public int sold;
    }

    public class SecretListDto
    {
        public SecretItemDto[] items;
        public int nextRefresh;
        public int refreshCost;
    }

    public class SecretBoughtDto
    {
        public PetDto[] pets;
        public int stoneCost;
    }

    public class AuctionDto
    {
        public int id;
        public SecretItemDto detail;
        public int cashType;
        public int floorPrice;
        public int ceilPrice;
        public int stepPrice;
        public int price;
        public string uname;
        public long startTime;
        public long endTime;
        public long leftTime;
    }

    /// <summary>An auction under way: the item, its prices and the highest bid.</summary>
    public class Auction
    {
        public AuctionDto Info;
        public int Bidder;
    }

    public class DragonSoulShopDto
    {
        public int[] olh;
        public int[][] shop;
    }

    public class DragonSoulBoughtDto
    {
        public int lh;
        public PetDto pet;
    }

    /// <summary>A PVP shop item, as the client's PVPShopItemData reads it.</summary>
    public class PvpShopItemDto
    {
        public int id;
        public string name;
        public int type;
        public int[] param;
        public int price;
        public bool useCoin;
        public int count;
        public int minLevel;
        public int usedCount;
        public int totalCount;
    }

    public class PvpShopDto
    {
        public PvpShopItemDto[] shop;
    }

    public partial class Server
    {
        // RequestType values of this group (the game's GameEnums.RequestType)
        public const int GAMBLING = 36;
        public const int BUY_ITEM = 49;
        public const int TAOBAO = 58;
        public const int GET_VIP_INFO = 61;
        public const int GET_AUCTION_LIST = 62;
        public const int RISE_AUCTION = 64;
        public const int CASH_TO_91 = 66;
        public const int SHOP_ON_SALE = 68;
        public const int DRAGONSOUL_SHOP_LIST = 69;
        public const int DRAGONSOUL_SHOP_BUY = 70;
        public const int CASH_TO_APPSTONE = 74;
        public const int GAMBLING12_FRIEND = 75;
        public const int SECRET_SHOP_ITEM_LIST_FREE = 76;
        public const int SECRET_SHOP_ITEM_LIST_BYPAY = 77;
        public const int SECRET_SHOP_BUY_ITEM = 78;
        public const int PURCHASE = 87;
        public const int BUY_VIP_ITEM = 122;
        public const int PVP_SHOP_INFO = 143;
        public const int PVP_SHOP_BUY = 144;
        public const int ANDROID_PURCHASE = 154;
        public const int LIMITED_TIME_PURCHASE = 157;

        // errorCode values the game's screens know
        public const int NOT_ENOUGH_GEMS = 4008;
        public const int SECRET_ITEM_SOLD = 7020;
        public const int SECRET_ITEM_GONE = 7021;
        public const int AUCTION_COIN_SHORT = 7200;
        public const int AUCTION_ENDED = 7201;
        public const int AUCTION_PRICE_CHANGED = 7202;
        // the final purchase error: the shop stops resending the receipt
        public const int PURCHASE_NOT_PAID = 0x1010;
        // errorCode values of the stand-in's own shop errors
        public const int VIP_TOO_LOW = 9050;
        public const int NOT_ENOUGH_FRIEND_POINTS = 9051;
        public const int NO_FESTIVAL = 9052;
        public const int FREE_DRAW_NOT_READY = 9053;
        public const int NOT_ENOUGH_DRAGON_SOUL = 9054;
        public const int NOT_ENOUGH_HONOR = 9055;
        public const int SHOP_SOLD_OUT = 9056;
        public const int CODE_NOT_VALID = 9057;
        public const int NO_SUCH_ITEM = 9058;

        // the client's prices (GameUtils): draws in gems or friend points; a twelve-draw costs 11
        public const int EGG_LOTTERY = 30;
        public const int SUPER_BOOK_LOTTERY = 300;
        public const int FP_LOTTERY = 200;
        public const int TWELVE_DRAW_PRICE_IN_SINGLE_DRAWS = 11;
        public const int TWELVE_DRAW = 12;
        public const int VIP_FROM_LEVEL = 20;
        // the client's numbers: skill books 3000-4999, power bottles from 6000 (PowerBottle)
        public const int FIRST_BOOK_NUMBER = 3000;
        public const int LAST_BOOK_NUMBER = 4999;
        public const int FIRST_BOTTLE_NUMBER = 6000;
        // shop table types (ShopInfo) and the reply kinds ResponseFactory tells apart by data.type
        public const int SHOP_TYPE_COIN = 1;
        public const int SHOP_TYPE_BOOK = 3;
        public const int SHOP_TYPE_ENERGY = 5;
        public const int REPLY_COIN = 1;
        public const int REPLY_ITEMS = 2;
        public const int REPLY_BATTERIES = 3;
        // DragonSoulShopListData.STATUS_ALLWAYS_OPEN
        public const int DRAGON_SHOP_ALWAYS_OPEN = 3;

        // rules of the stand-in where the client holds no value
        public const int FREE_DRAW_SECONDS = 86400;
        public const int DRAGON_SOULS_PER_EGG = 1;
        public const int DRAGON_SOULS_PER_RARITY = 10;
        public const int DRAGON_SHOP_MIN_RARITY = 2;
        public const int SECRET_ITEM_COUNT = 4;
        public const int SECRET_MAX_LEVEL = 5;
        public const int SECRET_REFRESH_SECONDS = 3 * 3600;
        public const int SECRET_REFRESH_COST = 10;
        public const int AUCTION_SECONDS = 86400;
        public const int AUCTION_COIN_FACTOR = 100;
        public const int AUCTION_CEIL_FACTOR = 5;
        public const int AUCTION_STEP_PERCENT = 10;
        public const int VIP_PET_PRICE_PER_RARITY = 50;
        public const int PVP_SHOP_LIMIT = 5;
        // the gem offers: the store product ids the client prices (BuyStone.getPrice), price in
        // cents, gems given; the first is the once-only starter offer
        private static readonly string[] OFFER_PRODUCTS = { "wizard_gem_starter_99", "wizard_gem_499", "wizard_gem_999", "wizard_gem_2299", "wizard_gem_4999", "wizard_gem_9999" };
        private static readonly int[] OFFER_CENTS = { 99, 499, 999, 2299, 4999, 9999 };
        private static readonly int[] OFFER_GEMS = { 60, 300, 650, 1550, 3450, 7000 };
        private readonly Dictionary<int, ShopRecord> shopRecords = new Dictionary<int, ShopRecord>();
        private readonly List<Auction> auctions = new List<Auction>();
        private readonly Random shopRandom = new Random();
        private int nextAuctionId = 1;
        private List<JsonObject> shopSkillRows;
        private List<JsonObject> shopVipRows;
        private List<JsonObject> shopMerchantRows;
        private List<JsonObject> shopPvpRows;

        public ShopRecord Shop(Player player)
        {
            ShopRecord record;
            if (!shopRecords.TryGetValue(player.Id, out record))
            {
                record = new ShopRecord();
                shopRecords[player.Id] = record;
            }
            return record;
        }

        private List<JsonObject> ShopRows(ref List<JsonObject> rows, string name)
        {
            if (rows == null)
            {
                rows = Tables.ReadLines(Tables.Folder, name);
            }
            return rows;
        }

        /// <summary>The player's VIP level: the one held, or 1 from level VIP_FROM_LEVEL (GameUtils.getVipFromLevel).</summary>
        public int VipLevel(Player player)
        {
            return Math.Max(player.Vip, player.Level >= VIP_FROM_LEVEL ? 1 : 0);
        }

        /// <summary>A new pet (or skill book) of a number at a level, stats from its petData row, put in the player's box.</summary>
        private PetDto Give(Player player, int number, int level)
        {
            OwnedPet pet = NewPet(number, level);
            JsonObject row = Tables.Pet(number);
            if (row != null)
            {
                pet.Hp = StatAtLevel(row, "minHP", "maxHP", level);
                pet.Attack = StatAtLevel(row, "minAtt", "maxAtt", level);
                pet.Recover = StatAtLevel(row, "minCure", "maxCure", level);
            }
            player.Pets.Add(pet);
            return ToDto(pet);
        }

        private bool BoxHolds(Player player, int more)
        {
            return player.Pets.Count + more <= player.PetBox;
        }

        /// <summary>The free-draw window the login hands the client (PlayerController.lotteryForFree).</summary>
        public FreeLotteryDto FreeLottery(Player player, long now)
        {
            ShopRecord record = Shop(player);
            FreeLotteryDto free = new FreeLotteryDto();
            free.d = FREE_DRAW_SECONDS;
            free.st = record.FreeDrawTime;
            free.et = record.FreeDrawTime + FREE_DRAW_SECONDS;
            free.s = record.FreeDrawTime > 0 && now < free.et ? 1 : 0;
            return free;
        }

        // ---- gem offers, purchases and recharge codes ----

        /// <summary>SHOP_ON_SALE {ur_id, platformId}: the gem offers; the starter offer (t 1) only until bought.</summary>
        [Handles(SHOP_ON_SALE)]
        private Reply OnSale(Call call, Player player)
        {
            List<ItemOnSaleDto> offers = new List<ItemOnSaleDto>();
            for (int i = 0; i < OFFER_PRODUCTS.Length; i++)
            {
                ItemOnSaleDto offer = new ItemOnSaleDto();
                offer.id = i + 1;
                offer.pid = OFFER_PRODUCTS[i];
                offer.m = OFFER_CENTS[i];
                offer.stone = OFFER_GEMS[i];
                offer.t = i == 0 ? 1 : 0;
                offer.s = 1;
                offers.Add(offer);
            }
            return Ok(offers.ToArray());
        }

        /// <summary>
        /// The store purchases (Google Play, App Store, 91, kuaiyong, limited-time bundle): no store
        /// here issues a paid receipt, so each is refused with the game's final purchase error.
        /// </summary>
        [Handles(ANDROID_PURCHASE, CASH_TO_APPSTONE, PURCHASE, CASH_TO_91, LIMITED_TIME_PURCHASE)]
        private Reply StorePurchase(Call call, Player player)
        {
            Reply refused = Error(PURCHASE_NOT_PAID);
            if (call.Type == LIMITED_TIME_PURCHASE)
            {
                // EventCenter reads data.at of this reply before its status
                refused.data = new { at = new { } };
            }
            return refused;
        }

        /// <summary>TAOBAO {ur_id, content}: a recharge code bought from a shop that does not exist here: no code is valid.</summary>
        [Handles(TAOBAO)]
        private Reply TaobaoCode(Call call, Player player)
        {
            return Error(CODE_NOT_VALID);
        }

        // ---- stone-use shop and skill-book shop ----

        /// <summary>The shop row of a shopId, or of a skill book's itemid (the book shop sends that).</summary>
        private JsonObject ShopItem(int propId)
        {
            foreach (JsonObject row in Tables.Shop)
            {
                if (Tables.Int(row, "shopId") == propId)
                {
                    return row;
                }
            }
            foreach (JsonObject row in Tables.Shop)
            {
                if (Tables.Int(row, "type") == SHOP_TYPE_BOOK && Tables.Int(row, "itemid") == propId)
                {
                    return row;
                }
            }
            return null;
        }

        /// <summary>
        /// BUY_ITEM {ur_id, propId, nm}: a shop row bought for gems (price each), VIP-gated by
        /// vipcharge. Coins (type 1) come one pouch at a time (count coins); energy (type 5) gives
        /// nm bottles of its itemid; other rows give count of each of item_petnum per unit, if the
        /// box holds them.
        /// </summary>
        [Handles(BUY_ITEM)]
        private Reply BuyItem(Call call, Player player)
        {
            JsonObject item = ShopItem(Tables.Int(call.Param, "propId", -1));
            int nm = Tables.Int(call.Param, "nm", 1);
            if (item == null)
            {
                return Error(NO_SUCH_ITEM);
            }
            int type = Tables.Int(item, "type");
            int shopId = Tables.Int(item, "shopId");
            // the coin pouch's dialog has no count (the client sends 0)
            if (type == SHOP_TYPE_COIN)
            {
                nm = 1;
            }
            if (nm < 1)
            {
                return Error(NO_SUCH_ITEM);
            }
            if (VipLevel(player) < Tables.Int(item, "vipcharge"))
            {
                return Error(VIP_TOO_LOW);
            }
            int cost = Tables.Int(item, "price") * nm;
            if (player.Stone < cost)
            {
                return Error(NOT_ENOUGH_GEMS);
            }
            if (type == SHOP_TYPE_COIN)
            {
                player.Stone -= cost;
                player.Coin += Tables.Int(item, "count");
                CoinBoughtDto coins = new CoinBoughtDto();
                coins.type = REPLY_COIN;
                coins.data = Tables.Int(item, "count");
                coins.propId = shopId;
                return Ok(coins);
            }
            if (type == SHOP_TYPE_ENERGY)
            {
                int index = Tables.Int(item, "itemid") - BOTTLE_SMALL;
                if (index < 0 || index >= player.Batteries.Length)
                {
                    return Error(NO_SUCH_ITEM);
                }
                player.Stone -= cost;
                player.Batteries[index] += nm;
                BatteriesBoughtDto batteries = new BatteriesBoughtDto();
                batteries.type = REPLY_BATTERIES;
                batteries.nm = nm;
                batteries.data = new BuyPowerDto();
                batteries.data.num = nm;
                batteries.data.stone = cost;
                batteries.data.shopId = shopId;
                return Ok(batteries);
            }
            List<int> numbers = new List<int>();
            JsonArray petnums = item["item_petnum"] as JsonArray;
            for (int unit = 0; unit < nm && petnums != null; unit++)
            {
                foreach (JsonNode number in petnums)
                {
                    for (int c = 0; c < Math.Max(1, Tables.Int(item, "count", 1)); c++)
                    {
                        numbers.Add((int)number);
                    }
                }
            }
            if (numbers.Count == 0)
            {
                return Error(NO_SUCH_ITEM);
            }
            if (!BoxHolds(player, numbers.Count))
            {
                return Error(PET_BOX_FULL);
            }
            player.Stone -= cost;
            ItemsBoughtDto bought = new ItemsBoughtDto();
            bought.type = REPLY_ITEMS;
            bought.nm = nm;
            bought.propId = shopId;
            bought.data = numbers.ConvertAll(n => Give(player, n, 1)).ToArray();
            return Ok(bought);
        }

        // ---- VIP shop ----

        /// <summary>
        /// The VIP shop: for each level of the vip table, the pet at that place among the pets of
        /// rarity 2 and up (once, VIP_PET_PRICE_PER_RARITY gems per rarity) and the skill book at
        /// that place of the skill table (its price in gems, any number).
        /// Each offer is {vip level, number, price, 1 if bought}.
        /// </summary>
        private List<int[]> VipOffers(Player player)
        {
            List<JsonObject> pets = Tables.Pets.FindAll(row => Tables.Int(row, "rarity") >= 2);
            List<JsonObject> books = ShopRows(ref shopSkillRows, "skill").FindAll(row => IsBookNumber(Tables.Int(row, "id")));
            List<int[]> offers = new List<int[]>();
            foreach (JsonObject level in ShopRows(ref shopVipRows, "vip"))
            {
                int vip = Tables.Int(level, "level");
                if (vip >= 1 && vip <= pets.Count)
                {
                    JsonObject pet = pets[vip - 1];
                    int number = Tables.Int(pet, "number");
                    offers.Add(new int[] { vip, number, Tables.Int(pet, "rarity") * VIP_PET_PRICE_PER_RARITY, Shop(player).VipPetsBought.Contains(number) ? 1 : 0 });
                }
                if (vip >= 1 && vip <= books.Count)
                {
                    JsonObject book = books[vip - 1];
                    offers.Add(new int[] { vip, Tables.Int(book, "id"), Tables.Int(book, "price"), 0 });
                }
            }
            return offers;
        }

        private static bool IsBookNumber(int number)
        {
            return number >= FIRST_BOOK_NUMBER && number <= LAST_BOOK_NUMBER;
        }

        /// <summary>
        /// GET_VIP_INFO {ur_id}: p as the shop menu reads it (QQShopMenuView.handleSuccess): the
        /// VIP level, the bar (that level of the vip table's highest), 1 where the merchant, the
        /// auction and the VIP shop have something to offer; then vip, number, price, bought of
        /// each VIP shop offer.
        /// </summary>
        [Handles(GET_VIP_INFO)]
        private Reply VipInfo(Call call, Player player)
        {
            List<int> p = new List<int>();
            int top = 0;
            foreach (JsonObject level in ShopRows(ref shopVipRows, "vip"))
            {
                top = Math.Max(top, Tables.Int(level, "level"));
            }
            RunAuctions(call.Now);
            List<int[]> offers = VipOffers(player);
            p.Add(VipLevel(player));
            p.Add(VipLevel(player));
            p.Add(top);
            p.Add(ShopRows(ref shopMerchantRows, "ShenMiShangDian").Count > 0 ? 1 : 0);
            p.Add(auctions.Count > 0 ? 1 : 0);
            p.Add(offers.Count > 0 ? 1 : 0);
            foreach (int[] offer in offers)
            {
                p.AddRange(offer);
            }
            ShopMenuDto menu = new ShopMenuDto();
            menu.p = p.ToArray();
            return Ok(menu);
        }

        /// <summary>BUY_VIP_ITEM {ur_id, vip, pet_num, count}: a VIP offer the player's VIP reaches; pets once.</summary>
        [Handles(BUY_VIP_ITEM)]
        private Reply BuyVipItem(Call call, Player player)
        {
            int vip = Tables.Int(call.Param, "vip");
            int number = Tables.Int(call.Param, "pet_num");
            int count = Tables.Int(call.Param, "count", 1);
            int[] offer = VipOffers(player).Find(o => o[0] == vip && o[1] == number);
            if (offer == null || count < 1 || (!IsBookNumber(number) && count != 1))
            {
                return Error(NO_SUCH_ITEM);
            }
            if (VipLevel(player) < vip)
            {
                return Error(VIP_TOO_LOW);
            }
            if (offer[3] == 1)
            {
                return Error(SHOP_SOLD_OUT);
            }
            if (player.Stone < offer[2] * count)
            {
                return Error(NOT_ENOUGH_GEMS);
            }
            if (!BoxHolds(player, count))
            {
                return Error(PET_BOX_FULL);
            }
            player.Stone -= offer[2] * count;
            if (!IsBookNumber(number))
            {
                Shop(player).VipPetsBought.Add(number);
            }
            VipBoughtDto bought = new VipBoughtDto();
            bought.stone = player.Stone;
            bought.p = new PetDto[count];
            for (int i = 0; i < count; i++)
            {
                bought.p[i] = Give(player, number, 1);
            }
            return Ok(bought);
        }

        // ---- mystical merchant ----

        /// <summary>
        /// A new merchant offer: up to SECRET_ITEM_COUNT rows of ShenMiShangDian in a random order,
        /// each its pet at a random level up to SECRET_MAX_LEVEL for the pet's price times the level.
        /// </summary>
        private List<SecretItemDto> DrawSecretItems()
        {
            List<JsonObject> rows = new List<JsonObject>(ShopRows(ref shopMerchantRows, "ShenMiShangDian"));
            List<SecretItemDto> items = new List<SecretItemDto>();
            while (rows.Count > 0 && items.Count < SECRET_ITEM_COUNT)
            {
                JsonObject row = rows[shopRandom.Next(rows.Count)];
                rows.Remove(row);
                int number = Tables.Int(row, "number");
                items.Add(OfferOf(number, 1 + shopRandom.Next(SECRET_MAX_LEVEL), Tables.Int(row, "id")));
            }
            return items;
        }

        private SecretItemDto OfferOf(int number, int level, int id)
        {
            JsonObject pet = Tables.Pet(number);
            SecretItemDto item = new SecretItemDto();
            item.id = id;
            item.pet_num = number;
            item.pet_level = level;
            item.pet_hp = StatAtLevel(pet, "minHP", "maxHP", level);
            item.pet_attack = StatAtLevel(pet, "minAtt", "maxAtt", level);
            item.pet_recover = StatAtLevel(pet, "minCure", "maxCure", level);
            item.pet_speed = Tables.Int(pet, "speed");
            item.pet_add = new int[4];
            item.pet_skill = new SkillDto();
            item.pet_skill.cap = Tables.Int(pet, "lSkill");
            item.pet_skill.com = Tables.Int(pet, "pSkill");
            item.pet_skill.l = 1;
            item.pet_skill.n = 1;
            item.pet_skill.own = new NegSkillDto[0];
            item.price = Tables.Int(pet, "price") * level;
            item.count = 1;
            return item;
        }

        private Reply SecretList(ShopRecord record, long now)
        {
            SecretListDto list = new SecretListDto();
            list.items = record.SecretItems.ToArray();
            list.nextRefresh = (int)Math.Max(0, record.SecretRefreshTime - now);
            list.refreshCost = SECRET_REFRESH_COST;
            return Ok(list);
        }

        /// <summary>SECRET_SHOP_ITEM_LIST_FREE {ur_id}: the merchant's offer, drawn anew every SECRET_REFRESH_SECONDS.</summary>
        [Handles(SECRET_SHOP_ITEM_LIST_FREE)]
        private Reply SecretShop(Call call, Player player)
        {
            ShopRecord record = Shop(player);
            if (record.SecretItems == null || call.Now >= record.SecretRefreshTime)
            {
                record.SecretItems = DrawSecretItems();
                record.SecretRefreshTime = call.Now + SECRET_REFRESH_SECONDS;
            }
            return SecretList(record, call.Now);
        }

        /// <summary>SECRET_SHOP_ITEM_LIST_BYPAY {ur_id}: a new offer now, for SECRET_REFRESH_COST gems.</summary>
        [Handles(SECRET_SHOP_ITEM_LIST_BYPAY)]
        private Reply SecretShopRefresh(Call call, Player player)
        {
            if (player.Stone < SECRET_REFRESH_COST)
            {
                return Error(NOT_ENOUGH_GEMS);
            }
            player.Stone -= SECRET_REFRESH_COST;
            ShopRecord record = Shop(player);
            record.SecretItems = DrawSecretItems();
            record.SecretRefreshTime = call.Now + SECRET_REFRESH_SECONDS;
            return SecretList(record, call.Now);
        }

        /// <summary>SECRET_SHOP_BUY_ITEM {ur_id, id}: an item of the offer shown, once.</summary>
        [Handles(SECRET_SHOP_BUY_ITEM)]
        private Reply SecretShopBuy(Call call, Player player)
        {
            ShopRecord record = Shop(player);
            int id = Tables.Int(call.Param, "id", -1);
            SecretItemDto item = record.SecretItems == null ? null : record.SecretItems.Find(i => i.id == id);
            if (item == null)
            {
                return Error(SECRET_ITEM_GONE);
            }
            if (item.sold == 1)
            {
                return Error(SECRET_ITEM_SOLD);
            }
            if (player.Stone < item.price)
            {
                return Error(NOT_ENOUGH_GEMS);
            }
            if (!BoxHolds(player, item.count))
            {
                return Error(PET_BOX_FULL);
            }
            player.Stone -= item.price;
            item.sold = 1;
            SecretBoughtDto bought = new SecretBoughtDto();
            bought.stoneCost = item.price;
            bought.pets = new PetDto[item.count];
            for (int i = 0; i < item.count; i++)
            {
                bought.pets[i] = Give(player, item.pet_num, item.pet_level);
            }
            return Ok(bought);
        }

        // ---- auction ----

        /// <summary>
        /// Closes the auctions past their end (the highest bidder gets the item) and keeps one
        /// auction running in coins (cashType 1) and one in gems (2): each new one the next of the
        /// pets, rarest first, from its price (times AUCTION_COIN_FACTOR in coins) up to
        /// AUCTION_CEIL_FACTOR times that, for AUCTION_SECONDS.
        /// </summary>
        private void RunAuctions(long now)
        {
            foreach (Auction auction in auctions.ToArray())
            {
                if (now >= auction.Info.endTime)
                {
                    CloseAuction(auction);
                }
            }
            List<JsonObject> pets = new List<JsonObject>(Tables.Pets);
            pets.Sort((a, b) => Tables.Int(b, "rarity").CompareTo(Tables.Int(a, "rarity")));
            for (int cashType = 1; cashType <= 2 && pets.Count > 0; cashType++)
            {
                if (auctions.Exists(a => a.Info.cashType == cashType))
                {
                    continue;
                }
                JsonObject pet = pets[(nextAuctionId - 1) % pets.Count];
                AuctionDto info = new AuctionDto();
                info.id = nextAuctionId++;
                info.detail = OfferOf(Tables.Int(pet, "number"), 1, info.id);
                info.cashType = cashType;
                info.floorPrice = Tables.Int(pet, "price") * (cashType == 1 ? AUCTION_COIN_FACTOR : 1);
                info.ceilPrice = info.floorPrice * AUCTION_CEIL_FACTOR;
                info.stepPrice = Math.Max(1, info.floorPrice * AUCTION_STEP_PERCENT / 100);
                info.uname = "";
                info.startTime = now;
                info.endTime = now + AUCTION_SECONDS;
                Auction auction = new Auction();
                auction.Info = info;
                auctions.Add(auction);
            }
        }

        private void CloseAuction(Auction auction)
        {
            auctions.Remove(auction);
            Player winner = State.ById(auction.Bidder);
            if (winner != null)
            {
                Give(winner, auction.Info.detail.pet_num, auction.Info.detail.pet_level);
            }
        }

        /// <summary>GET_AUCTION_LIST {ur_id}: the auctions under way.</summary>
        [Handles(GET_AUCTION_LIST)]
        private Reply AuctionList(Call call, Player player)
        {
            RunAuctions(call.Now);
            List<AuctionDto> list = new List<AuctionDto>();
            foreach (Auction auction in auctions)
            {
                auction.Info.leftTime = auction.Info.endTime - call.Now;
                list.Add(auction.Info);
            }
            return Ok(list.ToArray());
        }

        /// <summary>
        /// RISE_AUCTION {ur_id, id, price, cashtype}: a bid of at least the floor price plus a
        /// step, or the highest bid plus a step (AuctionBuy's rule), up to the ceiling, in the auction's currency, by someone
        /// other than the highest bidder. The bid is paid; the bid it beats is paid back; a bid
        /// at the ceiling wins at once.
        /// </summary>
        [Handles(RISE_AUCTION)]
        private Reply RiseAuction(Call call, Player player)
        {
            Reply reply = Bid(call, player);
            if (reply.status == Reply.ERROR)
            {
                // RiseAuctionResponse.data is a bool: a refusal answers false
                reply.data = false;
            }
            return reply;
        }

        private Reply Bid(Call call, Player player)
        {
            RunAuctions(call.Now);
            int id = Tables.Int(call.Param, "id", -1);
            Auction auction = auctions.Find(a => a.Info.id == id);
            if (auction == null)
            {
                return Error(AUCTION_ENDED);
            }
            AuctionDto info = auction.Info;
            int price = Tables.Int(call.Param, "price");
            int least = (info.price > 0 ? info.price : info.floorPrice) + info.stepPrice;
            if (Tables.Int(call.Param, "cashtype") != info.cashType || price < least || price > info.ceilPrice || auction.Bidder == player.Id)
            {
                return Error(AUCTION_PRICE_CHANGED);
            }
            bool coins = info.cashType == 1;
            if (coins ? player.Coin < price : player.Stone < price)
            {
                return Error(coins ? AUCTION_COIN_SHORT : NOT_ENOUGH_GEMS);
            }
            Player beaten = State.ById(auction.Bidder);
            if (beaten != null)
            {
                if (coins)
                {
                    beaten.Coin += info.price;
                }
                else
                {
                    beaten.Stone += info.price;
                }
            }
            if (coins)
            {
                player.Coin -= price;
            }
            else
            {
                player.Stone -= price;
            }
            info.price = price;
            info.uname = player.Name;
            auction.Bidder = player.Id;
            if (price >= info.ceilPrice)
            {
                CloseAuction(auction);
            }
            return Ok(true);
        }

        // ---- dragon-soul shop ----

        /// <summary>The dragon-soul shop: every pet of rarity DRAGON_SHOP_MIN_RARITY and up, DRAGON_SOULS_PER_RARITY souls per rarity, always open.</summary>
        private List<int[]> DragonSoulShop()
        {
            List<int[]> shop = new List<int[]>();
            foreach (JsonObject pet in Tables.Pets)
            {
                int rarity = Tables.Int(pet, "rarity");
                if (rarity >= DRAGON_SHOP_MIN_RARITY)
                {
                    int number = Tables.Int(pet, "number");
                    shop.Add(new int[] { number, number, DRAGON_SHOP_ALWAYS_OPEN, 0, 0, rarity * DRAGON_SOULS_PER_RARITY });
                }
            }
            return shop;
        }

        /// <summary>DRAGONSOUL_SHOP_LIST {ur_id}: the souls held and the shop's rows [id, pet, status, start, end, souls].</summary>
        [Handles(DRAGONSOUL_SHOP_LIST)]
        private Reply DragonSoulList(Call call, Player player)
        {
            DragonSoulShopDto list = new DragonSoulShopDto();
            list.olh = new int[] { Shop(player).DragonSouls };
            list.shop = DragonSoulShop().ToArray();
            return Ok(list);
        }

        /// <summary>DRAGONSOUL_SHOP_BUY {ur_id, shopId}: the row's pet for its souls.</summary>
        [Handles(DRAGONSOUL_SHOP_BUY)]
        private Reply DragonSoulBuy(Call call, Player player)
        {
            int shopId = Tables.Int(call.Param, "shopId", -1);
            int[] row = DragonSoulShop().Find(r => r[0] == shopId);
            if (row == null)
            {
                return Error(NO_SUCH_ITEM);
            }
            ShopRecord record = Shop(player);
            if (record.DragonSouls < row[5])
            {
                return Error(NOT_ENOUGH_DRAGON_SOUL);
            }
            if (!BoxHolds(player, 1))
            {
                return Error(PET_BOX_FULL);
            }
            record.DragonSouls -= row[5];
            DragonSoulBoughtDto bought = new DragonSoulBoughtDto();
            bought.pet = Give(player, row[1], 1);
            bought.lh = record.DragonSouls;
            return Ok(bought);
        }

        // ---- PVP shop ----

        private PvpShopItemDto PvpShopItem(JsonObject row, Player player)
        {
            PvpShopItemDto item = new PvpShopItemDto();
            item.id = Tables.Int(row, "itemid");
            item.name = Tables.Str(row, "itemname");
            // pvpshop type 1 is EPVPShopType.Pet: the pet whose number is the itemid
            item.type = Tables.Int(row, "type") - 1;
            item.param = new int[] { item.id };
            item.price = Tables.Int(row, "price");
            item.count = 1;
            item.totalCount = PVP_SHOP_LIMIT;
            Shop(player).PvpBought.TryGetValue(item.id, out item.usedCount);
            return item;
        }

        /// <summary>PVP_SHOP_INFO {ur_id}: the pvpshop table's items, each up to PVP_SHOP_LIMIT times, for honour.</summary>
        [Handles(PVP_SHOP_INFO)]
        private Reply PvpShopInfo(Call call, Player player)
        {
            PvpShopDto data = new PvpShopDto();
            data.shop = ShopRows(ref shopPvpRows, "pvpshop").ConvertAll(row => PvpShopItem(row, player)).ToArray();
            return Ok(data);
        }

        /// <summary>PVP_SHOP_BUY {values: [item id, count]}: count of the item for its honour price each.</summary>
        [Handles(PVP_SHOP_BUY)]
        private Reply PvpShopBuy(Call call, Player player)
        {
            int id = Value(call, 0, -1);
            int count = Value(call, 1, 1);
            JsonObject row = ShopRows(ref shopPvpRows, "pvpshop").Find(r => Tables.Int(r, "itemid") == id);
            if (row == null || count < 1)
            {
                return Error(NO_SUCH_ITEM);
            }
            PvpShopItemDto item = PvpShopItem(row, player);
            PvpRecord record = Pvp(player, call.Now);
            if (item.usedCount + count > item.totalCount)
            {
                return Error(SHOP_SOLD_OUT);
            }
            if (record.Honor < item.price * count)
            {
                return Error(NOT_ENOUGH_HONOR);
            }
            if (!BoxHolds(player, count * item.count))
            {
                return Error(PET_BOX_FULL);
            }
            record.Honor -= item.price * count;
            Shop(player).PvpBought[id] = item.usedCount + count;
            List<PetDto> pets = new List<PetDto>();
            for (int i = 0; i < count * item.count; i++)
            {
                pets.Add(Give(player, item.param[0], 1));
            }
            ItemsBoughtDto bought = new ItemsBoughtDto();
            bought.type = REPLY_ITEMS;
            bought.nm = count;
            bought.propId = id;
            bought.data = pets.ToArray();
            return Ok(bought);
        }

        // ---- lottery ----

        /// <summary>
        /// GAMBLING {ur_id, randType} and GAMBLING12_FRIEND: a draw at the client's price (GameUtils):
        /// "stone" one pet for EGG_LOTTERY gems, "egg12" twelve for eleven times that, "book"
        /// twelve skill books for SUPER_BOOK_LOTTERY gems, "friendShip" one pet of rarity up to 2
        /// for FP_LOTTERY friend points, "12FdEgg" twelve of those for eleven times that, "free"
        /// one pet once every FREE_DRAW_SECONDS; "feast" one of the festival's pets for its price,
        /// while the festival table has one.
        /// Each egg bought with gems adds DRAGON_SOULS_PER_EGG souls, told in a last entry {lh, ad}.
        /// </summary>
        [Handles(GAMBLING, GAMBLING12_FRIEND)]
        private Reply Gamble(Call call, Player player)
        {
            string kind = Tables.Str(call.Param, "randType");
            if ((call.Type == GAMBLING12_FRIEND) != (kind == "12FdEgg"))
            {
                return Error(BAD_PARAMETER);
            }
            int stone = 0;
            int friendPoints = 0;
            int count = 1;
            List<JsonObject> pool = Tables.Pets;
            switch (kind)
            {
                case "stone":
                    stone = EGG_LOTTERY;
                    break;
                case "egg12":
                    stone = TWELVE_DRAW_PRICE_IN_SINGLE_DRAWS * EGG_LOTTERY;
                    count = TWELVE_DRAW;
                    break;
                case "book":
                    stone = SUPER_BOOK_LOTTERY;
                    count = TWELVE_DRAW;
                    pool = ShopRows(ref shopSkillRows, "skill").FindAll(row => IsBookNumber(Tables.Int(row, "id")));
                    break;
                case "friendShip":
                    friendPoints = FP_LOTTERY;
                    pool = Tables.Pets.FindAll(row => Tables.Int(row, "rarity") <= 2);
                    break;
                case "12FdEgg":
                    friendPoints = TWELVE_DRAW_PRICE_IN_SINGLE_DRAWS * FP_LOTTERY;
                    count = TWELVE_DRAW;
                    pool = Tables.Pets.FindAll(row => Tables.Int(row, "rarity") <= 2);
                    break;
                case "free":
                    if (FreeLottery(player, call.Now).s == 1)
                    {
                        return Error(FREE_DRAW_NOT_READY);
                    }
                    break;
                case "feast":
                    if (Tables.Festivals.Count == 0)
                    {
                        return Error(NO_FESTIVAL);
                    }
                    stone = Tables.Int(Tables.Festivals[0], "stone");
                    pool = Tables.Pets.FindAll(row => Array.IndexOf(Ints(Tables.Festivals[0], "pets"), Tables.Int(row, "number")) >= 0);
                    break;
                default:
                    return Error(BAD_PARAMETER);
            }
            if (pool.Count == 0)
            {
                return Error(NO_SUCH_ITEM);
            }
            if (player.Stone < stone)
            {
                return Error(NOT_ENOUGH_GEMS);
            }
            if (player.FriendPoints < friendPoints)
            {
                return Error(NOT_ENOUGH_FRIEND_POINTS);
            }
            if (!BoxHolds(player, count))
            {
                return Error(PET_BOX_FULL);
            }
            player.Stone -= stone;
            player.FriendPoints -= friendPoints;
            if (kind == "free")
            {
                Shop(player).FreeDrawTime = call.Now;
            }
            List<object> drawn = new List<object>();
            for (int i = 0; i < count; i++)
            {
                JsonObject row = pool[shopRandom.Next(pool.Count)];
                int number = kind == "book" ? Tables.Int(row, "id") : Tables.Int(row, "number");
                drawn.Add(Give(player, number, 1));
            }
            if (stone > 0 && kind != "book")
            {
                ShopRecord record = Shop(player);
                DragonSoulDto souls = new DragonSoulDto();
                souls.ad = count * DRAGON_SOULS_PER_EGG;
                record.DragonSouls += souls.ad;
                souls.lh = record.DragonSouls;
                drawn.Add(souls);
            }
            return Ok(drawn.ToArray());
        }
    }
}
