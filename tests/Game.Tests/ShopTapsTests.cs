using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>
/// The shops, purchases and lottery (Part 3, Part 4) played from the main menu by the player's
/// taps, as Launch/taps/shops.txt plays them: each job through its screen's own handlers, then
/// what the player sees and the server's record agree.
/// </summary>
public class ShopTapsTests
{
    private static PlayerController Pc
    {
        get { return onApplicationLaunched.playerController; }
    }

    private static int Pets()
    {
        return onApplicationLaunched.petController.ownedPetsArray.Count;
    }

    /// <summary>Gems on both sides, as a purchase would have left them.</summary>
    private static void GiveGems(TapSession session, int stone)
    {
        session.Me.Stone = stone;
        Pc.ur_stone = stone;
    }

    private static void Agree(TapSession session)
    {
        Assert.Equal(session.Me.Stone, Pc.ur_stone);
        Assert.Equal(session.Me.Coin, Pc.ur_coin);
        // the server keeps skill books with the pets
        Assert.Equal(session.Me.Pets.Count, Pets() + onApplicationLaunched.petController.ownedSkillBookArray.Count);
    }

    [Fact]
    public void GemShopShowsItsOffersAndTheStorePurchasesStayUnpaid()
    {
        using (TapSession session = new TapSession())
        {
            List<string> lines = session.Play("SQYUIController OnBtnPartWithIndex 2");
            Assert.Contains(lines, l => l.StartsWith("screens: Part 3") && l.Contains("QQShopBuyStoneCells"));
            int stone = Pc.ur_stone;
            // no store on this device: the offer's tap says so
            lines = session.Play("QQShopBuyStoneView onShopCoin 2");
            Assert.Contains(lines, l => l.StartsWith("alert: "));
            session.Play("TALVENOAlertView OnBtnOk");
            // the store's callbacks with an order each: the server refuses them unpaid
            session.Play(
                "QQShopBuyStoneView GoogleServicePurchaseDataCallback order-2[SPLIT]{\"orderId\":\"order-2\",\"productId\":\"wizard_gem_499\",\"purchaseToken\":\"t\"}",
                "QQShopBuyStoneView GoogleServicePurchaseDataCallback order-3[SPLIT]{\"orderId\":\"order-3\",\"productId\":\"wizard_gem_999\",\"purchaseToken\":\"t\"}",
                // a Tapjoy reward of 500 gems (its number passed as the text the callback takes)
                "QQShopBuyStoneView onTajoyRewardCallback 500");
            Assert.Equal(stone, Pc.ur_stone);
            Agree(session);
        }
    }

    [Fact]
    public void UseStoneShopSellsCoinsAndEggsForGems()
    {
        using (TapSession session = new TapSession())
        {
            int pets = Pets();
            session.Play("SQYUIController OnBtnPartWithIndex 2", "SQYUIController OnBtnBack", "QQShopMenuView onBtnShopMenu 1");
            int coin = Pc.ur_coin;
            int stone = Pc.ur_stone;
            ShopInfo pouch = onApplicationLaunched.shopController.getShopItemData(1);
            ShopInfo egg = onApplicationLaunched.shopController.getShopItemData(2);
            session.Play("QQShopUseStoneView onShopCoin 1", "TALVENOAlertView OnBtnOk", "TALVENOAlertView OnBtnOk");
            Assert.Equal(coin + pouch.count, Pc.ur_coin);
            // two eggs: the count dialog's plus, then OK
            session.Play("QQShopUseStoneView onShopCoin 2", "QQShopAlertView OnBtnAdd", "QQShopAlertView OnBtnOk", "TALVENOAlertView OnBtnOk");
            Assert.Equal(stone - pouch.price - 2 * egg.price, Pc.ur_stone);
            Assert.Equal(pets + 2, Pets());
            Agree(session);
        }
    }

    [Fact]
    public void VipInfoAndVipShopOpenFromTheShopMenu()
    {
        using (TapSession session = new TapSession())
        {
            session.Play("SQYUIController OnBtnPartWithIndex 2", "SQYUIController OnBtnBack");
            List<string> lines = session.Play("QQShopMenuView onBtnShopMenu 4");
            Assert.Contains(lines, l => l.StartsWith("screens: ") && l.Contains("XQVipInfoView"));
            lines = session.Play("SQYUIController OnBtnBack", "QQShopMenuView onBtnShopMenu 5");
            Assert.NotNull(VIPShop.me);
            Assert.Contains(lines, l => l.StartsWith("screens: ") && l.Contains("part2"));
            // the shop's tab from the VIP info goes back to the shop menu, whose buttons answer
            lines = session.Play("SQYUIController OnBtnBack", "QQShopMenuView onBtnShopMenu 4", "SQYUIController OnBtnPartWithIndex 2",
                "QQShopMenuView onBtnShopMenu 1");
            Assert.Contains(lines, l => l.StartsWith("screens: ") && l.Contains("XQShopUseView"));
            Agree(session);
        }
    }

    [Fact]
    public void MerchantListsRefreshesAndSellsItsItems()
    {
        using (TapSession session = new TapSession())
        {
            GiveGems(session, 500);
            session.Play("SQYUIController OnBtnPartWithIndex 2", "SQYUIController OnBtnBack", "QQShopMenuView onBtnShopMenu 3");
            Assert.NotNull(Merchant.me);
            int pets = Pets();
            session.Play("OnBtnIndex onBtnRefresh");
            Assert.True(Pc.ur_stone < 500);
            session.Play("OnBtnIndex OnBtnClickIndex 1", "TALVENOAlertView OnBtnOk", "TALVENOAlertView OnBtnOk",
                "OnBtnIndex OnBtnClickIndex 2", "TALVENOAlertView OnBtnOk", "TALVENOAlertView OnBtnOk");
            Assert.True(Pets() > pets);
            Agree(session);
        }
    }

    [Fact]
    public void AuctionListsItsLotsAndTakesABidInCoins()
    {
        using (TapSession session = new TapSession())
        {
            session.Play("SQYUIController OnBtnPartWithIndex 2", "SQYUIController OnBtnBack", "QQShopMenuView onBtnShopMenu 2");
            List<string> lines = session.Play("row ShowAuctionShop 0", "ShowPetAndBook HiddenAndShowBuy");
            Assert.Contains(lines, l => l.StartsWith("screens: ") && l.Contains("buy"));
            int coin = Pc.ur_coin;
            // the first bid is the floor and a step (4000 + 400 for the coin lot)
            session.Play("type 4400", "AuctionBuy onButtonClick 0", "TALVENOAlertView OnBtnOk");
            Assert.Equal(coin - 4400, Pc.ur_coin);
            string list = session.Server.Handle("{\"type\":" + (int)RequestType.GET_AUCTION_LIST + ",\"param\":{\"ur_id\":" + Pc.ur_id + "}}");
            Assert.Contains("\"price\":4400", list);
            Agree(session);
        }
    }

    [Fact]
    public void LotteryDrawsEachEggOfTheMenuItsPetsFromTheTables()
    {
        // a festival at 25 gems
        using (TapSession session = new TapSession(s => s.Tables.Festivals[0]["stone"] = 25))
        {
            GiveGems(session, 1000);
            session.Me.FriendPoints = 1000;
            Pc.ur_fvalue = 1000;
            int pets = Pets();
            // the menu: friend egg, stone egg, twelve stone eggs (twelve friend eggs would wait for
            // the twelve-egg machine to be played out), the festival's egg; each entry, its draw
            // button, then back
            session.Play("SQYUIController OnBtnPartWithIndex 3");
            foreach (int egg in new[] { 0, 2, 3, 4 })
            {
                session.Play("TALVENOPart4Controller OnClickIndex " + egg, "LotterBtnIndex onBtnDwon", "SQYUIController OnBtnBack");
            }
            Assert.Equal(pets + 1 + 1 + 12 + 1, Pets());
            Assert.Equal(1000 - GameUtils.getEggLottery() - GameUtils.getSuperEggLottery() - 25, Pc.ur_stone);
            Assert.Equal(1000 - GameUtils.getFpLottery(), Pc.ur_fvalue);
            Assert.Equal(session.Me.FriendPoints, Pc.ur_fvalue);
            foreach (Pet pet in onApplicationLaunched.petController.ownedPetsArray)
            {
                Assert.NotNull(onApplicationLaunched.petController.getPetDataFromNum(pet.number));
            }
            Agree(session);
        }
    }

    [Fact]
    public void DragonSoulShopExchangesSoulsForPets()
    {
        using (TapSession session = new TapSession())
        {
            session.Server.Shop(session.Me).DragonSouls = 1000;
            int pets = Pets();
            session.Play("SQYUIController OnBtnPartWithIndex 3", "TALVENOPart4Controller OnClickIndex 5");
            TALVENODraggonSoulView view = (TALVENODraggonSoulView)UnityEngine.Object.FindObjectOfType(typeof(TALVENODraggonSoulView));
            Assert.True(view.items.Count > 1);
            int cost = view.items[0].DragonSoulCount + view.items[1].DragonSoulCount;
            session.Play("TALVENODraggonSoulView OnBtnBuy 0", "TALVENODraggonSoulView OnBtnBuy 1");
            Assert.Equal(pets + 2, Pets());
            Assert.Equal(1000 - cost, session.Server.Shop(session.Me).DragonSouls);
            Assert.Equal(session.Server.Shop(session.Me).DragonSouls, DragonSoulManager.getInstance().curDragonSoul);
            Agree(session);
        }
    }

    [Fact]
    public void LimitedTimeBundleOpensAfterTheDailyRewardAndItsPurchaseStaysUnpaid()
    {
        using (TapSession session = new TapSession())
        {
            // the login's notices: the announcement, the aims, the daily reward, then the sale
            List<string> lines = session.Play("Announcement OnBtnOk", "AimInfoUI OnBtnOk", "TALVENODailyRewardView OnBtnOk");
            Assert.Contains(lines, l => l.StartsWith("screens: ") && l.Contains("TALVENOLimitedTimeEventView"));
            Bundle bundle = onApplicationLaunched.shopController.mLimitedTimeBundle;
            Assert.Equal("0.99", bundle.new_price);
            Assert.Equal("4.99", bundle.old_price);
            int stone = Pc.ur_stone;
            lines = session.Play("TALVENOLimitedTimeEventView OnBtnOk");
            Assert.Contains(lines, l => l.StartsWith("screens: ") && l.Contains("LimitedTimeConfirmDialog"));
            // the store's callback for the discounted product: a limited-time purchase, refused unpaid
            session.Play("LimitedTimeConfirmDialog OnBtnOk",
                "QQShopBuyStoneView GoogleServicePurchaseDataCallback order-9[SPLIT]{\"orderId\":\"order-9\",\"productId\":\"wizard_gem_999_20off\",\"purchaseToken\":\"t\"}");
            Assert.Equal(stone, Pc.ur_stone);
            Agree(session);
        }
    }

    [Fact]
    public void StaminaPotionsAreBoughtAndUsedAndTheRestRecoveredForGems()
    {
        using (TapSession session = new TapSession())
        {
            GiveGems(session, 500);
            // a potion bought in the use-stone shop (its count dialog, then OK)
            session.Play("SQYUIController OnBtnPartWithIndex 2", "SQYUIController OnBtnBack", "QQShopMenuView onBtnShopMenu 1",
                "QQShopUseStoneView onShopCoin 4", "QQShopAlertView OnBtnOk", "TALVENOAlertView OnBtnOk");
            Assert.Equal(1, Pc.ur_battery1);
            // spent stamina: the potion from the bar's "+", then the rest for gems
            session.Me.Power = 1;
            Pc.ur_power = 1;
            session.Play("TALVENOTopInfoController OnBtnAddPower", "TALVENOUsePowerCell OnBtnUse", "TALVENOAlertView OnBtnOk");
            Assert.Equal(0, Pc.ur_battery1);
            Assert.True(Pc.ur_power > 1);
            session.Play("TALVENOUsePowerBottleView OnBtnRecoverFull", "TALVENORecoverPowerView OnBtnOk", "TALVENOAlertView OnBtnOk");
            Assert.Equal(Pc.maxpower, Pc.ur_power);
            Assert.Equal(session.Me.Power, Pc.ur_power);
            Assert.Equal(session.Me.Batteries[0], Pc.ur_battery1);
            Agree(session);
        }
    }

    [Fact]
    public void SkillBookShopSellsItsBooksForGems()
    {
        using (TapSession session = new TapSession())
        {
            GiveGems(session, 500);
            int books = onApplicationLaunched.petController.ownedSkillBookArray.Count;
            session.Play("SQYUIController OnBtnPartWithIndex 2", "TALVENOShopBuyNavigationView OnBtnNavigation 1");
            // a book of the list: its description, buy, one of it
            session.Play("row TALVENOBuyBookShopView 0", "TALVENOSkillDescriptionView OnBtnOperat", "VipBuyBook OnBtnBuyMessage 0", "TALVENOAlertView OnBtnOk");
            Assert.Equal(books + 1, onApplicationLaunched.petController.ownedSkillBookArray.Count);
            session.Play("row TALVENOBuyBookShopView 1", "TALVENOSkillDescriptionView OnBtnOperat", "VipBuyBook OnBtnBuyMessage 0", "TALVENOAlertView OnBtnOk");
            Assert.Equal(books + 2, onApplicationLaunched.petController.ownedSkillBookArray.Count);
            Assert.True(Pc.ur_stone < 500);
            Agree(session);
        }
    }

    [Fact]
    public void PvpShopSellsItsPetsForHonour()
    {
        // the arena asks for level 20 and the extended team
        using (TapSession session = new TapSession(server => { server.StartLevel = 20; server.StartTeams = 4; }))
        {
            System.Reflection.MethodInfo pvp = typeof(GameServer.Server).GetMethod("Pvp", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            GameServer.PvpRecord record = (GameServer.PvpRecord)pvp.Invoke(session.Server, new object[] { session.Me, System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() });
            record.Honor = 100000;
            int pets = Pets();
            session.Play("TALVENOPart1Controller OnBtnMainView 2", "PVPSystem OnClickShop");
            List<int> items = PVPDataManager.Instance.shopInfo.items;
            Assert.True(items.Count > 1);
            // each of the first two: its buy dialog, then buy
            session.Play("PVPShop OnBuyClick 0", "PVPShopBuyOne ClickedBuy 1");
            session.Play("PVPShop OnBuyClick 1", "PVPShopBuyOne ClickedBuy 1");
            Assert.Equal(pets + 2, Pets());
            int price = PVPSaveInformation.Instance.GetShopItem(items[0]).price + PVPSaveInformation.Instance.GetShopItem(items[1]).price;
            Assert.Equal(100000 - price, record.Honor);
            Agree(session);
        }
    }

    [Fact]
    public void DailyFreeSlotDrawsOnceADay()
    {
        using (TapSession session = new TapSession())
        {
            int pets = Pets();
            int stone = Pc.ur_stone;
            // the login's notices; the daily reward puts the daily slot on the home screen
            List<string> lines = session.Play("Announcement OnBtnOk", "AimInfoUI OnBtnOk");
            Assert.Contains(lines, l => l.StartsWith("screens: ") && l.Contains("pblotterytest"));
            stone = Pc.ur_stone;
            // its draw (LotterBtnIndex's daily egg): free, on the daily slot machine
            lines = session.Play("TALVENOPart4Controller ShowMenuToLotterWindow 1");
            Assert.Contains(lines, l => l.StartsWith("screens: ") && l.Contains("pbSlotMachineDaily"));
            Assert.Equal(pets + 1, Pets());
            Assert.Equal(stone, Pc.ur_stone);
            Assert.True(session.Server.Shop(session.Me).FreeDrawTime > 0);
            Agree(session);
        }
    }

    [Fact]
    public void TaobaoCodesTypedInTheOptionsAreRefused()
    {
        // the login's flag shows the code entry on the options' row 7 (case 8)
        using (TapSession session = new TapSession(server => server.TaobaoFlag = 1))
        {
            // the options' rows, the code entry's among them, each in a place of its own
            session.Play("SQYUIController OnBtnPartWithIndex 5");
            TALVENOScrollView menu = ((UnityEngine.Component)UnityEngine.Object.FindObjectOfType(typeof(TALVENOPart6Controller))).GetComponentsInChildren<TALVENOScrollView>().First(l => l.name == "list");
            int rows = menu.GetScrollListCount();
            Assert.Equal(rows, Enumerable.Range(0, rows).Select(r => menu.GetObjUseIndex(r).transform.position).Select(at => (at.x, at.y)).Distinct().Count());
            session.Play("SQYUIController OnBtnPartWithIndex 0");
            int stone = Pc.ur_stone;
            foreach (string code in new[] { "12345678", "87654321" })
            {
                List<string> lines = session.Play("SQYUIController OnBtnPartWithIndex 5", "TALVENOPart6Controller OnClickIndex 7", "type " + code);
                Assert.Contains("alert: " + StringsController.GetString(2017), lines);
                session.Play("TALVENOAlertView OnBtnOk", "TALVENOPart6Controller OnBack", "SQYUIController OnBtnPartWithIndex 0");
            }
            Assert.Equal(stone, Pc.ur_stone);
            Agree(session);
        }
    }
}
