using System.Collections.Generic;

/// <summary>
/// PVP_BASE_INFO / PVP_BASE_INFO_UPDATE: the player (taken from the one logged in), numbers about
/// the player (level, team combat value, and for PVP_BASE_INFO the icon) and the player's name.
/// </summary>
public class RequestWithIntArrString
{
    public int ur_id;
    public int[] values;
    public string name;

    public RequestWithIntArrString()
    {
    }

    public RequestWithIntArrString(List<int> values, string name)
    {
        if (onApplicationLaunched.playerController != null)
        {
            ur_id = onApplicationLaunched.playerController.ur_id;
        }
        this.values = values.ToArray();
        this.name = name;
    }
}
