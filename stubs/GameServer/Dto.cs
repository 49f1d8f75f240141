// Stand-in for the game's server: the JSON shapes of its replies (the client reads them into its Response classes).
namespace GameServer
{
    /// <summary>
    /// Every reply: status (0 OK, 1 ERROR), errorCode (a key of the game's strings table, or one of
    /// Server's codes), act (the request's act code, see Server.ReplyAct) and the payload.
    /// </summary>
    public class Reply
    {
        public const int OK = 0;
        public const int ERROR = 1;

        public int status;
        public int errorCode;
        public int act;
        public object data;
    }

    /// <summary>
    /// SERVER_NEED_UPDATE: the text the player is shown and where the new app is.
    /// </summary>
    public class UpdateReply : Reply
    {
        public string updateVersionStr;
        public string updateVersionURL;
    }

    public class PartitionServerDto
    {
        public string id;
        public string name;
        public string url;
        public string cdn;
        public string up;
        public string cb;
        public int stat;
    }

    public class SystemNoticeDto
    {
        public int id;
        public int type;
        public string title;
        public string content;
        public string url;
    }

    public class UsrIdDto
    {
        public int ur_id;
        public int need;
    }

    public class RegisterInfoDto
    {
        public int uid;
        public int need;
        public int type;
    }

    public class SkillDto
    {
        public int cap;
        public int com;
        public int l;
        public int e;
        public int n;
        public NegSkillDto[] own;
    }

    public class NegSkillDto
    {
        public int id;
        public int level;
        public int e;
        public int d;
    }

    /// <summary>
    /// A pet or skill book in the form the client reads as Gambling.
    /// </summary>
    public class PetDto
    {
        public int ur_petid;
        public int pet_num;
        public int pet_level;
        public int pet_exp;
        public int pet_hp;
        public int pet_attack;
        public int pet_recover;
        public int pet_speed;
        public int[] pet_add;
        public SkillDto pet_skill;
    }

    public class TeamDto
    {
        public int team_id;
        public int type;
        public int rank;
        public int cap_id;
        public int com1_id;
        public int com2_id;
        public int com3_id;
        public int com4_id;
    }

    public class LoginDataDto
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
        public FreeLotteryDto free;
    }

    public class AimInfoDto
    {
        public int friendTs;
        public int braverTs;
        public int addFP;
        public int maxNP;
    }

    public class RewardGiftDto
    {
        public int id;
        public int isGetten;
    }

    public class RewardDto
    {
        public int type;
        public RewardGiftDto[] gifts;
    }

    public class SimplePetDto
    {
        public int num;
        public int level;
        public int exp;
        public int hp;
        public int attack;
        public int recover;
        public int speed;
        public int[] add;
        public SkillDto skill;
        // the skills as PetDataController.convertToPet reads them (friends, helpers, PVP teams)
        public PetSkillDto easySkill;
    }

    /// <summary>The client's PetSkill: leader skill, passive skill, slots and own skills.</summary>
    public class PetSkillDto
    {
        public int cap;
        public PassiveSkillDto com;
        public int n;
        public NegSkillDto[] own;
    }

    /// <summary>The client's PassiveSkillInfo.</summary>
    public class PassiveSkillDto
    {
        public int id;
        public int level;
        public int exp;
    }

    public class FriendDto
    {
        public int ur_id;
        public string ur_id3;
        public string ur_name;
        public int ur_icon;
        public int ur_sex;
        public int ur_level;
        public int ur_vip;
        public long ur_logintime;
        public SimplePetDto[] pets;
    }

    public class TaskStateDto
    {
        public int id;
        public int act;
        public int target;
        public int tms;
        public int ctms;
        public int ft;
        public int tpe;
    }

    public class NewTaskDto
    {
        public int id;
        public string desc;
        public string na;
        public string com;
    }

    public class RewardItemDto
    {
        public int t;
        public int d;
    }

    public class RewardTierDto
    {
        public int k;
        public RewardItemDto[] d;
    }

    public class TaskPerDayDto
    {
        public TaskStateDto[] task;
        public NewTaskDto[] nw;
        public RewardTierDto[] gift;
    }

    public class MainStepDto
    {
        public int id;
        public int act;
        public int type;
        public int target;
        public int tms;
        public int ctms;
        public int grade;
    }

    public class MainTaskDto
    {
        public int id;
        public MainStepDto[] sd;
        public long ed;
    }

    public class NewMainStepDto
    {
        public int id;
        public int act;
        public string dec;
        public string title;
        public string n;
    }

    public class NewMainTaskDto
    {
        public int id;
        public string n;
        public NewMainStepDto[] sub;
    }

    public class MainTaskListDto
    {
        public MainTaskDto[] task;
        public NewMainTaskDto[] nw;
        public RewardTierDto[] gift;
    }

    public class WorldMessageDto
    {
        public int ur_id;
        public string ur_name;
        public string msg;
        public long time;
    }
}
