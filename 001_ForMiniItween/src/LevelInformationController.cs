using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The player level table (userlevel), read once from InstanceOnce.config_UserLevel_Bytes: per
/// level the energy cap, the friend cap, the team overload cap and the exp it takes.
/// Exp is counted in totals: a level starts at the exp that completes the level below (0 for
/// level 1) and ends at its own row's exp.
/// </summary>
public class LevelInformationController
{
    private static LevelInformationController _controller;

    private Dictionary<int, LevelInformation> levels = new Dictionary<int, LevelInformation>();

    private LevelInformationController()
    {
        using (StreamReader sr = new StreamReader(new MemoryStream(InstanceOnce.St_Self.config_UserLevel_Bytes)))
        {
            string line;
            while ((line = sr.ReadLine()) != null)
            {
                if (line.Trim().Length == 0)
                {
                    continue;
                }
                try
                {
                    LevelInformation info = fastJSON.JSON.Instance.ToObject<LevelInformation>(line);
                    levels[info.level] = info;
                }
                catch (Exception ex)
                {
                    Debug.LogError(ex.ToString() + "\n" + line);
                }
            }
        }
    }

    public static LevelInformationController getInstance()
    {
        if (_controller == null)
        {
            _controller = new LevelInformationController();
        }
        return _controller;
    }

    private LevelInformation getLevel(int level)
    {
        LevelInformation info = null;
        levels.TryGetValue(level, out info);
        return info;
    }

    /// <summary>
    /// The energy cap at this level, 0 for a level the table lacks.
    /// </summary>
    public int getCurrentPower(int level)
    {
        LevelInformation info = getLevel(level);
        return info != null ? info.power : 0;
    }

    /// <summary>
    /// The number of friends allowed at this level (before bought extensions).
    /// </summary>
    public int getCurrentFd(int level)
    {
        LevelInformation info = getLevel(level);
        return info != null ? info.fd : 0;
    }

    /// <summary>
    /// The team overload (total cost of the pets in a team) allowed at this level.
    /// </summary>
    public int getCurrentOverload(int level)
    {
        LevelInformation info = getLevel(level);
        return info != null ? info.overload : 0;
    }

    /// <summary>
    /// The total exp at which this level starts: 0 for level 1 and below, else the exp that
    /// completes the level below. For a level past the table's end, the exp of its last row.
    /// </summary>
    public int getLevelExp(int level)
    {
        int start = 0;
        for (int lv = level - 1; lv >= 1; lv--)
        {
            LevelInformation info = getLevel(lv);
            if (info != null)
            {
                start = info.exp;
                break;
            }
        }
        return start;
    }

    /// <summary>
    /// The exp this level takes from its start to the next level; 0 for a level the table lacks.
    /// </summary>
    public int getCurrentExp(int level)
    {
        LevelInformation info = getLevel(level);
        if (info == null)
        {
            return 0;
        }
        return info.exp - getLevelExp(level);
    }
}
