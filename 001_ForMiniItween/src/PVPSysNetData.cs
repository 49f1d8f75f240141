/*
 * Data for the PvP rank list, tasks and shop purchases. The rank list's first entry is the
 * player's own row, as read by the rank screen, and endTime drives its refresh countdown.
 */
using System;
using System.Collections.Generic;

/// <summary>排行数据</summary>
public class PVPRankInfo
{
    public List<PVPRankItemData> list;
    public DateTime endTime;
    public int rHonor;
    public int keepTime;
}

public class PVPTaskInfo
{
    public string name;
    public string describe;

    public int ID;
    public int count;
    public bool finish;
    public bool totle;
    public int honor;
    public int totleCount;
    public bool show;
}

public class PVPShopBuyInfo
{
    public int type;
    public int id;
    public int count;
    public int addValue;
    public List<Gambling> pets;
}
