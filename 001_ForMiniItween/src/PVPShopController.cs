/*
 * Reads the pvpshop table once into a singleton dictionary keyed by itemid. Only the first
 * getInstance call's TextAsset is read, and a null asset leaves the dictionary empty.
 * Dictionary.Add throws on a repeated itemid.
 */
using System.Collections.Generic;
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
        TableReader.Rows<PVPShopInfo>(text.bytes, "pvpshop", info => shopDic.Add(info.itemid, info));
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
