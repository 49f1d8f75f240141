using System;

/// <summary>
/// One place of the recruit grid: its position, its cover (ERecruitInviteMask), and the player in
/// it (id, head, sex, VIP, name, level), whether a gift of theirs waits (giftState 1) and when the
/// relation ends.
/// </summary>
public class RecruitPlayerGridData
{
    public int pos;
    public int maskState;
    public int playerID;
    public int headID;
    public int genderID;
    public int vipID;
    public string name;
    public int level;
    public int giftState;
    public DateTime endTime;
}
