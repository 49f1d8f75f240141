/// <summary>
/// A friend or helper as the server lists them: the player (id, Facebook id ur_id3, name, icon,
/// sex, level, VIP, last login in unix seconds) and the pets they show, leader first.
/// isPreference marks a favourite friend (kept on the client).
/// </summary>
public class FriendList
{
    public int ur_id;
    public string ur_id3;
    public string ur_name;
    public int ur_icon;
    public int ur_sex;
    public int ur_level;
    public int ur_vip;
    public int ur_logintime;
    public SimplePetList[] pets;
    public bool isPreference;

    public FriendList()
    {
    }

    /// <summary>
    /// The friend's leader pet: the first pet shown, null when none.
    /// </summary>
    public SimplePetList getFdCaptain()
    {
        if (pets == null)
        {
            return null;
        }
        foreach (SimplePetList pet in pets)
        {
            if (pet != null)
            {
                return pet;
            }
        }
        return null;
    }
}
