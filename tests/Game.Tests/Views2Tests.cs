/*
 * Feeds server responses by hand to the level reward manager, the VIP shop controller and the aim
 * panel, and checks the lists, counts and player values they derive. PlayerFixture supplies the
 * player they read and write. The managers are shared instances, so the listener added to the
 * reward manager is removed in finally.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The reward, shop and login-chain views and managers, driven as the menu and EventCenter drive
/// them.
/// </summary>
[Collection("engine")]
public class Views2Tests : IClassFixture<PlayerFixture>
{
    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            EngineHost.Frame(0.05f);
        }
    }

    static NewLevelRewardData Reward(int lv, int st)
    {
        NewLevelRewardData data = new NewLevelRewardData();
        data.lv = lv;
        data.st = st;
        return data;
    }

    [Fact]
    public void LevelRewardsCountOnlyReachedAndUntakenAndAClaimTakesOne()
    {
        // At level 10, the rewards for levels 3, 5 and 10 are reached and the one for level 20 is
        // not.
        onApplicationLaunched.playerController.ur_level = 10;
        NewLevelRewardManager manager = NewLevelRewardManager.getInstance();
        List<int> told = new List<int>();
        NewLevelRewardManager.NewRewardComing listener = delegate(int count) { told.Add(count); };
        manager.isComing += listener;
        try
        {
            NewLevelRewardResponse list = new NewLevelRewardResponse();
            list.data = new NewLevelRewardData[] { Reward(20, 0), Reward(5, 0), Reward(10, 0), Reward(3, 1) };
            // The list arrives as 20, 5, 10, 3 and is kept sorted by level as 3, 5, 10, 20.
            manager.handleHttpResponse(list);
            Assert.Equal(new[] { 3, 5, 10, 20 }, manager.levelRewardList.ConvertAll(r => r.lv).ToArray());

            // The list already told the listener 2: levels 5 and 10 are reached and untaken, 3 has
            // st 1, and 20 is above level 10. Claiming 5 then tells it 1.
            Request claim = new Request(RequestType.RECEIVE_NEW_LEVEL_REWARD, 0, 1, new RequestWithOneInt(5));
            manager.handleReceiveHttpResponse(claim, new ReceiveNewLevelRewardResponse());
            Assert.Equal(new[] { 2, 1 }, told.ToArray());

            ReceiveNewLevelRewardResponse refused = new ReceiveNewLevelRewardResponse();
            refused.status = Response.ERROR;
            // A response with ERROR status leaves level 10 unclaimed, so one reward stays
            // receivable.
            manager.handleReceiveHttpResponse(new Request(RequestType.RECEIVE_NEW_LEVEL_REWARD, 0, 1, new RequestWithOneInt(10)), refused);
            Assert.Equal(1, manager.countReceivable());
        }
        finally
        {
            manager.isComing -= listener;
        }
    }

    [Fact]
    public void VipShopOpensTheTiersThePlayersVipReachesAndNotBought()
    {
        ShopMenuResponse menu = new ShopMenuResponse();
        menu.data = new ShopMenuData();
        // VIP 2 (the shop menu's bar and flags); tier 1: a pet for 30 gems and a book for 40;
        // tier 2 bought already; tier 3 too high
        menu.data.p = new int[] { 2, 2, 6, 1, 1, 1, 1, 2, 30, 0, 1, 3001, 40, 0, 2, 5, 50, 1, 3, 2, 60, 0 };
        VipShopController shop = VipShopController.getInstance();
        // The menu is split into pet tiers and skill book tiers. Each tier's show flag marks
        // whether it is open to the player.
        shop.fullfillVipShopItem(menu);

        Assert.Equal(3, shop.ShowItemMonster.Count);
        Assert.Equal(new short[] { 1, 0, 0 }, shop.ShowItemMonster.ConvertAll(t => t.show).ToArray());
        Assert.Equal(30, shop.ShowItemMonster[0].OneItem[0].stone);
        Assert.Single(shop.ShowItemSkillbook);
        Assert.Equal(3001, shop.ShowItemSkillbook[0].OneItem[0].monster.number);

        BuyVipItemResponse bought = new BuyVipItemResponse();
        bought.data = new OwnedVipItem();
        bought.data.stone = 12;
        // A successful purchase writes the gem total from the response into the player's ur_stone.
        shop.buyItemSuccess(bought);
        Assert.Equal(12, onApplicationLaunched.playerController.ur_stone);
    }

    [Fact]
    public void AimPanelShowsThePlayersAimsAndReportsItsButtons()
    {
        AimInfo aims = new AimInfo();
        aims.friendTs = 7;
        aims.maxNP = 120;
        onApplicationLaunched.playerController.aimInfo = aims;
        List<MDAlertBehaviour> told = new List<MDAlertBehaviour>();
        // The panel takes friendTs and maxNP from the player's aimInfo and reports show, OK and
        // hide to its listener in order.
        AimInfoUI panel = AimInfoUI.CreateAimInfoUI();
        panel.myAlertViewBehaviour += delegate(MDAlertBehaviour ab, MDBaseAlertView view) { told.Add(ab); };
        panel.showView();
        Frames(10);
        panel.OnBtnOk();
        panel.hiddenView();
        Frames(10);

        Assert.Equal(7, panel.friendTs);
        Assert.Equal(120, panel.maxNP);
        Assert.Equal(new[] { MDAlertBehaviour.VIEW_WILL_SHOW, MDAlertBehaviour.VIEW_DID_SHOW, MDAlertBehaviour.CLICK_OK,
            MDAlertBehaviour.VIEW_WILL_HIDDEN, MDAlertBehaviour.VIEW_DID_HIDDEN }, told.ToArray());
    }
}
