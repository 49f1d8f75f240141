/*
 * Runs each shop test on a NetworkFixture of its own, so every test boots the game and logs in
 * afresh, and Dispose shuts both the game and its server down. Requests go out through the game's
 * senders or NetworkFixture.Send. Exchange registers a SplashListener for the receiver that
 * EventCenter reports to, waits for the first reply of the expected type, and unregisters it.
 * Server state is set on the player record from Server.State, and GiveGems sets gems on both
 * sides. After a refusal, balances and pet counts can therefore be checked on either side.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The shops', purchases' and lottery's refusals and rules through the game's own senders
/// (TALVENONetController, the shop views' requests, DragonSoulManager, PVPDataManager) and
/// EventCenter's handling of the replies, against the stand-in server (the jobs themselves are
/// played by taps in ShopTapsTests).
/// </summary>
public class ShopJobsTests : IDisposable
{
    // a server, game and player of its own for each test: the tests change the one player's
    // coins, items, ranks and rewards, so none may start from what a sibling left
    private readonly NetworkFixture fixture = new NetworkFixture();
    private readonly TALVENONetController net;

    public ShopJobsTests()
    {
        // The component is created only when no instance exists yet; later tests reuse the same
        // TALVENONetController.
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
        // A fresh listener for each exchange, registered before send runs, so the reply cannot
        // arrive unseen.
        SplashListener listener = new SplashListener();
        onApplicationLaunched.eventCenter.registerEvent(DelegateType.HTTP_DELEGATE, receiver, listener.Handler);
        try
        {
            send();
            return listener.Wait<T>(r => true);
        }
        finally
        {
            // Unregistered in finally, even after a timeout, so this listener never collects
            // replies meant for a later exchange.
            onApplicationLaunched.eventCenter.unRegisterEvent(DelegateType.HTTP_DELEGATE, receiver, listener.Handler);
        }
    }

    private static T Dungeons<T>(System.Action send) where T : Response
    {
        return Exchange<T>(EventReceiver.DUNGEONS, send);
    }

    private static GamblingResponse Draw(string kind)
    {
        // Only the kind "12FdEgg" is sent as GAMBLING12_FRIEND; every other kind goes as GAMBLING.
        RequestType type = kind == "12FdEgg" ? RequestType.GAMBLING12_FRIEND : RequestType.GAMBLING;
        return Exchange<GamblingResponse>(EventReceiver.LOTTERY, () => NetworkFixture.Send(type, new GamblingParam(Pc.ur_id, kind)));
    }

    // ---- purchases unpaid, Taobao codes refused ----

    [Fact]
    public void GemShopOffersTheStoreProductsAndEveryStorePurchaseIsRefusedUnpaid()
    {
        ShopOnSaleResponse sale = Dungeons<ShopOnSaleResponse>(() => net.RequestShopOnSale());
        Assert.Equal(Response.OK, sale.status);
        // At least two offers are needed, since the loop below buys the first two.
        Assert.True(sale.data.Length > 1);
        foreach (ItemOnSale offer in sale.data)
        {
            // Every offered product id must have a price in BuyStone.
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

            // The Android purchase carries the platform id, the game's public key, a made-up
            // signature and an empty JSON payload.
            Cash91Response google = Dungeons<Cash91Response>(() => NetworkFixture.Send(RequestType.ANDROID_PURCHASE,
                new AndroidPurchaseParam(Pc.ur_id, "order-" + offer.pid, AccountManager.getInstance().PlatformId, GooglePlayPurchaser.base64EncodedPublicKey, "signature", "{}")));
            Assert.Equal(0x1010, google.errorCode);
        }
        // The remaining two purchase paths are refused with the same error.
        Assert.Equal(0x1010, Dungeons<Cash91Response>(() => net.Buy91ToStone("order-91", "user")).errorCode);
        Assert.Equal(0x1010, Dungeons<Cash91Response>(() => NetworkFixture.Send(RequestType.PURCHASE, new PurchaseParam(Pc.ur_id, "order-ky", 25))).errorCode);
        // After every refusal, gems stay at 100 on both sides and coins are unchanged.
        Assert.Equal(100, Pc.ur_stone);
        Assert.Equal(100, Me.Stone);
        Assert.Equal(coin, Pc.ur_coin);
    }

    private GameServer.PvpRecord PvpRecordOf(int uid)
    {
        // Pvp is a non-public instance method reached by reflection. It is called with the player
        // record and the current Unix time, and returns the record whose Honor the test sets.
        System.Reflection.MethodInfo pvp = typeof(GameServer.Server).GetMethod("Pvp", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        return (GameServer.PvpRecord)pvp.Invoke(fixture.Server, new object[] { fixture.Server.State.ById(uid), DateTimeOffset.UtcNow.ToUnixTimeSeconds() });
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
        // VIP 0 and level 1 with 1000 gems, so the refusal can only come from the VIP level.
        Me.Vip = 0;
        Me.Level = 1;
        GiveGems(1000);
        GetShopResp2 vipOnly = Dungeons<GetShopResp2>(() => net.RequestBuyShopItem(7, 1));
        Assert.Equal(GameServer.Server.VIP_TOO_LOW, vipOnly.errorCode);
        BuyVipItemResponse vipShop = Dungeons<BuyVipItemResponse>(() => NetworkFixture.Send(RequestType.BUY_VIP_ITEM, new BuyVipItemParam(Pc.ur_id, 1, 2, 1)));
        Assert.Equal(GameServer.Server.VIP_TOO_LOW, vipShop.errorCode);

        // With 1 gem, both the shop item and the merchant refresh are refused for gems, and the
        // balance stays at 1.
        GiveGems(1);
        Response poor = Dungeons<Response>(() => net.RequestBuyShopItem(2, 1));
        Assert.Equal(GameServer.Server.NOT_ENOUGH_GEMS, poor.errorCode);
        Assert.Equal(GameServer.Server.NOT_ENOUGH_GEMS, Dungeons<SecretItemResponse>(() => net.Refresh_Merchant()).errorCode);
        Assert.Equal(1, Me.Stone);
    }

    [Fact]
    public void LotteryRefusesShortBalances()
    {
        // One gem short of the egg lottery price, and no friend points, so each kind of draw hits
        // its own shortage.
        GiveGems(GameUtils.getEggLottery() - 1);
        Me.FriendPoints = 0;
        int pets = Me.Pets.Count;
        Assert.Equal(GameServer.Server.NOT_ENOUGH_GEMS, Draw("stone").errorCode);
        Assert.Equal(GameServer.Server.NOT_ENOUGH_FRIEND_POINTS, Draw("friendShip").errorCode);
        Assert.Equal(GameServer.Server.NOT_ENOUGH_GEMS, Draw("feast").errorCode);
        Assert.Equal(pets, Me.Pets.Count);
        Assert.Equal(GameUtils.getEggLottery() - 1, Me.Stone);
    }

    [Fact]
    public void AuctionRefusesLowOwnAndUnaffordableBidsAndTheCeilingWins()
    {
        GiveGems(100000);
        // A balance of 1 coin makes any bid in coins unaffordable.
        Me.Coin = 1;
        Pc.ur_coin = 1;
        AuctionListResponse list = Dungeons<AuctionListResponse>(() => net.AuctionShop());
        AuctionDetail byCoin = Array.Find(list.data, a => a.cashType == 1);
        AuctionDetail byGem = Array.Find(list.data, a => a.cashType != 1);

        Assert.Equal(GameServer.Server.AUCTION_COIN_SHORT, Dungeons<RiseAuctionResponse>(() => net.AuctionBuy(byCoin.id, byCoin.floorPrice + byCoin.stepPrice, 1)).errorCode);
        // a first bid is the floor and a step at least (AuctionBuy's rule)
        Assert.Equal(GameServer.Server.AUCTION_PRICE_CHANGED, Dungeons<RiseAuctionResponse>(() => net.AuctionBuy(byGem.id, byGem.floorPrice, byGem.cashType)).errorCode);
        int pets = Me.Pets.Count;
        // A bid at the ceiling wins at once and adds one pet; a second bid at the ceiling is
        // refused because the auction has ended. Gems fall from 100000 by the ceiling price.
        RiseAuctionResponse top = Dungeons<RiseAuctionResponse>(() => net.AuctionBuy(byGem.id, byGem.ceilPrice, byGem.cashType));
        Assert.True(top.data);
        Assert.Equal(pets + 1, Me.Pets.Count);
        Assert.Equal(GameServer.Server.AUCTION_ENDED, Dungeons<RiseAuctionResponse>(() => net.AuctionBuy(byGem.id, byGem.ceilPrice, byGem.cashType)).errorCode);
        Assert.Equal(100000 - byGem.ceilPrice, Pc.ur_stone);
    }

    [Fact]
    public void DragonSoulAndPvpShopsRefuseShortSoulsAndHonour()
    {
        // With no dragon souls, buying item 2 is refused.
        fixture.Server.Shop(Me).DragonSouls = 0;
        DragonSoulShopItemResponse souls = Dungeons<DragonSoulShopItemResponse>(() => NetworkFixture.Send(RequestType.DRAGONSOUL_SHOP_BUY, new DragonSoulShopListParam(Pc.ur_id, 2)));
        Assert.Equal(GameServer.Server.NOT_ENOUGH_DRAGON_SOUL, souls.errorCode);

        PvpRecordOf(Pc.ur_id).Honor = 0;
        int pets = Me.Pets.Count;
        // The PVP shop purchase is sent as raw JSON straight to Server.Handle, and the reply text
        // is checked for the error code.
        string reply = fixture.Server.Handle("{\"type\":" + (int)RequestType.PVP_SHOP_BUY + ",\"param\":{\"ur_id\":" + Pc.ur_id + ",\"values\":[2,1]}}");
        Assert.Contains("\"errorCode\":" + GameServer.Server.NOT_ENOUGH_HONOR, reply);
        Assert.Equal(pets, Me.Pets.Count);
    }
}
