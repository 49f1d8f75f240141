using System;
using System.Collections.Generic;

/// <summary>
/// One PVP report (kept three days in PVPSaveInformation): the fight (GUID, time, kind, state),
/// the opponent (player, team, score, combat value), the message the opponent left (msgID), what
/// the fight changed (score, honor, fValue) and what a revenge win would give (winScore,
/// winHonor). gifts are the opponent's runes, sent again by PVP_REVENGE_INFO.
/// </summary>
public class PVPInformationItemData : RankItemBaseData
{
    public int GUID;
    public DateTime dateTime;
    public DateTime delTime;
    public EPVPInfoType type;
    public EPVPInfoItemState state;
    public int playerScore;
    public int playerAttack;
    public int playerBead;
    public int msgID;
    public int score;
    public int honor;
    public int fValue;
    public int winScore;
    public int winHonor;
    public List<NetGifts> gifts;
}
