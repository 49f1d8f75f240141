using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Boots the table loading as the Launch host does (InstanceOnce: InitializeQuick, then the
/// table bytes and InitializeFull).
/// </summary>
public class StartPathFixture : GameFixture
{
}

/// <summary>
/// The player-side controllers the login builds, read through the game's own classes after
/// InstanceOnce has loaded the tables: the userlevel table, the server clock, and the friend list
/// as EventCenter hands the replies over.
/// </summary>
public class StartPathTests : IClassFixture<StartPathFixture>
{
    [Fact]
    public void LevelTableCountsExpInTotalsAndGivesTheCaps()
    {
        LevelInformationController levels = LevelInformationController.getInstance();
        // userlevel: level 1 ends at 100 exp, level 2 at 400
        Assert.Equal(0, levels.getLevelExp(1));
        Assert.Equal(100, levels.getLevelExp(2));
        Assert.Equal(100, levels.getCurrentExp(1));
        Assert.Equal(300, levels.getCurrentExp(2));
        Assert.Equal(26, levels.getCurrentPower(3));
        Assert.Equal(11, levels.getCurrentFd(1));
        Assert.Equal(20, levels.getCurrentOverload(5));
        // past the table: no caps, and the next level starts where the table ends
        Assert.Equal(0, levels.getCurrentPower(99));
        Assert.Equal(2500, levels.getLevelExp(99));
    }

    [Fact]
    public void ServerClockFollowsTheLoginTime()
    {
        long device = DateHelper.DateTimeToUnixTimeStamp(DateTime.UtcNow);
        AdjustLocalTime.calculateOffsetTime(device + 3600);
        long server = AdjustLocalTime.getServerUnixTimeNow();
        Assert.InRange(server - device, 3599, 3602);
        Assert.Equal(server, DateHelper.DateTimeToUnixTimeStamp(AdjustLocalTime.getServerTimeNow()), 2.0);
        Assert.Equal("01:01:05", DateHelper.generateCounting(server, server + 3665));
        Assert.Equal("00:00:00", DateHelper.generateCounting(server, server - 10));
        Assert.Equal(string.Empty, DateHelper.ReplaceTime("{0}d {1}h {2}m", AdjustLocalTime.getServerTimeNow().AddSeconds(-1), false));
        AdjustLocalTime.calculateOffsetTime(device);
    }

    [Fact]
    public void FriendListKeepsFavouritesAndLosesTheRemovedFriend()
    {
        if (onApplicationLaunched.playerController == null)
        {
            onApplicationLaunched.playerController = PlayerController.getInstance();
        }
        FriendController friends = FriendController.getReloadInstance(onApplicationLaunched.playerController.prefs);
        friends.http_OnReceive(FriendReply(7, 8, 9));
        List<FriendList> list;
        Assert.True(friends.getFriendList(out list));
        list[1].isPreference = true;
        Assert.Equal(3, onApplicationLaunched.playerController.ur_friendnum);

        // a new list from the server keeps the favourite mark of friend 8
        friends.http_OnReceive(FriendReply(8, 9));
        friends.getFriendList(out list);
        Assert.Equal(2, list.Count);
        Assert.True(list.Find(f => f.ur_id == 8).isPreference);

        RemoveFriendParam param = new RemoveFriendParam(onApplicationLaunched.playerController.ur_id, 9);
        Request request = new Request(RequestType.REMOVE_FRIEND, (int)RequestType.REMOVE_FRIEND, -1, param);
        CommonResponse failed = new CommonResponse();
        failed.status = Response.ERROR;
        friends.Remove_Friend(request, failed);
        Assert.Equal(2, friends.FdList.Count);
        friends.Remove_Friend(request, new CommonResponse());
        Assert.Equal(new int[] { 8 }, friends.FdList.ConvertAll(f => f.ur_id).ToArray());
        Assert.Equal(1, onApplicationLaunched.playerController.ur_friendnum);
    }

    private static RetrieveFriendListResponse FriendReply(params int[] ids)
    {
        RetrieveFriendListResponse reply = new RetrieveFriendListResponse();
        reply.data = Array.ConvertAll(ids, id =>
        {
            FriendList fd = new FriendList();
            fd.ur_id = id;
            fd.ur_name = "Friend " + id;
            return fd;
        });
        return reply;
    }
}
