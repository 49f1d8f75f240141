/*
 * Drives rewards, friends' gifts, activities and world messages through the game's request senders
 * and EventCenter against the server owned by NetworkFixture, then checks both the reply the game
 * read and the server's own record of the player. Each test gets a new NetworkFixture that Dispose
 * tears down. Exchange listens on one receiver around a send and waits for the reply; Direct feeds
 * the request JSON straight to the server and parses the answer without EventCenter; RegisterOther
 * and OtherSends write raw JSON to act as other players.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// <summary>
/// The reward inbox and the gifts between friends (RewardView), the activities (ExcessDataManager),
/// the bulletin, notices and world messages through the game's own senders and EventCenter against the
/// stand-in server; and the rules the server keeps for them.
/// </summary>
public class EventJobsTests : IDisposable
{
    // a server, game and player of its own for each test: the tests change the one player's
    // coins, items, ranks and rewards, so none may start from what a sibling left
    private readonly NetworkFixture fixture = new NetworkFixture();

    public void Dispose()
    {
        fixture.Dispose();
    }

    private static PlayerController Pc
    {
        get { return onApplicationLaunched.playerController; }
    }

    private static int PetCount
    {
        get { return onApplicationLaunched.petController.ownedPetsArray.Count; }
    }

    private GameServer.Player ServerPlayer()
    {
        // Looks up the server's record of the player by the id the client holds, failing the test
        // if the server has no such player.
        GameServer.Player player = fixture.Server.State.ById(Pc.ur_id);
        Assert.NotNull(player);
        return player;
    }

    /// <summary>
    /// Waits for the next reply of type T handed to receiver after send ran.
    /// </summary>
    private static T Exchange<T>(EventReceiver receiver, System.Action send) where T : Response
    {
        SplashListener listener = new SplashListener();
        // The listener is registered before send runs so a fast reply cannot be missed, and
        // unregistered in finally even when Wait fails, so no later reply reaches a stale handler;
        // the predicate r => true takes the first reply of type T.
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

    /// <summary>
    /// A request as the game builds it, answered by the server and read as the game reads it (for
    /// refusals EventCenter passes on to no screen).
    /// </summary>
    private Response Direct(RequestType type, object param)
    {
        Request request = RequestFactory.instanceHttpRequest(type, param);
        // request.Type lets ResponseFactory pick the response class; the reply never passes
        // through EventCenter, so no listener or screen sees it.
        return ResponseFactory.HandleResponse(request.Type, fixture.Server.Handle(request.toJson()));
    }

    private int RegisterOther(string name)
    {
        // A Guid in "N" form gives each call its own mac and so a new account; the name goes into
        // the JSON as is, so it must hold no quote or backslash.
        JsonNode reply = JsonNode.Parse(fixture.Server.Handle("{\"type\":" + (int)RequestType.REGISTER_NEW_ACCOUNT
            + ",\"param\":{\"mac\":\"" + Guid.NewGuid().ToString("N") + "\",\"ur_name\":\"" + name + "\"}}"));
        return (int)reply["data"]["ur_id"];
    }

    private int OtherSends(RequestType type, int uid, string param)
    {
        // param is pasted after ur_id inside the param object, so it must start with a comma, e.g.
        // ",\"value\":" + id; the result is OK on success and otherwise the server's errorCode.
        JsonNode reply = JsonNode.Parse(fixture.Server.Handle("{\"type\":" + (int)type + ",\"param\":{\"ur_id\":" + uid + param + "}}"));
        return (int)reply["status"] == Response.OK ? Response.OK : (int)reply["errorCode"];
    }

    private static void RunFramesUntil(Func<bool> done)
    {
        Stopwatch clock = Stopwatch.StartNew();
        // Each pass advances the engine by 0.02 seconds so queued callbacks run, then sleeps 2 ms;
        // the test fails once TIMEOUT_MS elapses without done() turning true.
        while (!done())
        {
            Assert.True(clock.ElapsedMilliseconds < NetworkFixture.TIMEOUT_MS, "no reply");
            EngineHost.Frame(0.02f);
            System.Threading.Thread.Sleep(2);
        }
    }

    private static uName Gift(uReward kind, int id)
    {
        Assert.NotNull(kind);
        // Yields null when the reward kind holds no gift with that id.
        return Array.Find(kind.gifts, g => g.id == id);
    }

    [Fact]
    public void AGiftIsClaimedOnceAndOnlyWhenReached()
    {
        GameServer.Player player = ServerPlayer();
        // Raising the level to at least 30 makes the level-30 reward reachable.
        player.Level = Math.Max(player.Level, 30);
        // A live RewardView gives the REWARDVIEW receiver a screen while replies arrive; it is
        // destroyed in finally.
        RewardView view = new GameObject("RewardView").AddComponent<RewardView>();
        try
        {
            GetRewardResp first = Exchange<GetRewardResp>(EventReceiver.REWARDVIEW, () => NetworkFixture.Send(RequestType.GET_LEVEL_REWARD, new RequestWithOneInt(30)));
            Assert.Equal(Response.OK, first.status);
            // A second claim of the same level is ALREADY_TAKEN, level 990 is NOT_REACHED and
            // level 15 is BAD_PARAMETER; these are all read through Direct, so no screen sees
            // them.
            Assert.Equal(GameServer.Server.ALREADY_TAKEN, Direct(RequestType.GET_LEVEL_REWARD, new RequestWithOneInt(30)).errorCode);
            Assert.Equal(GameServer.Server.NOT_REACHED, Direct(RequestType.GET_LEVEL_REWARD, new RequestWithOneInt(990)).errorCode);
            Assert.Equal(GameServer.Server.BAD_PARAMETER, Direct(RequestType.GET_LEVEL_REWARD, new RequestWithOneInt(15)).errorCode);
            // a login day not yet reached: the refusal has no flag, so it is read as a plain Response
            Response early = Exchange<Response>(EventReceiver.REWARDVIEW, () => NetworkFixture.Send(RequestType.GET_DAILY_REWARD, new RequestWithOneInt(player.TotalDay + 1)));
            Assert.Equal(GameServer.Server.NOT_REACHED, early.errorCode);
            GetSystemRewardResponse unknown = Exchange<GetSystemRewardResponse>(EventReceiver.REWARDVIEW, () => NetworkFixture.Send(RequestType.GET_SYSTEM_REWARD, new RequestWithOneInt(-5)));
            Assert.Equal(GameServer.Server.BAD_PARAMETER, unknown.errorCode);

            int coins = Pc.ur_coin;
            // The server grants a system reward of 50 coins and returns its id, which is then
            // claimed once through the game.
            int id = fixture.Server.GiveSystemReward(player, 50, 0, null);
            Assert.Equal(Response.OK, Exchange<GetSystemRewardResponse>(EventReceiver.REWARDVIEW, () => NetworkFixture.Send(RequestType.GET_SYSTEM_REWARD, new RequestWithOneInt(id))).status);
            Assert.Equal(GameServer.Server.ALREADY_TAKEN, Direct(RequestType.GET_SYSTEM_REWARD, new RequestWithOneInt(id)).errorCode);
            // The claim must raise the client's coins by exactly 50, match the server's coin count
            // and leave the pet counts equal on both sides.
            Assert.Equal(coins + 50, Pc.ur_coin);
            Assert.Equal(player.Coin, Pc.ur_coin);
            Assert.Equal(player.Pets.Count, PetCount);
        }
        finally
        {
            UnityEngine.Object.Destroy(view.gameObject);
        }
    }

    [Fact]
    public void FriendsGiftsAreRefusedTwiceADayAndToStrangers()
    {
        GameServer.Player player = ServerPlayer();
        int anna = RegisterOther("Anna");
        int stranger = RegisterOther("Stranger");
        // Friendship is written into both players' server records, since gifts are checked against
        // the friend lists.
        player.Friends.Add(anna);
        fixture.Server.State.ById(anna).Friends.Add(player.Id);
        // With no gift sent yet, both looking up and accepting are refused.
        Assert.Equal(GameServer.Server.NO_GIFT_WAITING, Direct(RequestType.LOOKUP_GIFT, new RequestOnlyWithPlayerID()).errorCode);
        Assert.Equal(GameServer.Server.NO_GIFT_WAITING, Direct(RequestType.ACCEPT_GIFT, new RequestOnlyWithPlayerID()).errorCode);
        Assert.Equal(Response.OK, OtherSends(RequestType.PRESENT_AS_A_GIFT, anna, ",\"value\":" + player.Id));
        // A second gift from the same friend on the same day is refused, and gifts between
        // non-friends are refused whichever side sends.
        Assert.Equal(GameServer.Server.GIFT_SENT_TODAY, OtherSends(RequestType.PRESENT_AS_A_GIFT, anna, ",\"value\":" + player.Id));
        Assert.Equal(GameServer.Server.NOT_A_FRIEND, OtherSends(RequestType.PRESENT_AS_A_GIFT, stranger, ",\"value\":" + player.Id));
        Assert.Equal(GameServer.Server.NOT_A_FRIEND, Direct(RequestType.PRESENT_AS_A_GIFT, new RequestWithOneInt(stranger)).errorCode);
    }

    [Fact]
    public void AnEventNotRunningIsNotListedAndRefused()
    {
        GameServer.Server server = fixture.Server;
        // The running events are shared server state; finally puts the wish back and removes the
        // compote so the set ends as it began.
        server.RunningEvents.Remove(GameServer.Server.EVENT_WISH);
        try
        {
            ActivtyContentsResponse contents = (ActivtyContentsResponse)Direct(RequestType.ACTIVITY_CONTENTS, new RequestOnlyWithPlayerID());
            // With the wish removed, only the activities 2 and 3 are listed, and the wish state
            // reads false.
            Assert.Equal(new int[] { 2, 3 }, contents.data);
            WishStateResponse wish = (WishStateResponse)Direct(RequestType.WISH_STATE, new RequestOnlyWithPlayerID());
            Assert.False(wish.data.state);
            Assert.Equal(GameServer.Server.EVENT_NOT_RUNNING, Direct(RequestType.AWARD_RESULT, new RequestOnlyWithPlayerID()).errorCode);
            Assert.Equal(GameServer.Server.EVENT_NOT_RUNNING, Direct(RequestType.COMPOTE_STATE, new RequestOnlyWithPlayerID()).errorCode);
            Assert.Equal(GameServer.Server.EVENT_NOT_RUNNING, Direct(RequestType.COMPOTE_PRIZE, new RequestOnlyWithPlayerID()).errorCode);

            // the compote, once it runs: a pet once a day, added by EventCenter
            server.RunningEvents.Add(GameServer.Server.EVENT_COMPOTE);
            Assert.Equal(Response.OK, Direct(RequestType.COMPOTE_STATE, new RequestOnlyWithPlayerID()).status);
            int pets = PetCount;
            // The compote prize arrives through EventCenter, which adds the pet, so the count
            // grows by one; a second claim is ALREADY_TAKEN.
            CompotePrizeResponse compote = Exchange<CompotePrizeResponse>(EventReceiver.EXCESS, () => NetworkFixture.Send(RequestType.COMPOTE_PRIZE, new RequestOnlyWithPlayerID()));
            Assert.Equal(Response.OK, compote.status);
            Assert.Equal(pets + 1, PetCount);
            Assert.Equal(GameServer.Server.ALREADY_TAKEN, Direct(RequestType.COMPOTE_PRIZE, new RequestOnlyWithPlayerID()).errorCode);
        }
        finally
        {
            server.RunningEvents.Add(GameServer.Server.EVENT_WISH);
            server.RunningEvents.Remove(GameServer.Server.EVENT_COMPOTE);
        }
    }

    [Fact]
    public void WorldMessagesReachTheirController()
    {
        GameServer.Server server = fixture.Server;
        // Two messages are seeded straight into server state and cleared in finally.
        server.State.WorldMessages.Add(new GameServer.WorldMessageDto { ur_id = 1, ur_name = "Anna", msg = "hello", time = 1 });
        server.State.WorldMessages.Add(new GameServer.WorldMessageDto { ur_id = 2, ur_name = "Bert", msg = "hi", time = 2 });
        try
        {
            onApplicationLaunched.worldMsgController.tryToUpdateWorldMsg();
            // The count is read under a lock on the list, as the reply is applied while frames
            // run; once both messages arrive, index 1 holds "hi", so the seeded order is kept.
            RunFramesUntil(() => { lock (onApplicationLaunched.worldMsgController.worldMessages) { return onApplicationLaunched.worldMsgController.worldMessages.Count == 2; } });
            Assert.Equal("hi", onApplicationLaunched.worldMsgController.worldMessages[1].msg);
        }
        finally
        {
            server.State.WorldMessages.Clear();
        }
    }
}
