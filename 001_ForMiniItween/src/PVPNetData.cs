using System.Collections.Generic;

/// <summary>
/// The data of a PVP reply. Each reply fills the parts it is about and leaves the others null:
/// the player's standing (baseInfo) and stone balance (stone, below 0 when unchanged), the
/// opponent found (search), pets uncovered (scan), the ranking (rank), the friends to challenge
/// and one friend's team (contest, contestReady), the reports (history), an opponent's runes for a
/// revenge (gifts), the shop items (shop) and the report id of a finished fight (infoID).
/// </summary>
public class PVPNetData
{
    public PVPBaseInfo baseInfo;
    public int stone = -1;
    public int coin = -1;
    public PVPSearchInfo search;
    public PVPScanPet scan;
    public PVPRankInfo rank;
    public PVPContestInfo contest;
    public PVPContestReadyData contestReady;
    public List<PVPInformationItemData> history;
    public List<NetGifts> gifts;
    public List<PVPShopItemData> shop;
    public int infoID;
}
