using UnityEngine;

/// <summary>
/// One row of a dungeon list (a city, or a floor of it): its title, the frame of its kind
/// (curFrame, 0-based), the drop kind of a timed dungeon, the cleared / new marks, the event
/// bonus text (Activity) and the remaining time or wave text (OverTime), each with its flag.
/// freshState gives what entering the floor costs: state 0 is power only, otherwise stoneCost
/// gems with stoneTimes entries left (-1: no limit). showHelpWithIndex puts the tutorial hand on
/// the row; a tap on the hand (OnBtnHelp) goes to myHelpWithIndex with the row's index. Made from
/// the "SQYUIAdventure" prefab.
/// </summary>
public class SQYUIAdventure : TALVENOScrollViewCell
{
    public delegate void HelpWithIndex(SQYUIAdventure cell, int index);

    public HelpWithIndex myHelpWithIndex;

    string _title = string.Empty;
    string _activity = string.Empty;
    string _overTime = string.Empty;
    int _curFrame;
    int _dropType;
    bool _showClear;
    bool _showNew;
    bool _showActivity;
    bool _showOverTime;
    int _stoneState;
    int _stoneTimes = -1;
    int _stoneCost;
    int _helpIndex = -1;

    public string Title
    {
        get { return _title; }
        set { _title = value == null ? string.Empty : value; }
    }

    public string Activity
    {
        get { return _activity; }
        set { _activity = value == null ? string.Empty : value; }
    }

    public string OverTime
    {
        get { return _overTime; }
        set { _overTime = value == null ? string.Empty : value; }
    }

    public int curFrame
    {
        get { return _curFrame; }
        set { _curFrame = value; }
    }

    public int dropType
    {
        get { return _dropType; }
        set { _dropType = value; }
    }

    public bool showClear
    {
        get { return _showClear; }
        set { _showClear = value; }
    }

    public bool showNew
    {
        get { return _showNew; }
        set { _showNew = value; }
    }

    public bool showActivity
    {
        get { return _showActivity; }
        set { _showActivity = value; }
    }

    public bool showOverTime
    {
        get { return _showOverTime; }
        set { _showOverTime = value; }
    }

    public int stoneState
    {
        get { return _stoneState; }
    }

    public int stoneTimes
    {
        get { return _stoneTimes; }
    }

    public int stoneCost
    {
        get { return _stoneCost; }
    }

    /// <summary>
    /// The row the tutorial hand is on; -1 while none is.
    /// </summary>
    public int helpIndex
    {
        get { return _helpIndex; }
    }

    public void freshState(int state, int times, int cost)
    {
        _stoneState = state;
        _stoneTimes = times;
        _stoneCost = cost;
    }

    public void showHelpWithIndex(int index)
    {
        _helpIndex = index;
        BanHelpTool.Instance.SetTarget(gameObject, true);
    }

    /// <summary>
    /// The tutorial hand on this row was tapped.
    /// </summary>
    public void OnBtnHelp()
    {
        if (_helpIndex < 0)
        {
            return;
        }
        int index = _helpIndex;
        _helpIndex = -1;
        if (myHelpWithIndex != null)
        {
            myHelpWithIndex(this, index);
        }
    }

    public static SQYUIAdventure CreateAdventure()
    {
        return TALVENO.YEComponent<SQYUIAdventure>("SQYUIAdventure");
    }
}
