using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>
/// Social and PVP (Part 5, mail, feedback, recruit, Kakao, Facebook, ranking, the arena, friend
/// contests and revenge) played by taps from the main menu, as Launch/taps/social.txt plays them.
/// </summary>
public class SocialTapsTests
{
    [Fact]
    public void FriendsAreAcceptedRefusedShownAndRemoved()
    {
        // three players ask the new player to be friends
        using (TapSession s = new TapSession(server => server.Applies = 3))
        {
            List<string> lines = s.Play("SQYUIController OnBtnPartWithIndex 4",
                "row FriendCtrl cs_menuList 1",
                "AddFriendItemCtrl OnBtnAgree",
                "AddFriendItemCtrl OnBtnAgree",
                "AddFriendItemCtrl OnBtnRefuse",
                "FriendCtrl onBack",
                "row FriendCtrl cs_menuList 0");
            Assert.Equal(2, s.Me.Friends.Count);
            Assert.Equal(2, UnityEngine.Object.FindObjectsOfType(typeof(FriendItemCtrl)).Length);
            List<FriendList> friends;
            onApplicationLaunched.playerController.friendCtrl.getFriendList(out friends);
            Assert.Equal(s.Me.Friends.OrderBy(id => id), friends.Select(f => f.ur_id).OrderBy(id => id));

            // each friend's card shows the friend and the captain of the friend's team
            foreach (int row in new[] { 0, 1 })
            {
                s.Play("row FriendCtrl scrView " + row);
                FriendDetailView card = (FriendDetailView)UnityEngine.Object.FindObjectOfType(typeof(FriendDetailView));
                FriendList shown = friends.Single(f => f.ur_name == card.lab_name.text);
                Assert.Equal("LV." + shown.ur_level, card.lab_level.text);
                s.Play("FriendDetailView OnBtnCancel");
            }

            s.Play("row FriendCtrl scrView 0", "FriendDetailView OnBtnRemove");
            Assert.Single(s.Me.Friends);
            onApplicationLaunched.playerController.friendCtrl.getFriendList(out friends);
            Assert.Equal(s.Me.Friends.Single(), friends.Single().ur_id);
            Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(FriendDetailView)));
        }
    }

    [Fact]
    public void MailIsReadAnsweredAndDeletedAndTheBadgeCounts()
    {
        // two players write to the new player
        using (TapSession s = new TapSession(server => server.Applies = 2))
        {
            int[] writers = s.Server.MailOf(s.Me.Id).Select(m => m.send_id).ToArray();
            Assert.Equal(2, writers.Length);
            s.Play("SQYUIController OnBtnPartWithIndex 4");
            Assert.Equal("2", MailBadge().lab_num.text);

            // the newest read: its text in the dialog, read on the server, one left unread
            List<string> lines = s.Play("row FriendCtrl cs_menuList 2", "row FriendCtrl scrView 0");
            GameServer.MailDto first = s.Server.MailOf(s.Me.Id)[0];
            Assert.Contains("alert: " + first.message, lines);
            Assert.Equal(1, first.read_status);
            Assert.Equal("1", MailBadge().lab_num.text);

            // the reply: empty, refused; written, it reaches the writer
            lines = s.Play("TALVENOAlertView OnBtnOk", "EditAlertView OnBtnOk");
            Assert.Contains(lines, l => l.StartsWith("alert: ") && l.Contains(StringsController.GetString((int)DialogLabel.MailLabel.NOTCONTENT)));
            Assert.Empty(s.Server.MailOf(first.send_id));
            s.Play("TALVENOAlertView OnBtnOk", "type Thank you!", "EditAlertView OnBtnOk", "TALVENOAlertView OnBtnOk");
            GameServer.MailDto reply = s.Server.MailOf(first.send_id).Single();
            Assert.Equal("Thank you!", reply.message);
            Assert.Equal(s.Me.Id, reply.send_id);

            // both deleted: the unread one on the server, the read one on the device, where it
            // stays deleted when the list comes again
            s.Play("DeleteInfo OnBtnDelete", "MailItemCtrl OnBtnDelete", "MailItemCtrl OnBtnDelete");
            Assert.Equal(new[] { first.id }, s.Server.MailOf(s.Me.Id).Select(m => m.id));
            s.Play("FriendCtrl onBack", "row FriendCtrl cs_menuList 2");
            Assert.Empty(onApplicationLaunched.mailController.getAllMail(0));
            Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(MailItemCtrl)).Cast<MailItemCtrl>().Where(m => m.transform.position.x < 100));
        }
    }

    private static TALVENOFriendMenuViewCell MailBadge()
    {
        return UnityEngine.Object.FindObjectsOfType(typeof(TALVENOFriendMenuViewCell)).Cast<TALVENOFriendMenuViewCell>().Single(c => c.menuIndex == 2);
    }

    /// <summary>
    /// Level 20 with the extended team opens the arena.
    /// </summary>
    private static TapSession Arena()
    {
        return new TapSession(server =>
        {
            server.StartLevel = 20;
            server.StartTeams = 5;
        });
    }

    /// <summary>
    /// The arena entered and its guided first fight fought.
    /// </summary>
    private static void TheGuidedFight(TapSession s)
    {
        s.Play("TALVENOPart1Controller OnBtnMainView 2", "PVPPrimary OnClicked 1", "PVPReady OnClicked 12", "fight", "PVPCalcView OnBtnClick 3");
        Assert.Equal(1, s.Server.PvpOf(s.Me.Id).Fights);
    }

    private static GameServer.Player Other(TapSession s, string name)
    {
        return s.Server.State.Players.Values.First(p => p.Name == name);
    }

    [Fact]
    public void FriendContestAndRevengeAreFoughtInGameAndScored()
    {
        using (TapSession s = Arena())
        {
            // two friends (as the friend screen's acceptance makes them)
            foreach (string name in new[] { "Player 1", "Player 2" })
            {
                Other(s, name).Friends.Add(s.Me.Id);
                s.Me.Friends.Add(Other(s, name).Id);
            }
            TheGuidedFight(s);

            // a contest with one of the two friends listed, fought to its end in "Game"
            int coin = s.Me.Coin;
            int points = s.Me.FriendPoints;
            s.Play("PVPPrimary OnClicked 5");
            Assert.Equal(2, PVPDataManager.Instance.contestInfo.friend.Count);
            List<string> lines = s.Play("row PVPContest list 0", "TeamDetailInfo Clicked 1", "PVPReady OnClicked 12", "fight");
            Assert.Contains("scene Game", lines);
            Assert.NotNull(UnityEngine.Object.FindObjectOfType(typeof(PVPCalcView)));
            PVPCalcData calc = PVPDataManager.Instance.calcInfo;
            Assert.Equal(EPVPBattleType.Friend, calc.type);
            Assert.Equal(coin - GameServer.Server.CONTEST_COIN, s.Me.Coin);
            Assert.Equal(s.Me.Coin, onApplicationLaunched.playerController.ur_coin);
            Assert.Equal(points + (calc.win ? GameServer.Server.CONTEST_WIN_POINTS : 0), s.Me.FriendPoints);
            s.Play("PVPCalcView OnBtnClick 3");

            // the third player attacks and wins (the two friends are far above in score, so the
            // player is the one found); the report's revenge fought to its end
            foreach (string name in new[] { "Player 1", "Player 2" })
            {
                s.Server.Handle("{\"type\":" + GameServer.Server.PVP_BASE_INFO + ",\"param\":{\"ur_id\":" + Other(s, name).Id + ",\"values\":[1,100,1]}}");
                s.Server.PvpOf(Other(s, name).Id).Score = 1000;
            }
            int attacker = Other(s, "Player 3").Id;
            System.Text.Json.Nodes.JsonNode found = System.Text.Json.Nodes.JsonNode.Parse(s.Server.Handle("{\"type\":" + GameServer.Server.PVP_SEARCH_INFO
                + ",\"param\":{\"ur_id\":" + attacker + ",\"values\":[1]}}"))["data"]["search"];
            Assert.Equal(s.Me.Id, (int)found["otherID"]);
            int attack = (int)found["GUID"];
            s.Server.Handle("{\"type\":" + GameServer.Server.PVP_CALC_INFO + ",\"param\":{\"ur_id\":" + attacker + ",\"values\":[" + s.Me.Id + "," + attack + ",1]}}");
            lines = s.Play("PVPPrimary OnClicked 4", "PVPInfoItem ClickRevenge", "PVPReady OnClicked 12", "fight");
            Assert.Contains("scene Game", lines);
            calc = PVPDataManager.Instance.calcInfo;
            Assert.Equal(EPVPBattleType.Revenge, calc.type);
            GameServer.PvpReportDto report = s.Server.PvpOf(s.Me.Id).Reports.Single(r => r.GUID == attack);
            PVPInformationItemData shown = PVPSaveInformation.Instance.information.Single(i => i.GUID == attack);
            Assert.Equal((int)shown.state, report.state);
            Assert.Equal(calc.win, shown.state == EPVPInfoItemState.RevengeWin);
            Assert.Equal(s.Server.PvpOf(s.Me.Id).Score, PVPDataManager.Instance.baseInfo.score);
            s.Play("PVPCalcView OnBtnClick 3");
        }
    }
}
