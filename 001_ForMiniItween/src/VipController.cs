/*
 * A lazily built singleton that reads the "vip" table rows into a map keyed by level. It answers
 * lookups by level, and getMaxVIP gives the highest level, or 0 for an empty table.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The vip levels (vip table).
/// </summary>
public class VipController
{
    private static VipController _instance;

    private Dictionary<int, VipData> vipDic = new Dictionary<int, VipData>();

    private VipController(TextAsset text)
    {
        if (text == null)
        {
            return;
        }
        TableReader.Rows<VipData>(text.bytes, "vip", data => vipDic.Add(data.level, data));
    }

    /// <summary>
    /// Only the first call's text is used, and later calls ignore their argument. A null first text
    /// therefore leaves the table empty for as long as the instance lives.
    /// </summary>
    public static VipController getInstance(TextAsset text)
    {
        if (_instance == null)
        {
            _instance = new VipController(text);
        }
        return _instance;
    }

    public int getMaxVIP()
    {
        int max = 0;
        foreach (int level in vipDic.Keys)
        {
            if (level > max)
            {
                max = level;
            }
        }
        return max;
    }

    public VipData getVipData(int level)
    {
        VipData data;
        vipDic.TryGetValue(level, out data);
        return data;
    }
}
