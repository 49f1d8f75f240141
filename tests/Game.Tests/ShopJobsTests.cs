using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using Xunit;

/// <summary>
/// The shops, purchases and lottery through the game's own senders (TALVENONetController, the
/// shop views' requests, DragonSoulManager, PVPDataManager) and EventCenter's handling of the
/// replies, against the stand-in server: one test per job, then the rules and refusals.
/// </summary>
public class ShopJobsTests : IDisposable
{
    // a server, game and player of its own for each test: the tests change the one player's
    // coins, items, ranks and rewards, so none may start from what a sibling left
    private readonly NetworkFixture fixture = new NetworkFixture();
    private readonly TALVENONetController net;

    public ShopJobsTests()
    {
        if (TALVENONetController.netCtrlInstance == null)
        {
            new GameObject("TALVENONetController").AddComponent<TALVENONetController>();
        }
        net = TALVENONetController.netCtrlInstance;
        EngineHost.Frame(0.02f);
        PVPDataManager.Init();
        // room in the pet box for everything these tests buy
        Me.PetBox = 500;
        Pc.ur_petBox = 500;
    }

    public void Dispose()
    {
        fixture.Dispose();
    }

    private static PlayerController Pc
    {
        get { return onApplicationLaunched.playerController; }
    }

    private GameServer.Player Me
    {
        get { return fixture.Server.State.ById(Pc.ur_id); }
    }

    /// <summary>Gems on both sides, as a purchase would have left them.</summary>
    private void GiveGems(int stone)
    {
        Me.Stone = stone;
        Pc.ur_stone = stone;
    }

    /// <summary>
    /// Runs send and waits for the reply of type T that EventCenter hands to receiver (the
    /// listener is in place before the request goes).
    /// </summary>
    private static T Exchange<T>(EventReceiver receiver, System.Action send) where T : Response
    {
        SplashListener listener = new SplashListener();
        onApplicationLaunched.eventCenter.registerEvent(DelegateType.HTTP_DELEGATE, receiver, listener.Handler);
        try
        {
            send();
            return listener.Wait<T>(r => true);
        }
        finally
        {
            onApplicationLaunched.eventCenter.unRegisterEvent(DelegateType.HTTP_DELEGATE, receiver, listener.Handler);
        }
    }

    private static T Dungeons<T>(System.Action send) where T : Response
    {
        return Exchange<T>(EventReceiver.DUNGEONS, send);
    }

    private static GamblingResponse Draw(string kind)
    {
        RequestType type = kind == "12FdEgg" ? RequestType.GAMBLING12_FRIEND : RequestType.GAMBLING;
        return Exchange<GamblingResponse>(EventReceiver.LOTTERY, () => NetworkFixture.Send(type, new GamblingParam(Pc.ur_id, kind)));
    }

    private static void RunFramesUntil(Func<bool> done)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (!done())
        {
            Assert.True(clock.ElapsedMilliseconds < NetworkFixture.TIMEOUT_MS, "no reply");
            EngineHost.Frame(0.02f);
            PVPDataManager.Instance.UpdateData();
            System.Threading.Thread.Sleep(2);
        }
    }

    // ---- one test per job ----

    [Fact]
    public void GemShopOffersTheStoreProductsAndEveryStorePurchaseIsRefusedUnpaid()
    {
        ShopOnSaleResponse sale = Dungeons<ShopOnSaleResponse>(() => net.RequestShopOnSale());
        Assert.Equal(Response.OK, sale.status);
        Assert.True(sale.data.Length > 1);
        foreach (ItemOnSale offer in sale.data)
        {
            Assert.NotNull(BuyStone.getPrice(offer.pid));
        }
        GiveGems(100);
        int coin = Pc.ur_coin;
        foreach (ItemOnSale offer in new[] { sale.data[0], sale.data[1] })
        {
            CashToAppStoneResponse apple = Dungeons<CashToAppStoneResponse>(() => net.RequestCheckProductWithRecepit("receipt-" + offer.pid, offer.pid));
            // 0x1010 is the error on which the gem shop stops resending the receipt
            Assert.Equal(Response.ERROR, apple.status);
            Assert.Equal(0x1010, apple.errorCode);
            Assert.NotNull(apple.request);

            Cash91Response google = Dungeons<Cash91Response>(() => NetworkFixture.Send(RequestType.ANDROID_PURCHASE,
                new AndroidPurchaseParam(Pc.ur_id, "order-" + offer.pid, AccountManager.getInstance().PlatformId, GooglePlayPurchaser.base64EncodedPublicKey, "signature", "{}")));
            Assert.Equal(0x1010, google.errorCode);
        }
        Assert.Equal(0x1010, Dungeons<Cash91Response>(() => net.Buy91ToStone("order-91", "user")).errorCode);
        Assert.Equal(0x1010, Dungeons<Cash91Response>(() => NetworkFixture.Send(RequestType.PURCHASE, new PurchaseParam(Pc.ur_id, "order-ky", 25))).errorCode);
        Assert.Equal(100, Pc.ur_stone);
        Assert.Equal(100, Me.Stone);
        Assert.Equal(coin, Pc.ur_coin);
    }

    [Fact]
    public void StoneUseShopSellsCoinsPetsAndPotionsForGems()
    {
        GiveGems(200);
        int coin = Pc.ur_coin;
        int pets = onApplicationLaunched.petController.ownedPetsArray.Count;
        ShopController shop = onApplicationLaunched.shopController;

        GetShopResp1 coins = Dungeons<GetShopResp1>(() => net.RequestBuyShopItem(1, 1));
        Pc.Shop_Response(coins);
        GetShopResp2 egg = Dungeons<GetShopResp2>(() => net.RequestBuyShopItem(2, 2));
        Pc.Shop_Response(egg);

        Assert.Equal(coin + shop.getShopItemData(1).count, Pc.ur_coin);
        Assert.Equal(pets + 2, onApplicationLaunched.petController.ownedPetsArray.Count);
        Assert.All(egg.data.data, g => Assert.Equal(shop.getShopItemData(2).item_petnum[0], g.pet_num));
        int spent = shop.getShopItemData(1).price + 2 * shop.getShopItemData(2).price;
        Assert.Equal(200 - spent, Pc.ur_stone);
        Assert.Equal(Me.Stone, Pc.ur_stone);
        Assert.Equal(Me.Coin, Pc.ur_coin);
    }

    [Fact]
    public void SkillBookShopSellsBooksByTheirItemId()
    {
        GiveGems(300);
        ShopController shop = onApplicationLaunched.shopController;
        int books = onApplicationLaunched.petController.ownedSkillBookArray.Count;
        int spent = 0;
        foreach (ShopInfo book in shop.bookShopDic.Values)
        {
            // TALVENOBuyBookShopView.BuyBook sends the book's itemid
            GetShopResp2 bought = Dungeons<GetShopResp2>(() => net.RequestBuyShopItem(book.itemid, 2));
            Pc.Shop_Response(bought);
            Assert.Equal(Response.OK, bought.status);
            Assert.All(bought.data.data, g => Assert.Equal(book.item_petnum[0], g.pet_num));
            spent += 2 * book.price;
        }
        Assert.True(shop.bookShopDic.Count > 1);
        Assert.Equal(books + 2 * shop.bookShopDic.Count, onApplicationLaunched.petController.ownedSkillBookArray.Count);
        Assert.Equal(300 - spent, Pc.ur_stone);
        Assert.Equal(Me.Stone, Pc.ur_stone);
    }

    [Fact]
    public void VipShopListsTheOffersTheVipReachesAndSellsPetsAndBooks()
    {
        Me.Vip = 1;
        Pc.ur_vip = 1;
        GiveGems(1000);
        ShopMenuResponse menu = Exchange<ShopMenuResponse>(EventReceiver.SHOPMENU, () => NetworkFixture.Send(RequestType.GET_VIP_INFO, new ShopMenuParam(Pc.ur_id)));
        Assert.Equal(1, menu.data.p[0]);
        VipShopController vip = VipShopController.getInstance();
        VipShopItemUI pets = vip.ShowItemMonster.Find(t => t.VipLevel == 1);
        VipShopItemUI books = vip.ShowItemSkillbook.Find(t => t.VipLevel == 1);
        Assert.Equal(1, pets.show);
        int petCount = onApplicationLaunched.petController.ownedPetsArray.Count;
        int bookCount = onApplicationLaunched.petController.ownedSkillBookArray.Count;

        // as VipShopView.BuyPet and BuyBook send them
        MonsterPerStone pet = pets.OneItem[0];
        BuyVipItemResponse boughtPet = Dungeons<BuyVipItemResponse>(() => NetworkFixture.Send(RequestType.BUY_VIP_ITEM, new BuyVipItemParam(Pc.ur_id, 1, pet.monster.number, 1)));
        MonsterPerStone book = books.OneItem[0];
        BuyVipItemResponse boughtBooks = Dungeons<BuyVipItemResponse>(() => NetworkFixture.Send(RequestType.BUY_VIP_ITEM, new BuyVipItemParam(Pc.ur_id, 1, book.monster.number, 3)));

        Assert.Equal(Response.OK, boughtPet.status);
        Assert.Equal(Response.OK, boughtBooks.status);
        Assert.Equal(petCount + 1, onApplicationLaunched.petController.ownedPetsArray.Count);
        Assert.Equal(bookCount + 3, onApplicationLaunched.petController.ownedSkillBookArray.Count);
        Assert.Equal(1000 - pet.stone - 3 * book.stone, Pc.ur_stone);
        Assert.Equal(Me.Stone, Pc.ur_stone);

        // the pet is sold once: the next menu shows its tier closed
        Exchange<ShopMenuResponse>(EventReceiver.SHOPMENU, () => NetworkFixture.Send(RequestType.GET_VIP_INFO, new ShopMenuParam(Pc.ur_id)));
        Assert.Equal(0, vip.ShowItemMonster.Find(t => t.VipLevel == 1).show);
    }

    [Fact]
    public void MerchantShowsItsOfferRefreshesForGemsAndSellsEachItemOnce()
    {
        GiveGems(500);
        SecretItemResponse free = Dungeons<SecretItemResponse>(() => net.Init_Merchant());
        Assert.Same(free, TemporyData.getInstance().secretItemResp);
        Assert.True(free.data.items.Length > 1);

        SecretItemResponse paid = Dungeons<SecretItemResponse>(() => net.Refresh_Merchant());
        Assert.Equal(Response.OK, paid.status);
        Assert.Equal(500 - free.data.refreshCost, Pc.ur_stone);
        Assert.Equal(Me.Stone, Pc.ur_stone);

        int pets = onApplicationLaunched.petController.ownedPetsArray.Count;
        int spent = 0;
        foreach (SecretItem item in new[] { paid.data.items[0], paid.data.items[1] })
        {
            BuySecretItemResponse bought = Dungeons<BuySecretItemResponse>(() => net.Buy_Merchant(item.id));
            Assert.Equal(Response.OK, bought.status);
            Assert.Equal(item.pet_num, bought.data.pets[0].pet_num);
            Assert.Equal(item.pet_level, bought.data.pets[0].pet_level);
            spent += item.price;
        }
        Assert.Equal(pets + 2, onApplicationLaunched.petController.ownedPetsArray.Count);
        Assert.Equal(500 - free.data.refreshCost - spent, Pc.ur_stone);
        Assert.Equal(Me.Stone, Pc.ur_stone);

        BuySecretItemResponse again = Dungeons<BuySecretItemResponse>(() => net.Buy_Merchant(paid.data.items[0].id));
        Assert.Equal(7020, again.errorCode);
        BuySecretItemResponse unknown = Dungeons<BuySecretItemResponse>(() => net.Buy_Merchant(-5));
        Assert.Equal(7021, unknown.errorCode);
    }

    [Fact]
    public void AuctionTakesBidsInCoinsAndInGems()
    {
        GiveGems(1000);
        Me.Coin = 100000;
        Pc.ur_coin = 100000;
        AuctionListResponse list = Dungeons<AuctionListResponse>(() => net.AuctionShop());
        Assert.Equal(Response.OK, list.status);
        AuctionDetail byCoin = Array.Find(list.data, a => a.cashType == 1);
        AuctionDetail byGem = Array.Find(list.data, a => a.cashType != 1);
        Assert.NotNull(byCoin);
        Assert.NotNull(byGem);

        foreach (AuctionDetail auction in new[] { byCoin, byGem })
        {
            int bid = auction.price > 0 ? auction.price + auction.stepPrice : auction.floorPrice;
            RiseAuctionResponse rise = Dungeons<RiseAuctionResponse>(() => net.AuctionBuy(auction.id, bid, auction.cashType));
            Assert.True(rise.data);
        }
        Assert.Equal(100000 - byCoin.floorPrice, Pc.ur_coin);
        Assert.Equal(1000 - byGem.floorPrice, Pc.ur_stone);
        Assert.Equal(Me.Coin, Pc.ur_coin);
        Assert.Equal(Me.Stone, Pc.ur_stone);

        AuctionListResponse after = Dungeons<AuctionListResponse>(() => net.AuctionShop());
        AuctionDetail mine = Array.Find(after.data, a => a.id == byCoin.id);
        Assert.Equal(byCoin.floorPrice, mine.price);
        Assert.Equal("Tester", mine.uname);
    }

    [Fact]
    public void DragonSoulShopExchangesSoulsForPets()
    {
        fixture.Server.Shop(Me).DragonSouls = 100;
        DragonSoulManager souls = DragonSoulManager.getInstance();
        bool listed = false;
        DragonSoulManager.DragonSoulReceive coming = () => listed = true;
        souls.isComing += coming;
        souls.locale = new List<DragonSoulShopListData>();
        try
        {
            NetworkFixture.Send(RequestType.DRAGONSOUL_SHOP_LIST, new DragonSoulShopListParam(Pc.ur_id));
            RunFramesUntil(() => listed);
        }
        finally
        {
            souls.isComing -= coming;
        }
        Assert.Equal(100, souls.curDragonSoul);
        List<DragonSoulShopListData> shop = souls.getDragonSoulLocale();
        Assert.True(shop.Count > 1);

        int pets = onApplicationLaunched.petController.ownedPetsArray.Count;
        int left = 100;
        foreach (DragonSoulShopListData item in new[] { shop[0], shop[1] })
        {
            DragonSoulShopItemResponse bought = Dungeons<DragonSoulShopItemResponse>(() => Assert.True(souls.BuyDragsonSoulShopItem(item)));
            Assert.Equal(item.MonsterNum, bought.data.pet.pet_num);
            left -= item.DragonSoulCount;
        }
        Assert.Equal(left, souls.curDragonSoul);
        Assert.Equal(left, fixture.Server.Shop(Me).DragonSouls);
        Assert.Equal(pets + 2, onApplicationLaunched.petController.ownedPetsArray.Count);
    }

    [Fact]
    public void PvpShopSellsItsPetsForHonour()
    {
        bool shown = false;
        PVPDataManager.RequestPVPShopInfo(() => shown = true);
        RunFramesUntil(() => shown);
        List<int> items = PVPDataManager.Instance.shopInfo.items;
        Assert.True(items.Count > 1);

        int pets = onApplicationLaunched.petController.ownedPetsArray.Count;
        int honour = 0;
        foreach (int id in items)
        {
            honour += PVPSaveInformation.Instance.GetShopItem(id).price;
        }
        GameServer.PvpRecord record = PvpRecordOf(Pc.ur_id);
        record.Honor = honour;
        foreach (int id in items)
        {
            bool bought = false;
            PVPDataManager.RequestPVPShopBuy(() => bought = true, new List<int> { id, 1 });
            RunFramesUntil(() => bought);
            Assert.Equal(id, PVPDataManager.Instance.buyInfo.id);
            Assert.Equal(PVPSaveInformation.Instance.GetShopItem(id).param[0], PVPDataManager.Instance.buyInfo.pets[0].pet_num);
            Assert.Equal(1, PVPSaveInformation.Instance.GetShopItem(id).usedCount);
        }
        Assert.Equal(0, record.Honor);
        Assert.Equal(pets + items.Count, onApplicationLaunched.petController.ownedPetsArray.Count);
    }

    private GameServer.PvpRecord PvpRecordOf(int uid)
    {
        System.Reflection.MethodInfo pvp = typeof(GameServer.Server).GetMethod("Pvp", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        return (GameServer.PvpRecord)pvp.Invoke(fixture.Server, new object[] { fixture.Server.State.ById(uid), DateTimeOffset.UtcNow.ToUnixTimeSeconds() });
    }

    [Fact]
    public void LimitedTimeBundleIsAskedForAndItsPurchaseIsRefusedUnpaid()
    {
        GiveGems(50);
        LimitedTimeResponse sale = Dungeons<LimitedTimeResponse>(() => net.RequestGetLimitedTimeEvent());
        Assert.Equal(Response.OK, sale.status);
        foreach (string product in new[] { "wizard_gem_1999_20off", "wizard_gem_1999_30off" })
        {
            LimitedTimePurchaseResponse refused = Dungeons<LimitedTimePurchaseResponse>(() => net.RequestCheckLimitedTimePurchaseWithRecepit("receipt", product));
            Assert.Equal(Response.ERROR, refused.status);
            Assert.Equal(0x1010, refused.errorCode);
            Assert.NotNull(refused.request);
        }
        Assert.Equal(50, Pc.ur_stone);
        Assert.Equal(50, Me.Stone);
    }

    [Fact]
    public void LotteryDrawsEachKindAtTheClientsPrice()
    {
        GiveGems(GameUtils.getEggLottery() + GameUtils.getSuperEggLottery() + GameUtils.getSuperBookLottery());
        Me.FriendPoints = GameUtils.getFpLottery() + GameUtils.getSuperFriendLottery();
        Pc.ur_fvalue = Me.FriendPoints;
        int pets = onApplicationLaunched.petController.ownedPetsArray.Count;
        int books = onApplicationLaunched.petController.ownedSkillBookArray.Count;
        int souls = fixture.Server.Shop(Me).DragonSouls;

        Assert.Single(Draw("stone").data);
        Assert.Equal(12, Draw("egg12").data.Length);
        GamblingResponse bookDraw = Draw("book");
        Assert.Equal(12, bookDraw.data.Length);
        Assert.All(bookDraw.data, g => Assert.InRange(g.pet_num, 3000, 4999));
        Assert.Single(Draw("friendShip").data);
        Assert.Equal(12, Draw("12FdEgg").data.Length);

        Assert.Equal(0, Pc.ur_stone);
        Assert.Equal(0, Pc.ur_fvalue);
        Assert.Equal(Me.Stone, Pc.ur_stone);
        Assert.Equal(Me.FriendPoints, Pc.ur_fvalue);
        Assert.Equal(pets + 1 + 12 + 1 + 12, onApplicationLaunched.petController.ownedPetsArray.Count);
        Assert.Equal(books + 12, onApplicationLaunched.petController.ownedSkillBookArray.Count);
        // every egg bought with gems gave a dragon soul
        Assert.Equal(souls + 13, DragonSoulManager.getInstance().curDragonSoul);
    }

    [Fact]
    public void DailyFreeSlotDrawsOnceAndStartsTheCountdown()
    {
        int pets = onApplicationLaunched.petController.ownedPetsArray.Count;
        int stone = Pc.ur_stone;
        Assert.Equal(0, Pc.lotteryForFree.s);

        GamblingResponse free = Draw("free");
        Assert.Equal(Response.OK, free.status);
        Assert.Single(free.data);
        Assert.Equal(1, Pc.lotteryForFree.s);
        Assert.Equal(pets + 1, onApplicationLaunched.petController.ownedPetsArray.Count);
        Assert.Equal(stone, Pc.ur_stone);

        GamblingResponse again = Draw("free");
        Assert.Equal(Response.ERROR, again.status);
        Assert.Equal(GameServer.Server.FREE_DRAW_NOT_READY, again.errorCode);
        Assert.Equal(pets + 1, onApplicationLaunched.petController.ownedPetsArray.Count);
    }

    [Fact]
    public void StaminaPotionsAreBoughtUsedAndTheRestRecoveredForGems()
    {
        GiveGems(100);
        ShopController shop = onApplicationLaunched.shopController;
        int b1 = Pc.ur_battery1;
        int b2 = Pc.ur_battery2;
        Pc.Shop_Response(Dungeons<GetShopResp3>(() => net.RequestBuyShopItem(4, 2)));
        Pc.Shop_Response(Dungeons<GetShopResp3>(() => net.RequestBuyShopItem(5, 1)));
        Assert.Equal(b1 + 2, Pc.ur_battery1);
        Assert.Equal(b2 + 1, Pc.ur_battery2);
        Assert.Equal(100 - 2 * shop.getShopItemData(4).price - shop.getShopItemData(5).price, Pc.ur_stone);
        Assert.Equal(Me.Stone, Pc.ur_stone);

        Me.Power = 0;
        Me.PowerTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        Pc.ur_power = 0;
        UsePowerResponse small = Dungeons<UsePowerResponse>(() => net.RequestUsePowerBottle(6001));
        UsePowerResponse half = Dungeons<UsePowerResponse>(() => net.RequestUsePowerBottle(6002));
        Assert.Equal(6001, small.powerId);
        Assert.Equal(6002, half.powerId);
        Assert.Equal(small.powerInc + half.powerInc, Pc.ur_power);
        Assert.Equal(Me.Power, Pc.ur_power);
        Assert.Equal(b1 + 1, Pc.ur_battery1);
        Assert.Equal(b2, Pc.ur_battery2);

        int stone = Pc.ur_stone;
        RecoveryManaResponse full = Dungeons<RecoveryManaResponse>(() => net.RequestRecover());
        Assert.Equal(Response.OK, full.status);
        Assert.Equal(onApplicationLaunched.playerController.levelController.getCurrentPower(Pc.ur_level), Pc.ur_power);
        Assert.True(Pc.ur_stone < stone);
        Assert.Equal(Me.Stone, Pc.ur_stone);
    }

    [Fact]
    public void TaobaoCodesAreAllRefused()
    {
        int stone = Pc.ur_stone;
        int coin = Pc.ur_coin;
        foreach (string code in new[] { "TB-1234", "TB-5678" })
        {
            TaobaoResponse refused = Dungeons<TaobaoResponse>(() => net.RequestTaoBao(code));
            Assert.Equal(Response.ERROR, refused.status);
            Assert.Equal(GameServer.Server.CODE_NOT_VALID, refused.errorCode);
        }
        Assert.Equal(stone, Pc.ur_stone);
        Assert.Equal(coin, Pc.ur_coin);
    }

    // ---- rules and refusals ----

    [Fact]
    public void ShopRefusesWhatTheVipOrTheGemsDoNotReach()
    {
        Me.Vip = 0;
        Me.Level = 1;
        GiveGems(1000);
        GetShopResp2 vipOnly = Dungeons<GetShopResp2>(() => net.RequestBuyShopItem(7, 1));
        Assert.Equal(GameServer.Server.VIP_TOO_LOW, vipOnly.errorCode);
        BuyVipItemResponse vipShop = Dungeons<BuyVipItemResponse>(() => NetworkFixture.Send(RequestType.BUY_VIP_ITEM, new BuyVipItemParam(Pc.ur_id, 1, 2, 1)));
        Assert.Equal(GameServer.Server.VIP_TOO_LOW, vipShop.errorCode);

        GiveGems(1);
        Response poor = Dungeons<Response>(() => net.RequestBuyShopItem(2, 1));
        Assert.Equal(4008, poor.errorCode);
        Assert.Equal(4008, Dungeons<SecretItemResponse>(() => net.Refresh_Merchant()).errorCode);
        Assert.Equal(1, Me.Stone);
    }

    [Fact]
    public void LotteryRefusesShortBalancesAndTheFestivalEggOutsideAFestival()
    {
        GiveGems(GameUtils.getEggLottery() - 1);
        Me.FriendPoints = 0;
        int pets = Me.Pets.Count;
        Assert.Equal(4008, Draw("stone").errorCode);
        Assert.Equal(GameServer.Server.NOT_ENOUGH_FRIEND_POINTS, Draw("friendShip").errorCode);
        Assert.Equal(GameServer.Server.NO_FESTIVAL, Draw("feast").errorCode);
        Assert.Equal(pets, Me.Pets.Count);
        Assert.Equal(GameUtils.getEggLottery() - 1, Me.Stone);
    }

    [Fact]
    public void AuctionRefusesLowOwnAndUnaffordableBidsAndTheCeilingWins()
    {
        GiveGems(100000);
        Me.Coin = 1;
        Pc.ur_coin = 1;
        AuctionListResponse list = Dungeons<AuctionListResponse>(() => net.AuctionShop());
        AuctionDetail byCoin = Array.Find(list.data, a => a.cashType == 1);
        AuctionDetail byGem = Array.Find(list.data, a => a.cashType != 1);

        Assert.Equal(7200, Dungeons<RiseAuctionResponse>(() => net.AuctionBuy(byCoin.id, Math.Max(byCoin.floorPrice, byCoin.price + byCoin.stepPrice), 1)).errorCode);
        Assert.Equal(7202, Dungeons<RiseAuctionResponse>(() => net.AuctionBuy(byGem.id, byGem.price + byGem.stepPrice - 1, byGem.cashType)).errorCode);
        int pets = Me.Pets.Count;
        RiseAuctionResponse top = Dungeons<RiseAuctionResponse>(() => net.AuctionBuy(byGem.id, byGem.ceilPrice, byGem.cashType));
        Assert.True(top.data);
        Assert.Equal(pets + 1, Me.Pets.Count);
        Assert.Equal(7201, Dungeons<RiseAuctionResponse>(() => net.AuctionBuy(byGem.id, byGem.ceilPrice, byGem.cashType)).errorCode);
        Assert.Equal(100000 - byGem.ceilPrice, Pc.ur_stone);
    }

    [Fact]
    public void DragonSoulAndPvpShopsRefuseShortSoulsAndHonour()
    {
        fixture.Server.Shop(Me).DragonSouls = 0;
        DragonSoulShopItemResponse souls = Dungeons<DragonSoulShopItemResponse>(() => NetworkFixture.Send(RequestType.DRAGONSOUL_SHOP_BUY, new DragonSoulShopListParam(Pc.ur_id, 2)));
        Assert.Equal(GameServer.Server.NOT_ENOUGH_DRAGON_SOUL, souls.errorCode);

        PvpRecordOf(Pc.ur_id).Honor = 0;
        int pets = Me.Pets.Count;
        string reply = fixture.Server.Handle("{\"type\":" + (int)RequestType.PVP_SHOP_BUY + ",\"param\":{\"ur_id\":" + Pc.ur_id + ",\"values\":[2,1]}}");
        Assert.Contains("\"errorCode\":" + GameServer.Server.NOT_ENOUGH_HONOR, reply);
        Assert.Equal(pets, Me.Pets.Count);
    }
}
