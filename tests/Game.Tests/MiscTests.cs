/*
 * Tests three client pieces under the engine collection, with a logged-in player from
 * PlayerFixture: the talent screen's views, HttpUtil.ParseParameter's query-string parsing, and
 * the BanCurveLine dot's path and destroy callback. Frames steps the engine a fixed number of
 * 0.05-second frames. Learn replays a successful upgrade reply into GiftController without the
 * network, so the test decides exactly when each level is gained.
 */
using System.Collections.Specialized;
using UnityEngine;
using Xunit;

/// <summary>
/// The talent (gift) screen's rules as its views read them, the Kakao bridge's parameter strings
/// and the curved light dot of the gem battle.
/// </summary>
[Collection("engine")]
public class MiscTests : IClassFixture<PlayerFixture>
{
    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            EngineHost.Frame(0.05f);
        }
    }

    static void Learn(int giftId)
    {
        // what EventCenter does with a successful UPGRADE_GIFT reply
        Request request = onApplicationLaunched.playerController.giftController.getPrepareUpgradeGift(giftId);
        CommonResponse reply = new CommonResponse();
        reply.status = Response.OK;
        onApplicationLaunched.playerController.giftController.loadFromNetwork(request, reply);
    }

    [Fact]
    public void TalentBranchesOpenOnceTheFirstGiftIsAtTheTop()
    {
        GiftController gifts = onApplicationLaunched.playerController.giftController;
        // Every learned gift goes back to level 0 and the map is emptied, so the test starts with
        // nothing learned and 5 points.
        foreach (Dgift g in gifts.learnedGifts.Values)
        {
            g.level = 0;
        }
        gifts.learnedGifts.Clear();
        onApplicationLaunched.playerController.totalGiftPoint = 5;

        GameObject screen = new GameObject("TalentScreen");
        TALVENOTalentGiftViews views = screen.AddComponent<TALVENOTalentGiftViews>();
        TALVENOTalentInfoView card = screen.AddComponent<TALVENOTalentInfoView>();
        views.freshAllGiftView();
        Assert.True(views.getGiftView(1).canLearn);
        Assert.False(views.getGiftView(2).canLearn);
        Assert.False(views.getGiftView(5).canLearn);

        // Three learns take gift 1 to level 3 and the points from 5 to 2, one point each. At that
        // level gift 1 can no longer be learned, and branches 2 and 5 open.
        Learn(1);
        Learn(1);
        Learn(1);
        views.freshAllGiftView();
        card.showGift(1);
        Assert.Equal(3, views.getGiftView(1).level);
        Assert.False(views.getGiftView(1).canLearn);
        Assert.True(views.getGiftView(2).canLearn);
        Assert.True(views.getGiftView(5).canLearn);
        Assert.Equal(3, card.giftLevel);
        Assert.Equal(2, onApplicationLaunched.playerController.totalGiftPoint);

        // one branch at a time: while 2 is being raised, 5 stays shut
        Learn(2);
        views.freshAllGiftView();
        Assert.False(views.getGiftView(5).canLearn);
        Assert.Equal(GiftController.STATU_OTHER_LEARNING, views.getGiftView(5).state);

        // Resetting the info card returns it to the first gift.
        card.resetTalentInfoView();
        Assert.Equal(TALVENOTalentInfoView.FIRST_GIFT, card.giftId);
        // Unity destroys objects at the end of a frame, so one frame runs to finish the
        // destruction.
        Object.Destroy(screen);
        Frames(1);
    }

    [Fact]
    public void KakaoParametersAreDecoded()
    {
        NameValueCollection values;
        // Checks that '+' and %20 both decode to a space, a repeated key keeps both values in
        // order, a key without '=' maps to an empty string, and an absent key gives null.
        HttpUtil.ParseParameter("?user=Kim+Min%20Su&error=OK&friends=a&friends=b&flag", out values);
        Assert.Equal("Kim Min Su", values.Get("user"));
        Assert.Equal("OK", values.Get("error"));
        Assert.Equal(new[] { "a", "b" }, values.GetValues("friends"));
        Assert.Equal(string.Empty, values.Get("flag"));
        Assert.Null(values.Get("receiver"));

        // Empty input still yields a collection, with no entries.
        HttpUtil.ParseParameter(string.Empty, out values);
        Assert.Equal(0, values.Count);
    }

    [Fact]
    public void LightDotArrivesAndHandsOverItsPower()
    {
        // Starts at the origin with target (2,1,0), so a straight path would lie on y = x / 2.
        GameObject dot = new GameObject("Dian");
        dot.transform.position = new Vector3(0, 0, 0);
        BanCurveLine line = dot.AddComponent<BanCurveLine>();
        line.targetPos = new Vector3(2, 1, 0);
        line.tempIndex = 3;
        line.tempCurPower = 1.5f;
        line.tempType = 4;
        int index = -1;
        float power = 0;
        int type = -1;
        // The handler records the three values the dot passes on when destroyed; the -1 start
        // values show it has not fired yet.
        line.myOnDestroyFunc_Param2 += delegate(int i, float p, int t) { index = i; power = p; type = t; };

        // After 4 frames (0.2 seconds) the dot is still travelling; 10 more frames bring it to the
        // target, where it destroys itself.
        Frames(4);
        Assert.Equal(-1, index);
        // on its way, and off the straight line y = x / 2
        Vector3 p = dot.transform.position;
        Assert.True(p.x > 0f && p.x < 2f);
        Assert.True(System.Math.Abs(p.y - p.x / 2f) > 0.05f);

        Frames(10);
        Assert.Equal(3, index);
        Assert.Equal(1.5f, power);
        Assert.Equal(4, type);
        // Unity's overloaded == reports a destroyed object as null.
        Assert.True(dot == null);
    }
}
