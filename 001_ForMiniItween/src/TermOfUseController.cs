using UnityEngine;

/// <summary>
/// Whether the terms of use must be shown before play: until the player has accepted them on
/// this device (PlayerPrefs "TermOfUse" 1).
/// </summary>
public class TermOfUseController
{
    private static TermOfUseController _instance;

    private TermOfUseController()
    {
    }

    public static TermOfUseController getInstance()
    {
        if (_instance == null)
        {
            _instance = new TermOfUseController();
        }
        return _instance;
    }

    public bool showTermOfUse
    {
        get { return PlayerPrefs.GetInt("TermOfUse", 0) != 1; }
    }
}
