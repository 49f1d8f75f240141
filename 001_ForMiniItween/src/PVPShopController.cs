using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The PVP shop's items (pvpshop table), by item id.
/// </summary>
public class PVPShopController
{
    private static PVPShopController _instance;

    public Dictionary<int, PVPShopInfo> shopDic = new Dictionary<int, PVPShopInfo>();

    private PVPShopController(TextAsset text)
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
                    PVPShopInfo info = JsonFx.Json.JsonReader.Deserialize<PVPShopInfo>(line);
                    shopDic.Add(info.itemid, info);
                }
                catch (System.Exception ex)
                {
                    Debug.LogError("pvpshop: " + line + " " + ex.Message);
                }
            }
        }
    }

    public static PVPShopController getInstance(TextAsset text)
    {
        if (_instance == null)
        {
            _instance = new PVPShopController(text);
        }
        return _instance;
    }
}
