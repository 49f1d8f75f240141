using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The quick-win and revive jobs through the game's own requests (TALVENONetController and the
/// player bar as the Menu2_ scene holds them, PlayerController.tryToRevive as the failed-battle view calls it) and
/// EventCenter's handling of the replies, against the stand-in server.
/// </summary>
public class BattleRunTests : IClassFixture<NetworkFixture>
{
    private readonly NetworkFixture fixture;
    private readonly TALVENONetController net;
    private readonly Player helper;

    public BattleRunTests(NetworkFixture fixture)
    {
        this.fixture = fixture;
        // The Menu2_ objects the requests go through: the request façade and the player bar it
        // refreshes on every reply.
        if (TALVENONetController.netCtrlInstance == null)
        {
            new GameObject("TALVENONetController").AddComponent<TALVENONetController>();
            new GameObject("PlayerBar").AddComponent<SQYUIPlayer>();
        }
        net = TALVENONetController.netCtrlInstance;
        // Another player is on the server, so GET_ASSISTANT offers a helper.
        fixture.Server.Handle("{\"type\":7,\"uid\":-1,\"param\":{\"mac\":\"helper-" + Guid.NewGuid().ToString("N")
            + "\",\"ur_name\":\"Helper\",\"pet_num\":0}}");
        List<Player> helpers = null;
        onApplicationLaunched.playerController.assistantCtrl.sendAssitantRequest();
        RunFramesUntil(() => onApplicationLaunched.playerController.assistantCtrl.getAssistantList(out helpers));
        helper = helpers[0];
    }

    private static PlayerController Pc
    {
        get { return onApplicationLaunched.playerController; }
    }

    private static void RunFramesUntil(Func<bool> done)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (!done())
        {
            Assert.True(clock.ElapsedMilliseconds < NetworkFixture.TIMEOUT_MS, "no reply");
            EngineHost.Frame(0.02f);
            System.Threading.Thread.Sleep(2);
        }
    }

    /// <summary>
    /// Sends through the Menu2_ request façade and waits, frame by frame, for the reply of type T
    /// it hands to the registered method (as TALVENOPart1Controller's handlers receive them).
    /// </summary>
    private T Exchange<T>(System.Action send) where T : Response
    {
        T got = null;
        TALVENONetController.RespondEnd handler = null;
        handler = obj =>
        {
            if (obj is T)
            {
                got = (T)obj;
                net.DeleteRespondEventMethod(handler);
            }
        };
        net.RegisterRespondMethod(handler);
        send();
        RunFramesUntil(() => got != null);
        return got;
    }

    /// <summary>The player's choices before the fight: floor, first team, helper.</summary>
    private SubDungeons Choose(int floorid)
    {
        DungeonsUI dui = null;
        Dungeons dungeons = null;
        SubDungeons sub = null;
        Assert.NotEqual(-1, onApplicationLaunched.dungeonsController.isAvaliable(floorid, ref dui, ref dungeons, ref sub));
        TALVENODataManager dm = TALVENODataManager.getInstance();
        dm.mDungones = dungeons;
        dm.mSubDungones = sub;
        dm.mSubDungonesID = floorid;
        dm.mPetTeamIndex = 1;
        dm.curFriendHelper = helper;
        dm.mHelperPet = onApplicationLaunched.petController.getPetObject(helper.assisPet);
        return sub;
    }

    private BattleResponse Enter(SubDungeons sub)
    {
        BattleResponse enter = Exchange<BattleResponse>(() => net.RequestEnterDungones(sub, 0));
        Assert.Equal(Response.OK, enter.status);
        return enter;
    }

    [Fact]
    public void ReviveInABattleCostsItsPriceAndAfterGivingUpIsRefused()
    {
        SplashListener battleUi = new SplashListener();
        onApplicationLaunched.eventCenter.registerEvent(DelegateType.HTTP_DELEGATE, EventReceiver.BATTLE_UI, battleUi.Handler);
        try
        {
            foreach (int floorid in new[] { 101, 102 })
            {
                Enter(Choose(floorid));
                int stone = Pc.ur_stone;

                Assert.True(Pc.tryToRevive());
                ReviveResponse revived = battleUi.Wait<ReviveResponse>(r => true);

                Assert.Equal(Response.OK, revived.status);
                Assert.Equal(stone - GameUtils.getRevive(), Pc.ur_stone);
                Assert.Equal(fixture.Server.State.ById(Pc.ur_id).Stone, Pc.ur_stone);
            }

            // Giving up ends the battle: the server refuses a revive and the gems stay.
            NetworkFixture.Send(RequestType.DEATH, new CommonParam(Pc.ur_id));
            int left = Pc.ur_stone;
            Assert.True(Pc.tryToRevive());
            ReviveResponse refused = battleUi.Wait<ReviveResponse>(r => true);
            Assert.Equal(Response.ERROR, refused.status);
            Assert.Equal(left, Pc.ur_stone);

            // Too few gems: nothing is sent.
            Pc.ur_stone = GameUtils.getRevive() - 1;
            Assert.False(Pc.tryToRevive());
            Pc.ur_stone = left;
        }
        finally
        {
            onApplicationLaunched.eventCenter.unRegisterEvent(DelegateType.HTTP_DELEGATE, EventReceiver.BATTLE_UI, battleUi.Handler);
        }
    }
}
