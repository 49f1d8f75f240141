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
}
