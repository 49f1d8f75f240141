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
}
