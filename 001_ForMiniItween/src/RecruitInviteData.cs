/*
 * Plain data record for one recruit invite entry, holding the sender's identity, stats, pet, end
 * time and message text.
 */
using System;

public class RecruitInviteData {

    public int playerID;
    public int headID;
    public int genderID;
    public int vipID;
    public string name;
    public string playerID3;
    public int level;
    public int attack;
    public int petID;
    public int petLevel;
    public DateTime endTime;
    public string info;
}
