using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>
/// Tasks, rewards and events tapped from the main menu as Launch/taps/tasks.txt taps them: the
/// login popups, the tutorial, tasks, day mission, inbox, sign-in, new-level rewards, activities
/// and bulletin; after each claim the client shows what the server gave.
/// </summary>
public class TaskTapsTests
{
    private static PlayerController Pc
    {
        get { return onApplicationLaunched.playerController; }
    }

    /// <summary>
    /// The client's coins and gems are the server's.
    /// </summary>
    private static void Agree(TapSession s)
    {
        Assert.Equal(s.Me.Coin, Pc.ur_coin);
        Assert.Equal(s.Me.Stone, Pc.ur_stone);
    }

    [Fact]
    public void TheLoginPopupsComeInOrderAndEachIsTappedAwayOnce()
    {
        using (TapSession s = new TapSession())
        {
            int coins = Pc.ur_coin;
            List<string> lines = s.Play("Announcement OnBtnOk", "AimInfoUI OnBtnOk");
            // the continuous-day reward, paid on both sides
            Assert.Contains(lines, l => l.Contains("TALVENODailyRewardView"));
            Assert.True(Pc.ur_coin > coins);
            Agree(s);
            // the bundle on sale today (the limitedtime table), then the month card's view, once:
            // its OK closes it and asks for nothing more; the bundle's confirmation ends the chain
            lines = s.Play("TALVENODailyRewardView OnBtnOk", "TALVENOLimitedTimeEventView OnBtnOk", "TALVENOMonthlyRewardEventView OnBtnOk",
                "LimitedTimeConfirmDialog OnBtnOk");
            Assert.Equal("0.99", onApplicationLaunched.shopController.mLimitedTimeBundle.new_price);
            Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(TALVENOMonthlyRewardEventView)));
            Assert.Single(lines, l => l.Contains("ResponseMonthlyReward callback2"));
            Assert.DoesNotContain(lines, l => l.Contains("ResponseMonthlyReward callback1"));
            Agree(s);
        }
    }

    [Fact]
    public void TheTutorialGoesOnFromTheStepUserGuideSaved()
    {
        using (TapSession s = new TapSession(server => server.StartHelp = 0))
        {
            // registered: UserGuide saved HS_RegistorEnd; the menu took it and moved the guide on
            Assert.Equal(TALVENO_HELP_STATE.HS_DungonsUINew1, TALVENOHelpManager.self.helpIndex);
            Assert.Equal((int)TALVENO_HELP_STATE.HS_DungonsUINew1, UserGuide.getInstance(false).data.curStep);
            Assert.True(TALVENOHelpManager.self.needShowHelp());
            Assert.Equal(0, s.Me.Help);
        }
    }

    [Fact]
    public void DayMissionPrizesAreClaimedDayByDay()
    {
        using (TapSession s = new TapSession())
        {
            // three days of logins
            s.Me.TotalDay = 3;
            int pets = onApplicationLaunched.petController.ownedPetsArray.Count;
            s.Play("TALVENOPart1Controller OnBtnMainView 15", "DayMissionItem GetPrize", "RewardWindow Close",
                "DayMissionManager requestGetPrize 2", "RewardWindow Close", "DayMissionManager requestGetPrize 3", "RewardWindow Close");
            foreach (int day in new int[] { 1, 2, 3 })
            {
                Assert.Equal((int)EDayMissionType.AlreadyGet, DayMissionDataManager.MissionData[day].state);
            }
            Agree(s);
            Assert.Equal(pets + 1, onApplicationLaunched.petController.ownedPetsArray.Count);
            Assert.Equal(s.Me.Pets.Count, onApplicationLaunched.petController.ownedPetsArray.Count);
        }
    }

    [Fact]
    public void TheRewardOfALevelReachedIsClaimedFromTheList()
    {
        using (TapSession s = new TapSession(server => server.StartLevel = 5))
        {
            int pets = onApplicationLaunched.petController.ownedPetsArray.Count;
            s.Play("TALVENOPart1Controller OnBtnMainView 20", "NewlevelRewardItem onButtonClick");
            NewLevelRewardData reward = NewLevelRewardManager.getInstance().levelRewardList[0];
            Assert.Equal(5, reward.lv);
            Assert.Equal(1, reward.st);
            Agree(s);
            Assert.Equal(pets + 1, onApplicationLaunched.petController.ownedPetsArray.Count);
            Assert.Equal(s.Me.Pets.Count, onApplicationLaunched.petController.ownedPetsArray.Count);
        }
    }

    [Fact]
    public void TheNoticeAndTheBulletinShowTheServersEntries()
    {
        using (TapSession s = new TapSession())
        {
            // the login's notice is the server's
            Assert.Equal(s.Server.State.Notices[0].content, NoticeController.getInstance().notice_login);
            List<string> lines = s.Play("Announcement OnBtnOk", "TALVENOPart1Controller OnBtnMainView 14", "BulletinJump OnClickItem 0");
            BulletinJump board = (BulletinJump)UnityEngine.Object.FindObjectOfType(typeof(BulletinJump));
            Assert.Equal(s.Server.Bulletins.Count, board.items.Count);
            Assert.Equal(EBulletinJumpType.Shop, board.items[1].type);
            // the first is a link to a page of the server
            Assert.Contains("OpenURL " + s.Server.Url + "news", lines);
        }
    }

    /// <summary>
    /// The wishes left today as the server answers the wheel's WISH_STATE.
    /// </summary>
    private static int WishesLeft(TapSession s)
    {
        Request state = RequestFactory.instanceHttpRequest(RequestType.WISH_STATE, new RequestOnlyWithPlayerID());
        return ((WishStateResponse)ResponseFactory.HandleResponse(state.Type, s.Server.Handle(state.toJson()))).data.count;
    }

    [Fact]
    public void TheActivitiesGiveWhatTheirViewsShow()
    {
        // the convention's morning window open all day
        using (TapSession s = new TapSession(server => { server.AmStart = 0; server.AmEnd = 24; }))
        {
            ExcessDataManager excess = ExcessDataManager.Instance;
            // the day's wishes in a row: their gems paid and the gems won, the wishes left, on both sides
            s.Play("TALVENOPart1Controller OnBtnMainView 16");
            ExcessManager activities = (ExcessManager)UnityEngine.Object.FindObjectOfType(typeof(ExcessManager));
            for (int left = GameServer.Server.WISHES_PER_DAY - 1; left >= 0; left--)
            {
                s.Play("WishManager OnButtonClicked 1", "RewardWindow Close");
                Agree(s);
                Assert.Equal(left, excess.wishCurrRemainCount);
                Assert.Equal(left, WishesLeft(s));
                // the wheel stays open while wishes are left; after the last the activities' list is back
                Assert.Equal(left > 0, activities.current is WishManager);
            }
            // the blessing (a pet), then the convention (power)
            int pets = onApplicationLaunched.petController.ownedPetsArray.Count;
            s.Play("ExcessManager OnClickItem 1", "BlessingManager GetPrize");
            Assert.True(excess.blessingState.used);
            Assert.Equal(pets + 1, onApplicationLaunched.petController.ownedPetsArray.Count);
            Assert.Equal(s.Me.Pets.Count, onApplicationLaunched.petController.ownedPetsArray.Count);
            s.Play("ExcessManager CloseExcessView", "ExcessManager OnClickItem 2", "ConventionManager GetPrize");
            Assert.Equal(GameServer.Server.CONVENTION_POWER, excess.conventionPrize.value);
            Assert.Equal(s.Me.Power, Pc.ur_power);
        }
    }

    [Fact]
    public void TheInboxsLevelDayAndSystemGiftsAreClaimedByTheirTaps()
    {
        using (TapSession s = new TapSession(server => server.StartLevel = 20))
        {
            int pets = onApplicationLaunched.petController.ownedPetsArray.Count;
            s.Play("TALVENOPart1Controller OnBtnMainView 0");
            RewardView inbox = (RewardView)UnityEngine.Object.FindObjectOfType(typeof(RewardView));
            // levels 10 and 20, the first login day, the operators' gift
            Assert.Equal(new int[] { 3, 3, 4, 5 }, inbox.Gifts.ConvertAll(g => g.Key.type).ToArray());
            s.Play("RewardView OnBtnGift 0", "RewardView OnBtnGift 1", "RewardView OnBtnGift 2", "RewardView OnBtnGift 3");
            Assert.All(inbox.Gifts, g => Assert.Equal(1, g.Value.isGetten));
            Agree(s);
            Assert.Equal(s.Me.FriendPoints, Pc.ur_fvalue);
            Assert.Equal(s.Me.Pets.Count, onApplicationLaunched.petController.ownedPetsArray.Count);
            Assert.Equal(pets + 4, onApplicationLaunched.petController.ownedPetsArray.Count);
        }
    }

    [Fact]
    public void TheMissionViewShowsTheDaysTasksAndTheStoryTask()
    {
        using (TapSession s = new TapSession())
        {
            // the first tutorial done (ur_help 1): the tasks count
            Assert.True(UserGuide.getInstance(false).data.curStep >= 300);
            s.Play("TALVENOPart1Controller OnBtnMainView 8", "Mission OnBtnIndex 0");
            Assert.NotNull(UnityEngine.Object.FindObjectOfType(typeof(TALVENOMissionView)));
            Assert.Equal(3, onApplicationLaunched.taskController.todayTaskList.Count);
            Assert.Equal(s.Server.TaskScore(s.Me), onApplicationLaunched.taskController.totalScore);
            // back to the menu (the tasks' view moves off), the first story task not done yet
            s.Play("SQYUIController OnBtnBack", "Mission OnBtnIndex 1");
            SecretMission story = (SecretMission)UnityEngine.Object.FindObjectOfType(typeof(SecretMission));
            Assert.Equal(s.Server.MainTaskProgress(s.Me, story.task.MainTaskId), story.progress);
        }
    }

    [Fact]
    public void TheSignInPrizeOfAMilestoneDayIsTakenOnce()
    {
        using (TapSession s = new TapSession())
        {
            // the first login day is a milestone: its prize, a pet
            int pets = onApplicationLaunched.petController.ownedPetsArray.Count;
            s.Play("TALVENOPart1Controller DailyRewardViewDelegate 9", "QQDailyRewardView OnBtnOk");
            Assert.Equal(pets + 1, onApplicationLaunched.petController.ownedPetsArray.Count);
            Assert.Equal(s.Me.Pets.Count, onApplicationLaunched.petController.ownedPetsArray.Count);
            Agree(s);
            // opened again the same day: taken already, the view closes with nothing to claim
            s.Play("TALVENOPart1Controller DailyRewardViewDelegate 9");
            Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(QQDailyRewardView)));
            Assert.Equal(pets + 1, onApplicationLaunched.petController.ownedPetsArray.Count);
        }
    }

    [Fact]
    public void AFriendsGiftIsAcceptedAndOneIsSentBack()
    {
        using (TapSession s = new TapSession())
        {
            // a player of the server is the player's friend, and sends the day's gift
            GameServer.Player friend = s.Server.State.ById(s.Me.Id - 1);
            s.Me.Friends.Add(friend.Id);
            friend.Friends.Add(s.Me.Id);
            s.Server.Handle("{\"type\":" + (int)RequestType.PRESENT_AS_A_GIFT + ",\"param\":{\"ur_id\":" + friend.Id + ",\"value\":" + s.Me.Id + "}}");
            int bottles = Pc.ur_battery1;
            s.Play("TALVENOPart1Controller OnBtnMainView 0", "RewardView OnBtnFriendPanel", "RewardView AcceptGifts",
                "RewardView PresentGift " + friend.Id);
            Assert.Equal(bottles + 1, Pc.ur_battery1);
            Assert.Equal(s.Me.Batteries[0], Pc.ur_battery1);
            // the gift sent back waits for the friend
            Assert.Contains("\"status\":0", s.Server.Handle("{\"type\":" + (int)RequestType.LOOKUP_GIFT + ",\"param\":{\"ur_id\":" + friend.Id + "}}"));
        }
    }

    [Fact]
    public void TheMonthCardsGemsReachBothSidesOnceADay()
    {
        using (TapSession s = new TapSession())
        {
            // a card paid for (the test's own call, on both sides)
            s.Server.GiveMonthCard(s.Me, 30);
            long now = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            Pc.monthCard = new MonthCard(new long[] { now, now + 30 * 86400, 0 });
            s.Play("Announcement OnBtnOk", "AimInfoUI OnBtnOk");
            int afterAddUp = Pc.ur_stone;
            s.Play("TALVENODailyRewardView OnBtnOk", "TALVENOLimitedTimeEventView OnBtnOk", "TALVENOMonthlyRewardEventView OnBtnOk");
            Assert.Equal(afterAddUp + GameServer.Server.MONTH_CARD_GEMS, Pc.ur_stone);
            Agree(s);
        }
    }

    [Fact]
    public void AFloorWonAdvancesTheDayAndStoryTasksAndTheTierIsClaimed()
    {
        // the pets' attack and hp made 1 (floor 1001's monsters fall at a hit), the other players
        // lend pets of huge attack: the floor is won
        using (TapSession s = new TapSession(TapSession.MonstersFallAtAHit))
        {
            s.Play("TALVENOPart1Controller OnBtnMainView 4", "row TALVENODungeonsListView 0", "row TALVENOSubDungeonsListView 0",
                "row TALVENOSubDungeonsListView 0", "row TALVENOHelperListView 0", "TALVENOFightConfirmation OnBtnOK", "fight");
            s.Until(() => onApplicationLaunched.networkEngine.httpEngine.pending == 0
                && UnityEngine.Object.FindObjectOfType(typeof(TALVENOFightWin)) != null);
            s.Play();
            // the day's "clear a floor" task counted; its score passed the first tier, which the
            // client claimed (GETTASKREWARD); the story task's first step is half of task 1
            Assert.Equal(1, s.Me.TaskProgress[1]);
            Assert.Equal(s.Server.TaskScore(s.Me), onApplicationLaunched.taskController.totalScore);
            Assert.True(TaskRewardController.getInstance().taskRewardList.Exists(t => t.gottenBefore && t.score <= onApplicationLaunched.taskController.totalScore));
            Assert.Equal(50, s.Server.MainTaskProgress(s.Me, 1));
            Assert.Equal(50, onApplicationLaunched.mainTaskController.todayMainTaskList[1].totalProgress);
            Agree(s);
        }
    }

    /// <summary>
    /// The object the tutorial's hand is on.
    /// </summary>
    private static string Hand()
    {
        return BanHelpTool.Active() && BanHelpTool.Instance.Target != null ? BanHelpTool.Instance.Target.name : null;
    }

    [Fact]
    public void TheTutorialIsTappedWhereTheHandPointsToItsEnd()
    {
        using (TapSession s = new TapSession(server => server.StartHelp = 0))
        {
            // the new player has the pet chosen on the register screen only, as the guide expects
            Assert.Single(onApplicationLaunched.petController.ownedPetsArray);
            int power = Pc.ur_power;
            // the main view's dungeons, the hand's city and floor, a helper, OK: the guide's own
            // easy fight on the first floor (UserGuide.HeroTrial, the server not asked), the floor's
            // power paid; won (the player taps its win screen), the boss's egg hatched
            s.Play("hand tap", "hand OnBtnHelp", "hand OnBtnHelp", "row TALVENOHelperListView 0", "TALVENOFightConfirmation OnBtnOK");
            Assert.Equal(1001, TALVENODataManager.getInstance().mSubDungonesID);
            Assert.Equal(power - 3, Pc.ur_power);
            // Part 2's button, its team cell, the team's second place, the box's pet where the
            // hand is (the egg's), the adventure button, the dungeons, city 2's floor: the second
            // fight, its win screen; Part 2's button, its feeding cell, the pet to feed, its
            // select, the add-material, the material (the second fight's first pet), the box's
            // OK, the feeding's OK (Launch/taps/tutorial.txt)
            s.Play("fight", "hand tap", "hand tap", "TALVENOPetTeamEController OnBtnSelectPet 1", "hand tap", "hand tap",
                "hand tap", "hand OnBtnHelp", "hand OnBtnHelp", "row TALVENOHelperListView 0", "TALVENOFightConfirmation OnBtnOK");
            Assert.Equal(2001, TALVENODataManager.getInstance().mSubDungonesID);
            Assert.Equal(2, onApplicationLaunched.petController.ownedPetsArray.Count);
            s.Play("fight", "hand tap", "hand tap", "hand tap", "hand tap", "hand tap", "hand tap", "hand tap", "hand tap");
            // fed (UserGuide's reply, the server not asked): of the second fight's two pets, the
            // material eaten; the other is the evolution's
            Assert.Equal(3, onApplicationLaunched.petController.ownedPetsArray.Count);
            s.Until(() => TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_WillEvolution);
            // the evolution: Part 2's button, its evolution cell, the fed pet, its select, OK
            int evolves = onApplicationLaunched.petController.ownedPetsArray.Cast<Pet>().Min(p => p.id);
            s.Play("hand tap", "hand tap", "hand tap", "hand tap", "hand tap");
            s.Until(() => TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_EvolutionEnd);
            Assert.Null(onApplicationLaunched.petController.getPetObjectFromID(evolves));
            // the team's rank (Part 2's button, its team cell), the third fight (city 5), its win
            // screen; the talents (the top bar's XQ button, the hand's gift, its learn: a point the
            // guide's fights gave)
            s.Play("hand tap", "hand tap", "hand tap", "hand tap", "hand OnBtnHelp", "hand OnBtnHelp", "row TALVENOHelperListView 0",
                "TALVENOFightConfirmation OnBtnOK");
            Assert.Equal(5001, TALVENODataManager.getInstance().mSubDungonesID);
            s.Play("fight", "hand tap", "hand tap");
            int points = Pc.totalGiftPoint;
            s.Play("hand tap");
            Assert.Equal(points - 1, Pc.totalGiftPoint);
            Assert.Equal(1, Pc.giftController.getGift(TALVENOTalentInfoView.FIRST_GIFT).level);
            Assert.Equal(0, s.Me.Help);
            // the egg: Part 4's button, the stone egg, its draw (a real one, for gems), the
            // machine's lever: the tutorial's end, told to the server, whose pets the client takes
            s.Play("hand tap", "TALVENOPart4Controller OnClickIndex 2", "LotterBtnIndex onBtnDwon", "SlotMachine StartRotate");
            Assert.Equal(TALVENO_HELP_STATE.H2S_Lottery_End, TALVENOHelpManager.self.helpIndex);
            s.Until(() => s.Me.Help == 1);
            s.Until(() => onApplicationLaunched.petController.ownedPetsArray.Count == s.Me.Pets.Count);
            Assert.Equal(s.Me.Pets.Select(p => p.Id).OrderBy(id => id),
                onApplicationLaunched.petController.ownedPetsArray.Cast<Pet>().Select(p => p.id).OrderBy(id => id));
            Assert.Equal(s.Me.Stone, Pc.ur_stone);
        }
    }
}
