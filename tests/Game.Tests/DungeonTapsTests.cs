using System.Collections.Generic;
using Xunit;

/// <summary>
/// Dungeons, helpers, the fight confirmation and the gem battle, tapped from the main menu as
/// Launch/taps/dungeons.txt taps them.
/// </summary>
public class DungeonTapsTests
{
    /// <summary>
    /// The taps from the main menu to the confirmation of the first floor of the city in that row
    /// (a new player's first tap on a floor asks for the helpers, the second opens them).
    /// </summary>
    private static string[] ToConfirmation(int city)
    {
        return new[]
        {
            "TALVENOPart1Controller OnBtnMainView 4",
            "row TALVENODungeonsListView " + city,
            "row TALVENOSubDungeonsListView 0",
            "row TALVENOSubDungeonsListView 0",
            "row TALVENOHelperListView 0",
        };
    }

    [Fact]
    public void TheConfirmationsOwnOkEntersTheFloorAndTheFightsResultReachesBothSides()
    {
        // the other players lend pets at level 20: a helper strong enough to win floor 1001
        using (TapSession session = new TapSession(server =>
        {
            foreach (GameServer.Player other in server.State.Players.Values)
            {
                other.Pets.ForEach(p => p.Level = 20);
            }
        }))
        {
            session.Play(ToConfirmation(0));
            Assert.Equal(1001, TALVENODataManager.getInstance().mSubDungonesID);
            int power = session.Me.Power;
            int coin = session.Me.Coin;
            int pets = session.Me.Pets.Count;

            session.Play("TALVENOFightConfirmation OnBtnOK");
            session.Until(() => EmptyLoad.str_LoadedLevelName == "Game");
            // GET_BATTLE_INFO took the floor's power
            Assert.Equal(power - 3, session.Me.Power);
            // the auto battle to the match's end, its result screens tapped through, and back in
            // the menu the win screen (WIN_BATTLE) or the loss (DEATH)
            session.Until(() => EmptyLoad.str_LoadedLevelName == "Menu2_" && onApplicationLaunched.networkEngine.httpEngine.pending == 0
                && (UnityEngine.Object.FindObjectOfType(typeof(TALVENOFightWin)) != null || UnityEngine.Object.FindObjectOfType(typeof(TALVENOAdventureFailVIew)) != null));
            List<string> lines = session.Play();
            // the decided match reported once
            Assert.Single(lines.FindAll(l => l == "MatchEnd op=5"));
            if (UnityEngine.Object.FindObjectOfType(typeof(TALVENOFightWin)) != null)
            {
                // won once: the coins of the floor's monsters (10 + 20 + 80 + 30 + 10) and the
                // boss's egg, in the win's reply as on the server (a daily task's reward for the
                // floor may follow), and the player has what the server has
                Assert.Contains(lines, l => l.Contains("\"gainCoin\":150,"));
                Assert.Equal(pets + 1, session.Me.Pets.Count);
            }
            else
            {
                // lost: nothing gained, nothing paid
                Assert.Equal(coin, session.Me.Coin);
                Assert.Equal(pets, session.Me.Pets.Count);
            }
            Assert.Equal(session.Me.Coin, onApplicationLaunched.playerController.ur_coin);
            Assert.Equal(session.Me.Pets.Count, onApplicationLaunched.petController.ownedPetsArray.Count);
        }
    }

    /// <summary>
    /// The floor rows on show: each floor's name with its cost and waves.
    /// </summary>
    private static List<string> Floors()
    {
        List<string> rows = new List<string>();
        TALVENOSubDungeonsListView list = UnityEngine.Object.FindObjectOfType(typeof(TALVENOSubDungeonsListView)) as TALVENOSubDungeonsListView;
        foreach (SQYUIAdventure cell in list.GetComponentsInChildren<SQYUIAdventure>())
        {
            rows.Add(cell.Title + ", " + cell.Activity + ", " + cell.OverTime);
        }
        return rows;
    }

    [Fact]
    public void TheTimedHeavensAndHeroListsShowTheirFloors()
    {
        using (TapSession session = new TapSession())
        {
            // the timed (special) dungeons, as SPECIAL_DUNGONES named them at login
            session.Play("TALVENOPart1Controller OnBtnMainView 6", "row TALVENODungeonsTimeListView 0");
            Assert.Equal(new[] { "Temple Steps, Cost: 5, Waves: 2" }, Floors());
            Assert.Equal(new[] { 3 }, onApplicationLaunched.dungeonsController.getSpecDungoneList().ConvertAll(d => d.dungeons.cityid));
            // the heavens, then the hero dungeons, from the normal list's adventure button
            session.Play("SQYUIController OnBtnBack", "SQYUIController OnBtnBack", "TALVENOPart1Controller OnBtnMainView 4",
                "SQYUIController OnBtnAdventure", "row TALVENOAdventureTJPView 0");
            Assert.Equal(new[] { "First Stair, Cost: 5, Waves: 2" }, Floors());
            session.Play("SQYUIController OnBtnBack", "SQYUIController OnBtnAdventure", "row TALVENOAdventureYXPView 0");
            Assert.Equal(new[] { "Hall Gate, Cost: 5, Waves: 2" }, Floors());
        }
    }

    [Fact]
    public void AClearedFloorIsWonAtOnceForItsFeeThroughTheConfirmationsQuickWin()
    {
        // a player past the tutorial: its floors (up to 5001) cleared on both sides, the next not
        using (TapSession session = new TapSession(TapSession.MonstersFallAtAHit))
        {
            Assert.Equal(5001, session.Me.FinishedFloor);
            Assert.Equal(session.Me.FinishedFloor, onApplicationLaunched.playerController.finishedSubDungonsId);
            int fee = 0;
            Assert.False(onApplicationLaunched.dungeonsController.canYiYangZhi(5002, ref fee));
            // floor 1001 fought once (its monsters fall at a hit), its win screens tapped through,
            // No to the helper's friendship and to the share prompt (hidden, not destroyed)
            session.Play(ToConfirmation(0));
            // (the win screen's tap waits while the fight plays)
            session.Play("TALVENOFightConfirmation OnBtnOK", "TALVENOFightWin OnBtnClose");
            for (int i = 0; i < 20 && UnityEngine.Object.FindObjectOfType(typeof(TALVENOAddFriendView)) == null; i++)
            {
                session.Play("TALVENOFightWin OnBtnClose");
            }
            session.Play("TALVENOAddFriendView OnBtnCancel", "TALVENOAlertView OnBtnCancel", "row TALVENOSubDungeonsListView 0",
                "row TALVENOHelperListView 0");
            int stone = session.Me.Stone;
            List<string> lines = session.Play("TALVENOFightConfirmation OnBtnQuick");
            Assert.Contains("alert: You have " + stone + " gems. Win this floor at once for " + GameUtils.getQuickWinFee() + " gems?", lines);
            // OK on the dialog (not on the hidden prompt): GET_BATTLE_INFO, then QUICK_WIN, with no
            // fight; the win screen
            lines = session.Play("TALVENOAlertView OnBtnOk");
            session.Until(() => UnityEngine.Object.FindObjectOfType(typeof(TALVENOFightWin)) != null
                && onApplicationLaunched.networkEngine.httpEngine.pending == 0);
            Assert.Equal("Menu2_", EmptyLoad.str_LoadedLevelName);
            lines.AddRange(session.Play());
            Assert.Equal(stone - GameUtils.getQuickWinFee(), session.Me.Stone);
            // the floor's coins (a daily task's reward for the floor may follow)
            Assert.Contains(lines, l => l.Contains("\"gainCoin\":150,"));
            Assert.Equal(session.Me.Stone, onApplicationLaunched.playerController.ur_stone);
            Assert.Equal(session.Me.Coin, onApplicationLaunched.playerController.ur_coin);
        }
    }

    [Fact]
    public void AQuickWinsFirstSeenPetIsShowcasedThenTheWinScreensGoOnToTheSharePrompt()
    {
        // floors 5002 and 2001 cleared by a level 4 player; their boss eggs are kinds it has not had:
        // past the level-up (to the last level), the egg hatches on the stage and the pet's
        // information shows; back, and the win screens go on
        using (TapSession session = new TapSession(server =>
        {
            server.StartLevel = 4;
            server.StartFloor = 5002;
        }))
        {
            session.Play("TALVENOPart1Controller OnBtnMainView 4", "row TALVENODungeonsListView 2", "row TALVENOSubDungeonsListView 1",
                "row TALVENOSubDungeonsListView 1", "row TALVENOHelperListView 1");
            session.Play("TALVENOFightConfirmation OnBtnQuick", "TALVENOAlertView OnBtnOk", "TALVENOFightWin OnBtnClose",
                "TALVENOPetInformation OnBtnBack", "TALVENOFightWin OnBtnClose", "TALVENOAddFriendView OnBtnCancel", "TALVENOAlertView OnBtnCancel");
            // the second showcase's view is the first's, moved off the screen until the new egg hatches
            session.Play("SQYUIController OnBtnBack", "row TALVENODungeonsListView 1", "row TALVENOSubDungeonsListView 0",
                "row TALVENOHelperListView 0", "TALVENOFightConfirmation OnBtnQuick", "TALVENOAlertView OnBtnOk",
                "TALVENOPetInformation OnBtnBack", "TALVENOFightWin OnBtnClose", "TALVENOAddFriendView OnBtnCancel", "TALVENOAlertView OnBtnCancel");
            Assert.Contains(session.Me.Pets, p => p.Number == 5);
            Assert.Contains(session.Me.Pets, p => p.Number == 6);
            Assert.Equal(session.Me.Pets.Count, onApplicationLaunched.petController.ownedPetsArray.Count);
            // a floor smashed counts for the story task as a floor won: floors 2001 and 5002 are its
            // two steps; done on both sides, the client has gone on to the next story task
            Assert.Equal(100, session.Server.MainTaskProgress(session.Me, 1));
            Assert.Equal(new[] { 2 }, onApplicationLaunched.mainTaskController.todayMainTaskList.Keys);
        }
    }

    [Fact]
    public void AHelperHeldShowsItsPet()
    {
        using (TapSession session = new TapSession())
        {
            string[] taps = ToConfirmation(0);
            taps[taps.Length - 1] = "hold TALVENOHelperListView 0";
            List<string> lines = session.Play(taps);
            // the pet the first helper (another player, GET_ASSISTANT) lends, on its stage
            Assert.Contains(lines, l => l.StartsWith("screens: ") && l.Contains("TALVENOPetInformation") && l.Contains("OneCharacterShow_nl"));
            List<Player> helpers;
            Assert.True(onApplicationLaunched.playerController.assistantCtrl.getAssistantList(out helpers));
            GameServer.Player lender = session.Server.State.ById(helpers[0].id);
            Assert.Equal(lender.Pets[0].Number, helpers[0].assisPet.petNum);
            Assert.Equal(helpers[0].assisPet.petNum, ShowOne.soInstance.ShowCharacterID);
        }
    }

    [Fact]
    public void ALostHeroFightIsRevivedForGemsOnTheFailedScreenThenGivenUpAndItsRaidersShown()
    {
        // a level 5 player (a revive costs gems from level 5); the hero city's monsters (of level 2
        // and up) outhit and outlast the starter team
        using (TapSession session = new TapSession(server =>
        {
            server.StartLevel = 5;
            OutlastTheStarters(server);
        }))
        {
            // the hero list (the adventure button: the heavens, then the heroes), its first city's
            // first floor
            session.Play("TALVENOPart1Controller OnBtnMainView 4", "SQYUIController OnBtnAdventure", "SQYUIController OnBtnAdventure",
                "row TALVENOAdventureYXPView 0", "row TALVENOSubDungeonsListView 0", "row TALVENOSubDungeonsListView 0", "row TALVENOHelperListView 0");
            Dungeons hero = onApplicationLaunched.dungeonsController.getCommHeroDungoneList()[0].dungeons;
            Assert.Equal(onApplicationLaunched.dungeonsController.getCommSubDungoneList(hero.cityid)[0].floorid, TALVENODataManager.getInstance().mSubDungonesID);
            session.Play("TALVENOFightConfirmation OnBtnOK");
            int stone = session.Me.Stone;
            // the loss: Yes on the failed screen's revive offer (REVIVE), the fight goes on
            session.Play("BanFailedView ButtonMessage Yes");
            Assert.Equal(stone - GameUtils.getRevive(), session.Me.Stone);
            Assert.Equal(session.Me.Stone, onApplicationLaunched.playerController.ur_stone);
            Assert.Equal("Game", EmptyLoad.str_LoadedLevelName);
            // lost again: No on the offer, Yes on the alert that asks to give up (DEATH), the
            // loss screen in the menu; no more gems taken
            session.Play("BanFailedView ButtonMessage No", "BanAlertView ButtonMessage Yes");
            session.Until(() => EmptyLoad.str_LoadedLevelName == "Menu2_" && onApplicationLaunched.networkEngine.httpEngine.pending == 0
                && UnityEngine.Object.FindObjectOfType(typeof(TALVENOAdventureFailVIew)) != null);
            session.Play();
            Assert.Equal(stone - GameUtils.getRevive(), session.Me.Stone);
            Assert.Equal(session.Me.Stone, onApplicationLaunched.playerController.ur_stone);
            // its raiders button (after the menu's scene load): the raiders of the hero city's last
            // floor (CHANLLEGE_TEAM), which no one has won on the server: rows with no player
            session.Play("TALVENOAdventureFailVIew OnBtnRaiders");
            int last = hero.lastfloorid[hero.lastfloorid.Length - 1];
            ChallengeTeam teams = null;
            Assert.True(ChallengeTeamController.getInstance().getChallengeTeam(last, ref teams));
            Assert.All(teams.FinishedTeam, raider => Assert.Equal(0, raider.player_id));
            Assert.True(UserRaidersManager.Instance.transform.position.x < 50);
            Assert.Equal(teams.FinishedTeam.Count, UserRaidersManager.Instance.scroll.GetComponentsInChildren<UserRaidersItem>().Length);
        }
    }

    /// <summary>
    /// Every pet's attack and hp 1 at level 1 and huge at its top level: the monsters above level 1
    /// (from the second wave on) outhit and outlast the player's pets of level 1.
    /// </summary>
    private static void OutlastTheStarters(GameServer.Server server)
    {
        server.Tables.Pets.ForEach(p => { p["minAtt"] = 1; p["minHP"] = 1; p["maxAtt"] = 1000000; p["maxHP"] = 1000000; });
    }

    [Fact]
    public void TheBattleIsPausedItsOptionsTakenAndContinued()
    {
        using (TapSession session = new TapSession())
        {
            session.Play(ToConfirmation(0));
            session.Play("TALVENOFightConfirmation OnBtnOK");
            session.Until(() => EmptyLoad.str_LoadedLevelName == "Game" && Manager.St_Self != null);
            // the pause button, taken while the board waits for a move (the auto battle moves
            // meanwhile): the pause view, the battle waits (Menu)
            for (int i = 0; i < 20 && Manager.St_Self.GetState() != Manager.State.Menu; i++)
            {
                session.Play("GamingUI ParseFunc");
            }
            Assert.Equal(Manager.State.Menu, Manager.St_Self.GetState());
            // the options (Blue): the fast battle taken, closed; then continue (Green): the board
            // waits for a move again
            bool fast = BanGameData.b_BattleAddSpeedEnable;
            session.Play("BanPauseView ButtonMesssage Blue", "BanOptionView ButtonMesssage " + (fast ? "SpeedNormal" : "SpeedAdd"));
            Assert.Equal(!fast, BanGameData.b_BattleAddSpeedEnable);
            session.Play("BanOptionView ButtonMesssage Close", "BanPauseView ButtonMesssage Green");
            session.Until(() => Manager.St_Self.GetState() != Manager.State.Menu);
        }
    }

    [Fact]
    public void AFourthFightInARowStartsWithTheHelpersRenewedOnceEachIsUsed()
    {
        // the pets' attack and hp made 1 at every level (floor 1001's monsters hit for little and
        // fall at a hit), the three other players lend pets of huge attack: each fight is won
        using (TapSession session = new TapSession(TapSession.MonstersFallAtAHit))
        {
            session.Play("TALVENOPart1Controller OnBtnMainView 4", "row TALVENODungeonsListView 0", "row TALVENOSubDungeonsListView 0");
            List<int> taken = new List<int>();
            for (int fight = 1; fight <= 4; fight++)
            {
                // the 4th: every helper used, the floor's first tap asks for the helpers anew, the
                // second opens them renewed
                if (fight == 4)
                {
                    session.Play("row TALVENOSubDungeonsListView 0");
                }
                session.Play("row TALVENOSubDungeonsListView 0", "row TALVENOHelperListView 0", "TALVENOFightConfirmation OnBtnOK");
                taken.Add(TALVENODataManager.getInstance().curFriendHelper.id);
                session.Until(() => EmptyLoad.str_LoadedLevelName == "Game");
                if (fight < 4)
                {
                    // won: the win screen's steps tapped through, then No to the helper's
                    // friendship and to the share prompt
                    session.Until(() => EmptyLoad.str_LoadedLevelName == "Menu2_" && onApplicationLaunched.networkEngine.httpEngine.pending == 0
                        && UnityEngine.Object.FindObjectOfType(typeof(TALVENOFightWin)) != null);
                    for (int i = 0; i < 10 && UnityEngine.Object.FindObjectOfType(typeof(TALVENOAddFriendView)) == null; i++)
                    {
                        session.Play("TALVENOFightWin OnBtnClose");
                    }
                    session.Play("TALVENOAddFriendView OnBtnCancel", "TALVENOAlertView OnBtnCancel");
                }
            }
            // each helper once, then the first again; the floor's power taken on both sides
            Assert.Equal(3, new HashSet<int>(taken.GetRange(0, 3)).Count);
            Assert.Equal(taken[0], taken[3]);
            Assert.Equal(session.Me.Power, onApplicationLaunched.playerController.ur_power);
        }
    }

    [Fact]
    public void ALostFightIsRevivedFreeBelowLevelFive()
    {
        // a level 1 player; the monsters outhit and outlast the starter team as above
        using (TapSession session = new TapSession(OutlastTheStarters))
        {
            session.Play(ToConfirmation(0));
            session.Play("TALVENOFightConfirmation OnBtnOK");
            int stone = session.Me.Stone;
            // the loss: Yes on the failed screen revives at once (no REVIVE sent), no gems taken
            session.Play("BanFailedView ButtonMessage Yes");
            Assert.Null(BanFailedController.Instance.GetCurView());
            Assert.Equal("Game", EmptyLoad.str_LoadedLevelName);
            Assert.Equal(stone, session.Me.Stone);
            Assert.Equal(stone, onApplicationLaunched.playerController.ur_stone);
        }
    }

    [Fact]
    public void AFloorWonShowsItsTeamOnTheCitysRaidersRow()
    {
        // the pets' attack and hp made 1 at every level (floor 1001's monsters hit for little and
        // fall at a hit), the other players lend pets of huge attack: the helper wins
        using (TapSession session = new TapSession(TapSession.MonstersFallAtAHit))
        {
            session.Play(ToConfirmation(0));
            session.Play("TALVENOFightConfirmation OnBtnOK", "fight");
            // the win screen tapped through to the offer to befriend the helper, declined: the floors
            for (int i = 0; i < 20 && UnityEngine.Object.FindObjectOfType(typeof(TALVENOAddFriendView)) == null; i++)
            {
                session.Play("TALVENOFightWin OnBtnClose");
            }
            session.Play("TALVENOAddFriendView OnBtnCancel", "TALVENOAlertView OnBtnCancel");
            // the raiders row after the city's one floor: the teams that won its last floor
            // (CHANLLEGE_TEAM 1001): the player's, first, of most power, of fewest rounds and latest
            session.Play("row TALVENOSubDungeonsListView 1");
            session.Until(() => UserRaidersManager.Instance.scroll.GetComponentsInChildren<UserRaidersItem>().Length == 4);
            List<string> rows = new List<string>();
            foreach (UserRaidersItem row in UserRaidersManager.Instance.scroll.GetComponentsInChildren<UserRaidersItem>())
            {
                rows.Add(row._name.text + ", " + row._round.text);
            }
            ChallengeTeam teams = null;
            Assert.True(ChallengeTeamController.getInstance().getChallengeTeam(1001, ref teams));
            string rounds = ", Rounds: " + teams.FinishedTeam[0].player_battle_round;
            string me = session.Me.Name;
            Assert.Equal(new[] { "First clear: " + me + rounds, "Power: " + me + rounds, "Fewest rounds: " + me + rounds, "Latest: " + me + rounds }, rows);
            // the first row tapped: the team that won, as the server has the player's team
            session.Play("row UserRaidersManager 0");
            List<int> shown = new List<int>();
            foreach (UnityEngine.Transform place in FriendTeamView._fdteam.petPos)
            {
                System.Array.ForEach(place.GetComponentsInChildren<TALVENOPetView>(), v => shown.Add(v.IconID));
            }
            List<int> team = new List<int>(System.Array.FindAll(session.Me.Teams[0].Members, id => id != 0)).ConvertAll(id => session.Me.Pet(id).Number);
            Assert.Equal(team, shown);
        }
    }

    /// <summary>
    /// The texts of the adventure page on show: its titles, boss card and loot rows.
    /// </summary>
    private static List<string> Page()
    {
        List<string> texts = new List<string>();
        foreach (TALVENOScrollView list in UnityEngine.Object.FindObjectsOfType(typeof(TALVENOScrollView)))
        {
            if (list.transform.parent != null && list.transform.parent.name.StartsWith("part2"))
            {
                System.Array.ForEach(list.GetComponentsInChildren<MDSQYText>(), t => texts.Add(t.text));
            }
        }
        return texts;
    }

    [Fact]
    public void ACitysAdventurePagesShowItsBossesAndLootFromTheTables()
    {
        string folder = System.IO.Path.Combine(GameBoot.Root, GameServer.Tables.DEFAULT_RELATIVE_FOLDER);
        List<System.Text.Json.Nodes.JsonObject> bosses = GameServer.Tables.ReadLines(folder, "AdventureBoss").FindAll(b => GameServer.Tables.Int(b, "cityId") == 1);
        System.Text.Json.Nodes.JsonObject timed = GameServer.Tables.ReadLines(folder, "AdventureCommon").Find(b => GameServer.Tables.Int(b, "cityId") == 3);
        using (TapSession session = new TapSession())
        {
            // the first city's adventure row, after its floors and its raiders: its first boss, then
            // the next through the rank button
            session.Play("TALVENOPart1Controller OnBtnMainView 4", "row TALVENODungeonsListView 0");
            session.Play("row TALVENOSubDungeonsListView " + (onApplicationLaunched.dungeonsController.getCommSubDungoneList(1).Count + 1));
            foreach (System.Text.Json.Nodes.JsonObject boss in bosses)
            {
                List<string> page = Page();
                foreach (string field in new[] { "cityName", "floorName", "BossName", "introduce", "itemName1", "itemDescription1" })
                {
                    Assert.Contains(GameServer.Tables.Str(boss, field), page);
                }
                session.Play("SQYUIController OnBtnRank");
            }
            // the timed city's adventure row: its page from the timed table
            session.Play("SQYUIController OnBtnBack", "SQYUIController OnBtnBack", "SQYUIController OnBtnBack",
                "TALVENOPart1Controller OnBtnMainView 6", "row TALVENODungeonsTimeListView 0");
            session.Play("row TALVENOSubDungeonsListView " + (onApplicationLaunched.dungeonsController.getCommSubDungoneList(3).Count + 1));
            Assert.Contains(GameServer.Tables.Str(timed, "floorName"), Page());
            Assert.Contains(GameServer.Tables.Str(timed, "itemName1"), Page());
        }
    }
}
