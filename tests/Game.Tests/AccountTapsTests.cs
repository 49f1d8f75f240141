using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Account, options and the rest, played as Launch/taps/account.txt plays them: the server list on
/// the login screen, the resource download, binding and unbinding a platform account, the options,
/// help, credits and links, quitting by the back key, and a fight resumed after the app was killed.
/// </summary>
public class AccountTapsTests
{
    /// <summary>
    /// The title of a root row of Part 6 (its Name index).
    /// </summary>
    private static string Row(int name)
    {
        return GameObject.Find(name.ToString()).transform.GetChild(0).GetComponent<MDSQYText>().text;
    }

    /// <summary>
    /// The text of the alert on show, once there is one.
    /// </summary>
    private static string Alert(TapSession session)
    {
        session.Until(() => UnityEngine.Object.FindObjectOfType(typeof(TALVENOAlertView)) != null);
        Component view = (Component)UnityEngine.Object.FindObjectOfType(typeof(TALVENOAlertView));
        return view.transform.Find("lab_Message").GetComponent<BanTextView>().targetString;
    }

    [Fact]
    public void TheServerListOffersEachPartitionAndThePlayerPlaysOnTheOneChosen()
    {
        using (TapSession session = new TapSession(server => Launch.Player.Partition = "Partition 2"))
        {
            PartitionServerController servers = PartitionServerController.getInstance();
            Assert.Equal(new[] { "Partition 1", "Partition 2" }, servers.serverList.ConvertAll(s => s.name).ToArray());
            Assert.Equal("Partition 2", servers.curServer.name);
            Assert.Equal("Partition 2", servers.lastServerList[0].name);
            Assert.Equal(session.Server.Url, servers.curServer.url);
            Assert.Equal(onApplicationLaunched.playerController.ur_name, session.Me.Name);
            // the login downloaded the partition's config files from its cdn
            string cdn = Path.Combine(session.Server.Tables.Folder, GameServer.Server.CDN_FOLDER);
            Assert.Equal(File.ReadAllText(Path.Combine(cdn, "task_data.txt")),
                File.ReadAllText(ConfigController.getInstance().getConfigFile(ConfigController.FILE_TASK_DATA)));
            Assert.Equal(File.ReadAllText(Path.Combine(cdn, "main_task_data.txt")), File.ReadAllText(ConfigController.getInstance().getConfigFile(1)));
        }
    }

    [Fact]
    public void WithoutItsCdnTheDownloadFailsAndThePlayerStaysOnTheLoginScreen()
    {
        using (TapSession session = new TapSession(server => server.Cdn = "http://127.0.0.1:" + NetworkFixture.FreePort() + "/cdn/", false))
        {
            Assert.Equal(StringsController.GetString(162), Alert(session));
            session.Play("TALVENOAlertView OnBtnOk");
            Assert.Null(SQYUIController.uiCtrlInstance);
            string cdn = Path.Combine(session.Server.Tables.Folder, GameServer.Server.CDN_FOLDER);
            string tasks = ConfigController.getInstance().getConfigFile(ConfigController.FILE_TASK_DATA);
            Assert.NotEqual(File.ReadAllText(Path.Combine(cdn, "task_data.txt")), File.Exists(tasks) ? File.ReadAllText(tasks) : null);
        }
    }

    [Fact]
    public void APlatformAccountIsBoundFromPartSixAndUnboundByItsRow()
    {
        using (TapSession session = new TapSession())
        {
            session.Play("SQYUIController OnBtnPartWithIndex 5", "TALVENOPart6Controller OnClickIndex 0", "row TALVENOPart6Controller 0");
            // the sign-in stays "not signed in": nothing is bound
            BindThirdPartAccountController signIn = (BindThirdPartAccountController)UnityEngine.Object.FindObjectOfType(typeof(BindThirdPartAccountController));
            Assert.NotNull(signIn);
            Assert.Null(session.Me.Account);
            // the platform's answer, once its account is signed in (the test's own call)
            signIn.sinaWeiBoDidLogIn("weibo-7");
            Assert.Equal(StringsController.GetString(120), Alert(session));
            session.Play("TALVENOAlertView OnBtnOk");
            Assert.Equal("weibo-7", session.Me.Account);
            AccountData saved = AccountManager.getInstance().loadAccountInfo();
            Assert.True(saved.hasBind);
            Assert.Equal("weibo-7", saved.AccountUniqueId);

            // the first row now signs the platform account out and switches the notifications
            Assert.Equal(StringsController.GetString(2230), Row(0));
            session.Play("TALVENOPart6Controller OnClickIndex 0");
            saved = AccountManager.getInstance().loadAccountInfo();
            Assert.Equal(AccountData.GUEST_LOGIN, saved.LoginType);
            Assert.False(saved.hasBind);
            Assert.Equal(StringsController.GetString(2231), Row(0));
            Assert.Equal(0, SharedPrefs.getInstance().loadAndroidPrefs(true).notificationStatus);
        }
    }

    [Fact]
    public void TheOptionsSwitchSpeedAndTouchAndKeepThem()
    {
        using (TapSession session = new TapSession())
        {
            Assert.False(BanGameData.b_BattleAddSpeedEnable);
            Assert.True(BanGameData.b_UseTouchOrGravity);
            session.Play("SQYUIController OnBtnPartWithIndex 5", "TALVENOPart6Controller OnClickIndex 4",
                "BanOptionView ButtonMesssage SpeedAdd", "BanOptionView ButtonMesssage TouchGuan");
            BanOptionView view = (BanOptionView)UnityEngine.Object.FindObjectOfType(typeof(BanOptionView));
            Assert.True(view.go_SpeedAdd.transform.GetChild(0).renderer.enabled);
            Assert.False(view.go_SpeedNormal.transform.GetChild(0).renderer.enabled);
            Assert.Equal(1, PlayerPrefs.GetInt("BattleAddSpeedEnable", -1));
            Assert.Equal(0, PlayerPrefs.GetInt("UseTouchOrGravity", -1));
            session.Play("BanOptionView ButtonMesssage Close");
            Assert.False(BanOptionController.IsInShow());
        }
    }

    [Fact]
    public void HelpOpensTheLinksAndShowsTheVersionCreditsNoticeGuidesAndPrivileges()
    {
        using (TapSession session = new TapSession())
        {
            session.Play("SQYUIController OnBtnPartWithIndex 5", "TALVENOPart6Controller OnClickIndex 5");
            Assert.Contains("OpenURL http://forum.examplestudio.example", session.Play("row TALVENOPart6Controller 0"));
            Assert.Contains("OpenURL https://twitter.com/examplestudio", session.Play("row TALVENOPart6Controller 1"));
            Assert.Contains("OpenURL https://www.facebook.com/examplestudio", session.Play("row TALVENOPart6Controller 2"));
            TALVENOScrollView links = Part6Index6.getInstance().GetScrollList(0);
            int version = TALVENOPart6Controller.getInstance().RewardChildName.Length;
            Assert.Equal(StringsController.GetString(2215) + "1.1", links.GetObjUseIndex(version).transform.GetChild(0).GetComponent<MDSQYText>().text);

            session.Play("TALVENOPart6Controller OnBack", "TALVENOPart6Controller OnClickIndex 8");
            TALVENOScrollView credits = Part6Index10.getInstance().GetScrollList(0);
            Assert.Equal(StringsController.GetString(2021), credits.GetObjUseIndex(9).transform.GetChild(2).GetComponent<MDSQYText>().text);

            session.Play("TALVENOPart6Controller OnBack", "TALVENOPart6Controller OnClickIndex 2");
            Assert.Equal(onApplicationLaunched.noticeController.notice_login,
                Part6Index2.getInstance().GetObj().transform.Find("BanTextView").GetComponent<BanTextView>().targetString);

            // the raiders guide: a row for each guide of the raiders table
            session.Play("TALVENOPart6Controller OnBack", "TALVENOPart6Controller OnClickIndex 6");
            TALVENOGameRaidersView raiders = (TALVENOGameRaidersView)UnityEngine.Object.FindObjectOfType(typeof(TALVENOGameRaidersView));
            Assert.Equal(File.ReadAllLines(Path.Combine(session.Server.Tables.Folder, "raider.txt")).Length, raiders.RaidersList.Count);

            // the privileges: the month card's reward
            session.Play("TALVENOPart6Controller OnBack", "TALVENOPart6Controller OnClickIndex 1");
            Assert.NotNull(UnityEngine.Object.FindObjectOfType(typeof(TALVENOMonthlyRewardEventView)));
        }
    }

    [Fact]
    public void TheBackKeyAsksAndNoStaysAndYesQuitsAfterALoggedInSession()
    {
        using (TapSession session = new TapSession())
        {
            // the tutorial left (its own way out): the back key asks only after it
            UserGuide.getInstance().escapeUserGuide();
            bool quit = false;
            System.Action heard = () => quit = true;
            EngineHost.QuitRequested += heard;
            try
            {
                session.Play("Announcement OnBtnOk", "key Escape");
                Assert.True(BanQuitController.IsExist());
                session.Play("BanAlertView ButtonMessage No");
                Assert.False(quit);
                session.Until(() => !BanQuitController.IsExist());
                session.Play("key Escape", "BanAlertView ButtonMessage Yes");
                Assert.True(quit);
                // the session logged in before it ended: the next start reports no crash
                Assert.Equal(bool.TrueString, File.ReadAllText(DeviceInfo.getDocumentPath("crash")));
                Assert.Equal(0, session.Me.Crashes);
            }
            finally
            {
                EngineHost.QuitRequested -= heard;
            }
        }
    }

    [Fact]
    public void ARefusedNameIsTypedAgainOnTheRegisterScreenAndRegisters()
    {
        // the name typed first is refused (a sensitive word); the alert answered, another name
        // typed in the field, ENTER_NAME tapped again
        using (TapSession s = new TapSession(server =>
        {
            Launch.Player.Name = "Rudecat";
            Launch.Taps.Load(new[] { "TALVENOAlertView OnBtnOk", "type Kind Cat", "RegisterController OnButtonClick 0" });
        }))
        {
            Assert.Equal("Kind Cat", s.Me.Name);
            Assert.Equal(s.Me.Name, onApplicationLaunched.playerController.ur_name);
        }
    }

    [Fact]
    public void AFightLeftWhenTheAppWasKilledIsResumedOnOkAndReportedForItsFloorAndHelper()
    {
        using (TapSession s = new TapSession(TapSession.MonstersFallAtAHit))
        {
            s.Play("TALVENOPart1Controller OnBtnMainView 4", "row TALVENODungeonsListView 0", "row TALVENOSubDungeonsListView 0",
                "row TALVENOSubDungeonsListView 0", "row TALVENOHelperListView 0", "TALVENOFightConfirmation OnBtnOK");
            // killed while the fight's first match is cleared (empty cells on the board)
            s.Until(() => EmptyLoad.str_LoadedLevelName == "Game" && Manager.St_Self != null && Manager.St_Self.data != null
                && System.Array.IndexOf(Manager.St_Self.GetData(), -1) >= 0);
            Player helper = TALVENODataManager.getInstance().curFriendHelper;
            int points = s.Me.FriendPoints;
            int coin = s.Me.Coin;
            s.Restart();
            Assert.False(onApplicationLaunched.hasLoggedIn);
            // OK: the saved board, the player logged in under it, the auto battle to the win, and
            // the menu reports it for the floor and the helper (friend points)
            List<string> lines = s.Play("TALVENOAlertView OnBtnOk", "fight");
            Assert.Contains("fight: floor 1001, helper " + helper.id + " " + helper.name, lines);
            s.Until(() => UnityEngine.Object.FindObjectOfType(typeof(TALVENOFightWin)) != null && onApplicationLaunched.networkEngine.httpEngine.pending == 0);
            Assert.True(s.Me.Coin > coin);
            Assert.True(s.Me.FriendPoints > points);
            Assert.Equal(s.Me.Coin, onApplicationLaunched.playerController.ur_coin);
            Assert.Equal(s.Me.Pets.Count, onApplicationLaunched.petController.ownedPetsArray.Count);
            Assert.False(GameUtils.isBattleNeedRecovery());
        }
    }

    [Fact]
    public void AServerThatNeedsANewerAppShowsItsTextAndOkDownloadsFromItsLink()
    {
        using (TapSession s = new TapSession())
        {
            // the server updated while the app was away: its next start is told to download the new app
            s.Server.UpdateVersion = NoticeController.NOTICE_VERSION + 1;
            s.Restart();
            List<string> lines = s.Play("TALVENOAlertView OnBtnOk");
            System.Text.Json.Nodes.JsonObject update = s.Server.Tables.Updates[0];
            Assert.Contains("alert: " + GameServer.Tables.Str(update, "text"), lines);
            Assert.Contains(lines, l => l.Contains("downloadNewApp") && l.Contains(GameServer.Tables.Str(update, "url")));
            Assert.False(onApplicationLaunched.hasLoggedIn);
        }
    }

    [Fact]
    public void StaminaComesBackOnTheClientsTickAndTheServerCountsTheSame()
    {
        using (TapSession s = new TapSession())
        {
            PlayerController pc = onApplicationLaunched.playerController;
            int full = pc.levelController.getCurrentPower(pc.ur_level);
            // the player left two points short, a second before the next point: the next start
            // counts down that second (DragonTimer) and the bar shows the point
            s.Me.Power = full - 2;
            s.Me.PowerTime = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() - DragonTimer.TENMINUTE_EVENT + 2;
            s.Restart();
            Assert.Equal(full - 2, onApplicationLaunched.playerController.ur_power);
            s.Until(() => onApplicationLaunched.playerController.ur_power == full - 1);
            // a floor paid (a known player: its first tap on the floor opens the helpers): both sides count the point the same
            s.Play("TALVENOPart1Controller OnBtnMainView 4", "row TALVENODungeonsListView 0", "row TALVENOSubDungeonsListView 0",
                "row TALVENOHelperListView 0", "TALVENOFightConfirmation OnBtnOK");
            s.Until(() => EmptyLoad.str_LoadedLevelName == "Game");
            Assert.Equal(s.Me.Power, onApplicationLaunched.playerController.ur_power);
            Assert.True(s.Me.Power < full - 1);
        }
    }
}
