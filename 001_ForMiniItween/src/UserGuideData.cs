using System.Collections.Generic;

/// <summary>
/// The new player's tutorial record: the step reached (a TALVENO_HELP_STATE value: -1 none,
/// 0..209 the first tutorial, 300..999 the second, 1000 done), what the player entered on the
/// register screen (name, sex, head icon, first pet), and the team the tutorial battles use.
/// </summary>
public class UserGuideData
{
    public int curStep = (int)TALVENO_HELP_STATE.HELP_STATE_END;
    public string nickName;
    public int sex;
    public int icon;
    public int basicPetNum = -1;
    public List<UserGuidePetData> member = new List<UserGuidePetData>();
}
