/// <summary>
/// A helper the player can take into a dungeon: who it is (id, name, facebook id id3, head icon,
/// sex race, vip), isFriend (BattleHelper.FRIEND 1, STRANGER 2; 3 is listed with its own note), when it last logged in,
/// the friend points it gives and the pet it lends.
/// </summary>
public class Player
{
    public int id;
    public string name;
    public string id3;
    public int icon;
    public int race;
    public int vip;
    public int isFriend;
    public string loginTime;
    public int friendPoint;
    public AssisPet assisPet;
}
