/// <summary>
/// The player a ranking row is about: id, name, head icon, sex, level, VIP level and the
/// third-party id (ur_id3).
/// </summary>
public class RankPlayerInfo
{
    public int playerID;
    public string name;
    public int icon;
    public int sex;
    public int level;
    public int vip;
    public string id3;
}
