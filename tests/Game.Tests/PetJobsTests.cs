using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The pet jobs through the game's own senders (TALVENONetController, PetDataController,
/// GiftController, SuperEVODataManager) and EventCenter's handlers against the stand-in server:
/// the pet box with its favourites and sorting, teams and team rank, feeding, passive feeding,
/// evolution, super evolution, skills, selling, the box size, the encyclopedia and talents; then
/// the server's refusals, which reach the screen the code routes them to and change nothing.
/// The pets a job works on are given to the player on the server and loaded by GET_PET_LIST, as
/// a lottery or a battle would leave them.
/// </summary>
public class PetJobsTests : IClassFixture<NetworkFixture>
{
    private readonly NetworkFixture fixture;
    private readonly TALVENONetController net;

    public PetJobsTests(NetworkFixture fixture)
    {
        this.fixture = fixture;
        if (TALVENONetController.netCtrlInstance == null || TALVENONetController.netCtrlInstance.gameObject == null
            || !TALVENONetController.netCtrlInstance.gameObject.activeSelf)
        {
            // the Menu2_ scene's net controller: Awake and Start (one frame), then kept out of the
            // frames, as its Update refreshes the player bar of a screen that is not here
            GameObject go = new GameObject("TALVENONetController");
            go.AddComponent<TALVENONetController>();
            EngineHost.Frame(0.02f);
            go.SetActive(false);
        }
        net = TALVENONetController.netCtrlInstance;
    }

    private static PlayerController Pc
    {
        get { return onApplicationLaunched.playerController; }
    }

    private static PetDataController Pets
    {
        get { return onApplicationLaunched.petController; }
    }

    private GameServer.Player Player
    {
        get { return fixture.Server.State.ById(Pc.ur_id); }
    }

    /// <summary>
    /// Items given to the player on the server (pets at a level, or skill books), then the pet list
    /// loaded by the client; their ids.
    /// </summary>
    private int[] Give(int level, params int[] numbers)
    {
        List<int> ids = new List<int>();
        foreach (int number in numbers)
        {
            GameServer.OwnedPet pet = fixture.Server.NewPet(number, level);
            Player.Pets.Add(pet);
            ids.Add(pet.Id);
        }
        Reload();
        return ids.ToArray();
    }

    /// <summary>
    /// GET_PET_LIST and GET_PET_TEAM_INFO as the login sends them, waited for until the client's
    /// box is the server's and its teams hold the new pets.
    /// </summary>
    private void Reload()
    {
        Pet marker = Pets.getPetObjectFromID(Player.Pets[0].Id);
        NetworkFixture.Send(RequestType.GET_PET_LIST, new CommonParam(Pc.ur_id));
        NetworkFixture.Send(RequestType.GET_PET_TEAM_INFO, new CommonParam(Pc.ur_id));
        int leader = Player.Teams.First(t => t.Type == 1).Members[0];
        Stopwatch clock = Stopwatch.StartNew();
        while (true)
        {
            Assert.True(clock.ElapsedMilliseconds < NetworkFixture.TIMEOUT_MS, "the pet list did not load");
            try
            {
                if (Pets.getPetObjectFromID(Player.Pets[0].Id) != marker
                    && Pets.ownedPetsArray.Count + Pets.ownedSkillBookArray.Count == Player.Pets.Count
                    && Player.Pets.All(p => Pets.getPetObjectFromID(p.Id) != null || Pets.getSkillBookFromId(p.Id) != null)
                    && Pets.myTeams[0].getLeader() == Pets.getPetObjectFromID(leader))
                {
                    return;
                }
            }
            catch (InvalidOperationException)
            {
                // the list changed while it was read: it is still loading
            }
            System.Threading.Thread.Sleep(5);
        }
    }

    /// <summary>
    /// Runs send and waits for the reply of type T where EventCenter hands it on for the screens
    /// (EventReceiver.DUNGEONS, where TALVENONetController listens).
    /// </summary>
    private static T Reply<T>(System.Action send) where T : Response
    {
        SplashListener listener = new SplashListener();
        onApplicationLaunched.eventCenter.registerEvent(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, listener.Handler);
        try
        {
            send();
            return listener.Wait<T>(r => true);
        }
        finally
        {
            onApplicationLaunched.eventCenter.unRegisterEvent(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, listener.Handler);
        }
    }

    private static T Ok<T>(System.Action send) where T : Response
    {
        T reply = Reply<T>(send);
        Assert.True(reply.status == Response.OK, typeof(T).Name + " refused: " + reply.errorCode);
        return reply;
    }

    private static T Refused<T>(int errorCode, System.Action send) where T : Response
    {
        T reply = Reply<T>(send);
        Assert.Equal(Response.ERROR, reply.status);
        Assert.Equal(errorCode, reply.errorCode);
        return reply;
    }

    private void Afford(int coin, int stone)
    {
        Player.Coin = Math.Max(Player.Coin, coin);
        Player.Stone = Math.Max(Player.Stone, stone);
    }

    // rules and refusals
    [Fact]
    public void PetsInATeamAreNeitherSoldNorEaten()
    {
        int inTeam = Player.Teams[0].Members[0];
        int[] ids = Give(1, 4);
        int coin = Pc.ur_coin;

        Refused<SellPetResponse>(GameServer.Server.PET_IN_TEAM, () => net.RequestSellPet(new[] { ids[0], inTeam }));
        Refused<PetUpgradeResponse>(GameServer.Server.PET_IN_TEAM, () => Pets.prepareUpgrade(ids[0], new[] { inTeam }, 1));

        Assert.NotNull(Pets.getPetObjectFromID(inTeam));
        Assert.NotNull(Pets.getPetObjectFromID(ids[0]));
        Assert.NotNull(Player.Pet(inTeam));
        Assert.Equal(coin, Pc.ur_coin);
    }

    [Fact]
    public void FeedingWithoutTheCoinIsRefusedAndKeepsTheFood()
    {
        int[] ids = Give(2, 4, 5);
        int saved = Player.Coin;
        Player.Coin = PetData.EAT_COST_PER_LEVEL * 2 - 1;
        try
        {
            Refused<PetUpgradeResponse>(GameServer.Server.NOT_ENOUGH_COIN, () => Pets.prepareUpgrade(ids[0], new[] { ids[1] }, 1));
        }
        finally
        {
            Player.Coin = saved;
        }
        Assert.Equal(2, Pets.getPetObjectFromID(ids[0]).level);
        Assert.NotNull(Pets.getPetObjectFromID(ids[1]));
        Assert.NotNull(Player.Pet(ids[1]));
    }

    [Fact]
    public void AFullPetBoxOrTooFewGemsIsNotExtended()
    {
        int box = Pc.ur_petBox;
        int saved = Player.PetBox;
        Player.PetBox = GameServer.Server.MAX_PET_BOX;
        try
        {
            Refused<ExtendBoxResponse>(GameServer.Server.PET_BOX_FULL, () => net.RequestExtendPetBoxNumber());
        }
        finally
        {
            Player.PetBox = saved;
        }
        int stone = Player.Stone;
        Player.Stone = GameUtils.getExtendPetBox() - 1;
        try
        {
            Refused<ExtendBoxResponse>(GameServer.Server.NOT_ENOUGH_STONE, () => net.RequestExtendPetBoxNumber());
        }
        finally
        {
            Player.Stone = stone;
        }
        Assert.Equal(box, Pc.ur_petBox);
        Assert.Equal(saved, Player.PetBox);
    }

    [Fact]
    public void EvolutionNeedsMaxLevelAndTheTablesMaterials()
    {
        int[] low = Give(1, 1);
        int[] mats = Give(1, 5, 4);
        List<PetData> needed;
        List<Pet> found;
        Assert.Equal((int)EVOSTATUS.EVOSTATUS_BASIC, PetData.evolutionStatus(Pets.getPetObjectFromID(low[0]), out needed, out found));

        Refused<PetEvolutionResponse>(GameServer.Server.CANNOT_EVOLVE, () => net.RequestEvolution(low[0], mats));
        int[] top = Give(10, 1);
        Refused<PetEvolutionResponse>(GameServer.Server.WRONG_MATERIAL, () => net.RequestEvolution(top[0], mats));
        Assert.NotNull(Pets.getPetObjectFromID(top[0]));
        Assert.All(mats, id => Assert.NotNull(Player.Pet(id)));
    }

    [Fact]
    public void SkillsNeedAFreeSlotAndABookOfTheirOwnChain()
    {
        int[] pets = Give(1, 4);
        int[] books = Give(1, 3001, 3003, 3003);
        Afford(1000, 0);
        Ok<SkillLearnResponse>(() => net.RequestStudySkill(pets[0], books[0]));

        Refused<SkillLearnResponse>(GameServer.Server.NO_FREE_SLOT, () => net.RequestStudySkill(pets[0], books[1]));
        Refused<SkillUpgradeResponse>(GameServer.Server.WRONG_MATERIAL, () => net.RequestUpgradeSkill(pets[0], new[] { books[2] }));

        Assert.Equal(3001, Pets.getPetObjectFromID(pets[0]).skills.Single().d);
        Assert.NotNull(Pets.getSkillBookFromId(books[1]));
        Assert.NotNull(Pets.getSkillBookFromId(books[2]));
    }

    [Fact]
    public void TalentsFollowTheirTreeAndTheirMaxLevel()
    {
        Player.GiftPoints = 5;
        Player.Gifts = "";
        Pc.totalGiftPoint = 5;

        Refused<CommonResponse>(GameServer.Server.GIFTSCANNTLEARN, () => net.RequestStudyGift(2));
        for (int i = 0; i < 3; i++)
        {
            Ok<CommonResponse>(() => net.RequestStudyGift(1));
        }
        Refused<CommonResponse>(GameServer.Server.GIFTSREACHMAXLEVEL, () => net.RequestStudyGift(1));
        Refused<CommonResponse>(GameServer.Server.GIFTSNOTEXIST, () => net.RequestStudyGift(99));

        Assert.Equal(3, Pc.giftController.getGift(1).level);
        Assert.Equal(2, Pc.totalGiftPoint);
        Assert.Equal(2, Player.GiftPoints);
    }

    [Fact]
    public void ATeamOfPetsNotOwnedIsRefused()
    {
        GameServer.Team first = Player.Teams.First(t => t.Type == 1);
        int[] before = (int[])first.Members.Clone();
        int rank = Pets.myTeams[0].rank;

        Refused<CommonResponse>(GameServer.Server.NOT_OWNED, () => net.RequestChangeTeam(first.Id, 1, new[] { before[0], 999999, 0, 0, 0 }, 10));

        Assert.Equal(before, first.Members);
        Assert.Equal(rank, Pets.myTeams[0].rank);
    }
}
