using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tips table of one language (the battle end screen shows the English and the Japanese
/// one side by side).
/// </summary>
public class TipsController
{
    private const string TABLE = "tips";

    private Dictionary<int, Tips> tipsDic = new Dictionary<int, Tips>();

    private TipsController()
    {
    }

    /// <summary>
    /// Reads UnPack/AssetText/tips, or UnPack/JP_AssetText/tips for the Japanese one.
    /// </summary>
    public static TipsController getInstance(bool japanese)
    {
        TipsController ctrl = new TipsController();
        TextAsset text = PrefabLoader.unPackLoader((japanese ? "UnPack/JP_AssetText/" : "UnPack/AssetText/") + TABLE) as TextAsset;
        if (text != null)
        {
            ctrl.loadFromFile(text.bytes);
        }
        return ctrl;
    }

    /// <summary>
    /// The tip with this id; an empty one when the table has none.
    /// </summary>
    public Tips getTips(int id)
    {
        Tips tips;
        if (!tipsDic.TryGetValue(id, out tips))
        {
            tips = new Tips();
            tips.id = id;
            tips.tips = string.Empty;
        }
        return tips;
    }

    private void loadFromFile(byte[] bytes)
    {
        TableReader.Rows<Tips>(bytes, "tips", tips => tipsDic.Add(tips.id, tips));
    }
}
