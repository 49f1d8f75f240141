using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One page of the "how to get stronger" guide: the raider item it shows (its name is the page's
/// title) and the item's lines of advice, from the raider item lines table (raiders_itemSub:
/// the rows whose item is the item's id, in table order). Made from the "SQYGRStrongItemView"
/// prefab.
/// </summary>
public class SQYGRStrongItemView : MonoBehaviour
{
    RaidersItem raidersItem;
    List<string> lines = new List<string>();

    public RaidersItem RaidersItem
    {
        get { return raidersItem; }
    }

    public List<string> Lines
    {
        get { return lines; }
    }

    public void FreshUIWithRaiderItem(RaidersItem ri)
    {
        raidersItem = ri;
        lines.Clear();
        if (ri == null)
        {
            return;
        }
        TextAsset text = PrefabLoader.unPackLoader(PlayerPrefs.GetString("AssetText") + "raiders_itemSub") as TextAsset;
        if (text == null)
        {
            return;
        }
        foreach (string line in TableReader.Lines(text.bytes))
        {
            Dictionary<string, object> row = JsonFx.Json.JsonReader.Deserialize(line) as Dictionary<string, object>;
            object item;
            object sub;
            if (row != null && row.TryGetValue("item", out item) && System.Convert.ToInt32(item) == ri.id
                && row.TryGetValue("text", out sub))
            {
                lines.Add(sub as string);
            }
        }
    }

    /// <summary>
    /// The page's title: the item's name.
    /// </summary>
    public string TitleName()
    {
        return raidersItem == null || raidersItem.name == null ? string.Empty : raidersItem.name;
    }

    public static SQYGRStrongItemView CreateStrongItemView()
    {
        return TALVENO.YEComponent<SQYGRStrongItemView>("SQYGRStrongItemView");
    }
}
