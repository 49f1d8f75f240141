/*
 * Plain data holders for PvP contest results. PVPContestInfo.HasInfo reads the static pos as an
 * index into friend. It reports whether data already holds an entry for that friend's player ID,
 * and gives back that ID.
 */
using System.Collections.Generic;


public class PVPContestItemData : RankItemBaseData
{
    public int winPoint;
    public int power;
    public int score;
    public int attack;
    public int bead;
    public int GUID;
}

public class PVPContestReadyData
{
    public PVPContestItemData info;
    public List<SimplePetList> petList;
    public List<NetGifts> gifts;
}

public class PVPContestInfo
{
    public int power;
    public int usedCount;
    public int winPoint;
    public List<PVPContestItemData> friend;
    /// <summary>
    /// key == playerID
    /// </summary>
    public Dictionary<int, PVPContestReadyData> data = new Dictionary<int, PVPContestReadyData>();

    /// <summary>
    /// Static, so one selected index is shared by every PVPContestInfo; -1 means nothing is
    /// selected.
    /// </summary>
    public static int pos = -1;

    public KeyValuePair<bool, int> HasInfo()
    {
        if (null != friend && null != data && pos < friend.Count && pos >= 0)
        {
            return new KeyValuePair<bool, int>(data.ContainsKey(friend[pos].player.playerID), friend[pos].player.playerID);
        }
        // An out-of-range pos, or a null list, gives (false, -1).
        return new KeyValuePair<bool, int>(false, -1);
    }
}
