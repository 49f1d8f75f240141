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
                "AddFriendItemCtrl OnBtnRefuse",
                "AddFriendItemCtrl OnBtnAgree",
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
            int[] writers = s.Server.MailOf(s.Me.Id).Where(m => m.system == 0).Select(m => m.send_id).ToArray();
            Assert.Equal(2, writers.Length);
            s.Play("SQYUIController OnBtnPartWithIndex 4");
            Assert.Equal("2", MailBadge().lab_num.text);
            Assert.Equal("1", MailBadge(3).lab_num.text);

            // the newest read: its text in the dialog, read on the server, one left unread
            List<string> lines = s.Play("row FriendCtrl cs_menuList 2", "row FriendCtrl scrView 0");
            GameServer.MailDto first = s.Server.MailOf(s.Me.Id)[0];
            Assert.Contains("alert: " + first.message, lines);
            Assert.Equal(1, first.read_status);
            Assert.Equal("1", MailBadge().lab_num.text);

            // the reply: empty, refused; written, it reaches the writer
            lines = s.Play("TALVENOAlertView OnBtnOk", "EditAlertView OnBtnOk");
            Assert.Contains(lines, l => l.StartsWith("alert: ") && l.Contains(StringsController.GetString((int)DialogLabel.MailLabel.NOTCONTENT)));
            Assert.DoesNotContain(s.Server.MailOf(first.send_id), m => m.system == 0);
            s.Play("TALVENOAlertView OnBtnOk", "type Thank you!", "EditAlertView OnBtnOk", "TALVENOAlertView OnBtnOk");
            GameServer.MailDto reply = s.Server.MailOf(first.send_id).Single(m => m.system == 0);
            Assert.Equal("Thank you!", reply.message);
            Assert.Equal(s.Me.Id, reply.send_id);

            // both deleted: the unread one on the server, the read one on the device, where it
            // stays deleted when the list comes again
            s.Play("DeleteInfo OnBtnDelete", "MailItemCtrl OnBtnDelete", "MailItemCtrl OnBtnDelete");
            Assert.Equal(new[] { first.id }, s.Server.MailOf(s.Me.Id).Where(m => m.system == 0).Select(m => m.id));
            s.Play("FriendCtrl onBack", "row FriendCtrl cs_menuList 2");
            Assert.Empty(onApplicationLaunched.mailController.getAllMail(0));
            Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(MailItemCtrl)).Cast<MailItemCtrl>().Where(m => m.transform.position.x < 100));

            // the operators' mail (system mail): its text in the dialog, read on the server
            lines = s.Play("FriendCtrl onBack", "row FriendCtrl cs_menuList 3", "row FriendCtrl scrView 0");
            GameServer.MailDto system = s.Server.MailOf(s.Me.Id).Single(m => m.system == 1);
            Assert.Contains("alert: " + system.message, lines);
            Assert.Equal(1, system.read_status);
            s.Play("TALVENOAlertView OnBtnOk");
        }
    }

    private static TALVENOFriendMenuViewCell MailBadge(int menu = 2)
    {
        return UnityEngine.Object.FindObjectsOfType(typeof(TALVENOFriendMenuViewCell)).Cast<TALVENOFriendMenuViewCell>().Single(c => c.menuIndex == menu);
    }

    [Fact]
    public void FeedbackCodesAreTypedAndSentToTheFixedId()
    {
        using (TapSession s = new TapSession())
        {
            // Part 6, its community menu, "summon comrade": the keyboard opens, the code typed is sent
            s.Play("SQYUIController OnBtnPartWithIndex 5", "row TALVENOPart6Controller list 5");
            foreach (string code in new[] { "COMRADE-1", "COMRADE-2" })
            {
                List<string> lines = s.Play("row TALVENOPart6Controller list 3", "type " + code);
                Assert.Contains("alert: " + StringsController.GetString(2020), lines);
                Assert.Equal(code, s.Server.MailOf(GameServer.Server.FEEDBACK_ID)[0].message);
                Assert.Equal(s.Me.Id, s.Server.MailOf(GameServer.Server.FEEDBACK_ID)[0].send_id);
                s.Play("TALVENOAlertView OnBtnOk", "SQYUIController OnBtnBack");
            }
            Assert.Equal(2, s.Server.MailOf(GameServer.Server.FEEDBACK_ID).Count);
            // Back again leaves the community menu for Part 6's own: the community menu is moved off
            s.Play("SQYUIController OnBtnBack");
            Assert.NotEqual(TALVENOPart6Controller.getInstance().transform.position.x,
                Part6Index6.getInstance().GetScrollList(0).transform.parent.position.x);
        }
    }

    [Fact]
    public void RankingShowsEachPlaceAndATeam()
    {
        using (TapSession s = new TapSession())
        {
            s.Play("TALVENOPart1Controller OnBtnMainView 12");
            s.Until(() => RankDataManager.rankList.Count > 0);
            List<RankItemBaseData> ranking = RankDataManager.rankList;
            Assert.Equal(s.Me.Id, ranking[0].player.playerID);
            RankManager screen = (RankManager)UnityEngine.Object.FindObjectOfType(typeof(RankManager));
            Assert.Equal(ranking[0].ranking.ToString(), screen.ownRank.text);
            // the best, each row with its place and name
            RankItemBase[] rows = Shown<RankItemBase>().OrderBy(r => r.Index).ToArray();
            Assert.True(rows.Length > TapSession.PLAYERS);
            Assert.Equal(ranking.Count - 1, rows.Length);
            for (int i = 0; i < rows.Length; i++)
            {
                Assert.Equal(ranking[i + 1].ranking.ToString(), rows[i].rankLabel.text);
                Assert.Equal(ranking[i + 1].player.name, rows[i].nameLabel.text);
                Assert.Equal(s.Server.State.ById(ranking[i + 1].player.playerID).Name, rows[i].nameLabel.text);
            }
            Assert.Equal(Enumerable.Range(1, rows.Length), rows.Select(r => int.Parse(r.rankLabel.text)));

            // a row tapped shows that player's team
            s.Play("row RankManager list 1");
            Assert.NotNull(FriendTeamView._fdteam);
            Assert.True(FriendTeamView._fdteam.GetComponentsInChildren<TALVENOPetView>().Length >= ranking[2].petTeam.pets.Length);
        }
    }

    [Fact]
    public void KakaoScreensGoAsFarAsSignedOutLetsThem()
    {
        using (TapSession s = new TapSession())
        {
            // the Kakao friends: not signed in, no friends to rank or invite; the gift switch
            // is the player's own and goes both ways
            s.Play("TALVENOPart1Controller OnBtnMainView 17");
            foreach (bool blocked in new[] { true, false })
            {
                s.Play("KKFriendListView OnBtnOffOf");
                Assert.Equal(blocked, s.Server.KakaoOf(s.Me.Id).Blocked);
                Assert.Equal(blocked, KakaoAccountManager.getInstance().accountInfo.gift_blocked);
            }
            s.Play("KKFriendListView OnBtnLevelRank", "KKFriendListView OnBtnInviteFriend");
            Assert.NotNull(UnityEngine.Object.FindObjectOfType(typeof(KKRankFriendView)));
            Assert.NotNull(UnityEngine.Object.FindObjectOfType(typeof(KKInviteFriendView)));
            // the gifts received: none while signed out
            s.Play("KKFriendListView OnBtnGoReceive");
            Assert.NotNull(UnityEngine.Object.FindObjectOfType(typeof(KKAcceptPresentView)));
        }
    }

    [Fact]
    public void RecruitInvitationsAreShownOneAcceptedAndTheSeniorsRewardsListed()
    {
        using (TapSession s = new TapSession())
        {
            foreach (string name in new[] { "Player 1", "Player 2" })
            {
                s.Server.Handle("{\"type\":" + GameServer.Server.RECRUIT_INVITE_REQUEST + ",\"param\":{\"ur_id\":" + Other(s, name).Id + ",\"values\":[" + s.Me.Id + "]}}");
            }
            // the recruiting screen: both invitations listed; the first accepted
            s.Play("TALVENOPart1Controller OnBtnMainView 11");
            s.Until(() => RecruitDataManager.Instance.recruitInvite != null);
            s.Play();
            List<RecruitInviteData> invitations = RecruitDataManager.Instance.recruitInvite.list;
            Assert.Equal(new[] { Other(s, "Player 1").Id, Other(s, "Player 2").Id }, invitations.Select(i => i.playerID).OrderBy(i => i));
            Assert.Equal(2, Shown<RecruitInviteInfoItem>().Length);
            int pets = s.Me.Pets.Count;
            GameServer.Player senior = s.Server.State.ById(invitations[0].playerID);
            s.Play("row RecruitInviteInfo list 0", "RecruitInviteDeal ButtonClick 0");
            // the server has the senior (the state it tells), the gift pet is on both sides
            System.Text.Json.Nodes.JsonNode state = System.Text.Json.Nodes.JsonNode.Parse(s.Server.Handle("{\"type\":" + GameServer.Server.RECRUIT_STATE
                + ",\"param\":{\"ur_id\":" + s.Me.Id + "}}"))["data"];
            Assert.Equal((int)ERecruitInvite.Inviting, (int)state["state"]);
            Assert.Equal(pets + 1, s.Me.Pets.Count);
            Assert.Equal(s.Me.Pets.Count, onApplicationLaunched.petController.ownedPetsArray.Count);

            // OK on the success prompt, the egg's lever: the egg's prize, the gift pet on its stage
            s.Play("TALVENOAlertView OnBtnOk", "SlotMachine StartRotate");
            int gift = s.Me.Pets.Last().Number;
            s.Until(() => Shown<ShowOne>().Any(stage => stage.ShowCharacterID == gift));
            // back: the recruiting screen, with the senior's place
            s.Play("SQYUIController OnBtnBack");
            Assert.Equal(senior.Name + "/LV" + senior.Level, Shown<RecruitDetail>().Single().senior.info.text);
            // the senior's place tapped: the invitation's rewards, a row a level of its table, as
            // the server tells their states
            s.Play("RecruitDetail OnClickedSenior 0");
            System.Text.Json.Nodes.JsonArray levels = System.Text.Json.Nodes.JsonNode.Parse(s.Server.Handle("{\"type\":" + GameServer.Server.RECRUIT_GIFT_LIST
                + ",\"param\":{\"ur_id\":" + s.Me.Id + ",\"values\":[" + senior.Id + ",1]}}"))["data"].AsArray();
            Assert.Equal(levels.Count, Shown<RecruitRewardItem>().Length);
            Assert.Equal(levels.Select(l => (int)l[0] + ":" + (int)l[1]),
                RecruitDataManager.Instance.recruitGiftList.levelDict.Select(l => l.Key + ":" + l.Value));
        }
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

    /// <summary>
    /// Another player searches the arena and wins against the player found, the player on this
    /// device (the others are placed far above in score); the fight's id.
    /// </summary>
    private static int Attack(TapSession s, string name)
    {
        GameServer.Player attacker = Other(s, name);
        foreach (GameServer.Player other in s.Server.State.Players.Values.Where(p => p.Id != s.Me.Id))
        {
            s.Server.Handle("{\"type\":" + GameServer.Server.PVP_BASE_INFO + ",\"param\":{\"ur_id\":" + other.Id + ",\"values\":[1,100,1]}}");
            s.Server.PvpOf(other.Id).Score = other == attacker ? s.Server.PvpOf(s.Me.Id).Score : 100000;
        }
        System.Text.Json.Nodes.JsonNode found = System.Text.Json.Nodes.JsonNode.Parse(s.Server.Handle("{\"type\":" + GameServer.Server.PVP_SEARCH_INFO
            + ",\"param\":{\"ur_id\":" + attacker.Id + ",\"values\":[1]}}"))["data"]["search"];
        Assert.Equal(s.Me.Id, (int)found["otherID"]);
        s.Server.Handle("{\"type\":" + GameServer.Server.PVP_CALC_INFO + ",\"param\":{\"ur_id\":" + attacker.Id + ",\"values\":["
            + s.Me.Id + "," + (int)found["GUID"] + ",1]}}");
        return (int)found["GUID"];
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

            // the third player attacks and wins; the report's revenge fought to its end
            int attack = Attack(s, "Player 3");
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

    [Fact]
    public void ArenaFightRankHistoryAndHonour()
    {
        using (TapSession s = Arena())
        {
            // a fight the server scores after the guided one
            TheGuidedFight(s);
            s.Play("PVPPrimary OnClicked 1");
            // a free search left: the ready screen counts it instead of showing a stone cost
            s.Until(() => UnityEngine.Object.FindObjectOfType(typeof(PVPReady)) != null);
            PVPReady ready = (PVPReady)UnityEngine.Object.FindObjectOfType(typeof(PVPReady));
            PVPBaseInfo searches = PVPDataManager.Instance.baseInfo;
            Assert.Equal(0, searches.costStone);
            Assert.True(ready.free.gameObject.activeSelf);
            Assert.Equal((searches.totalSCount - searches.leftSCount) + "/" + searches.totalSCount, ready.free.text);
            List<string> lines = s.Play("PVPReady OnClicked 12", "fight");
            Assert.Contains("scene Game", lines);
            GameServer.PvpRecord record = s.Server.PvpOf(s.Me.Id);
            Assert.Equal(2, record.Fights);
            PVPBaseInfo standing = PVPDataManager.Instance.baseInfo;
            Assert.Equal(record.Score, standing.score);
            Assert.Equal(record.Wins, standing.winCount);
            Assert.Equal(record.Honor, standing.honor);

            // two players attack and win
            Attack(s, "Player 2");
            Attack(s, "Player 3");

            // the ranking: the player's own place above, the best in rows
            s.Play("PVPCalcView OnBtnClick 3", "PVPPrimary OnClicked 2");
            PVPRankInfo ranking = PVPDataManager.Instance.rankInfo;
            Assert.Equal(s.Me.Id, ranking.list[0].player.playerID);
            PVPRankItem[] rows = Shown<PVPRankItem>();
            Assert.True(rows.Length >= 2);
            Assert.Equal(ranking.list.Count - 1, rows.Length);
            Assert.Contains(rows, r => r.nameLabel.text == "Player 2");

            // the history: the defences lost
            s.Play("SQYUIController OnBtnBack", "PVPPrimary OnClicked 4");
            Assert.Equal(record.Reports.Count, PVPSaveInformation.Instance.information.Count);
            Assert.Equal(record.Reports.Count, Shown<PVPInfoItem>().Length);
            Assert.Equal(2, record.Reports.Count(r => r.state == (int)EPVPInfoItemState.DefendLose));

            // the honour levels, one row each
            s.Play("SQYUIController OnBtnBack", "PVPPrimary OnClicked 6");
            Assert.Equal(PVPDataManager.levelInfo.Count, Shown<PVPLevelItem>().Length);
        }
    }

    /// <summary>
    /// The rows of a kind on show (a list parks the rows it does not show out of sight).
    /// </summary>
    private static T[] Shown<T>() where T : UnityEngine.Component
    {
        return UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>().Where(r => r.gameObject.activeInHierarchy && r.transform.position.x < 50).ToArray();
    }
}
