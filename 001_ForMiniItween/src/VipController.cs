using System.Collections.Generic;
using System.IO;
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
        using (StreamReader sr = new StreamReader(new MemoryStream(text.bytes)))
        {
            string line;
            while ((line = sr.ReadLine()) != null)
            {
                try
                {
                    VipData data = JsonFx.Json.JsonReader.Deserialize<VipData>(line);
                    vipDic.Add(data.level, data);
                }
                catch (System.Exception ex)
                {
                    Debug.LogError("vip: " + line + " " + ex.Message);
                }
            }
        }
    }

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
