/// <summary>
/// The player's record as LOGIN reports it. Times are unix seconds; ur_skills lists the learned
/// gifts as "giftId:level,…"; mon is a month card [start, end, added overload] or null.
/// </summary>
public class LoginData
{
    public int ur_id;
    public int ur_level;
    public string ur_name;
    public int ur_stone;
    public int ur_power;
    public int ur_fvalue;
    public int ur_petBox;
    public int ur_coin;
    public int ur_race;
    public int ur_icon;
    public int ur_friendnum;
    public int ur_expand_friend;
    public int ur_exp;
    public int ur_sex;
    public int ur_vip;
    public long ur_creattime;
    public long ur_logintime;
    public int ur_load;
    public int ur_battery1;
    public int ur_battery2;
    public int ur_battery3;
    public int ur_genius;
    public int ur_help;
    public string ur_skills;

    public long changePowerTime;
    public int continuousDay;
    public long floor_time;
    public int totalDay;
    public int expValue;
    public int maxpower;
    public int maxfriend;
    public int maxcost;
    public long now;
    public int tbflag;
    public int te;
    public int nvip;
    public int con_fl;
    public int hea_fl;
    public int hero_fl;
    public int[] lim_fl;
    public int eggst;
    public int rk;
    public int m_rw;
    public long[] mon;
    public int feast;
    public string[] fname;
    public int sevenDayTask;
    public FreeLottery free;
    public UpgradeInfo[] spm;
    public Reward[] rewards;
    public SaleInfo sale;
}
