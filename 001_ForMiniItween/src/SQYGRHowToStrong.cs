using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The "how to get stronger" page of the raiders guide: FreshUI lists the raider items
/// (raiders_item) whose ids a raiders row names, in that order. A tap on one opens it on the menu
/// part that holds the view (its SelectHowStrongItem: Part6 when the view is under it, otherwise
/// Part1). Made from the "SQYGRHowToStrong" prefab, whose mItemList is the scroll view (one is
/// made under the view when the prefab has none).
/// </summary>
public class SQYGRHowToStrong : MonoBehaviour, TALVENOScrollDelegate
{
    [SerializeField]
    TALVENOScrollView mItemList;

    List<RaidersItem> items = new List<RaidersItem>();

    public List<RaidersItem> Items
    {
        get { return items; }
    }

    public void FreshUI(int[] include)
    {
        items.Clear();
        if (include != null)
        {
            Dictionary<int, RaidersItem> table = new Dictionary<int, RaidersItem>();
            TextAsset text = PrefabLoader.unPackLoader(PlayerPrefs.GetString("AssetText") + "raiders_item") as TextAsset;
            if (text != null)
            {
                foreach (string line in TableReader.Lines(text.bytes))
                {
                    RaidersItem ri = JsonFx.Json.JsonReader.Deserialize<RaidersItem>(line);
                    table[ri.id] = ri;
                }
            }
            foreach (int id in include)
            {
                RaidersItem ri;
                if (table.TryGetValue(id, out ri))
                {
                    items.Add(ri);
                }
            }
        }
        mItemList.AllReset();
        mItemList.reloadData();
        mItemList.UpdateHeight(true);
    }

    public TALVENOScrollViewCell TALVENOScrollCellWithIndex(TALVENOScrollView scrView, int index)
    {
        TALVENOScrollViewCell cell = scrView.getCacheCellsWithIdentifier(0);
        if (cell == null)
        {
            cell = new GameObject("RaidersItem").AddComponent<TALVENOScrollViewCell>();
        }
        cell.name = items[index].name == null ? string.Empty : items[index].name;
        return cell;
    }

    public int NumberOfScrollCells()
    {
        return items.Count;
    }

    public void selectScrollViewCellAndIndex(TALVENOScrollViewCell aCell, int index)
    {
        RaidersItem ri = items[index];
        TALVENOPart6Controller part6 = transform.parent == null ? null : transform.parent.GetComponent<TALVENOPart6Controller>();
        if (part6 != null)
        {
            part6.SelectHowStrongItem(ri);
        }
        else if (TALVENOPart1Controller.part1Instance != null)
        {
            TALVENOPart1Controller.part1Instance.SelectHowStrongItem(ri);
        }
    }

    public void holdScrollViewCellAndIndex(TALVENOScrollViewCell aCell, int index)
    {
    }

    public void updataShowScrollViewCell(TALVENOScrollViewCell aCell, int index)
    {
    }

    public static SQYGRHowToStrong CreateStrongView()
    {
        Object o = TALVENO.YEObject("SQYGRHowToStrong");
        if (o == null)
        {
            return null;
        }
        GameObject g = Instantiate(o) as GameObject;
        SQYGRHowToStrong view = g.GetComponent<SQYGRHowToStrong>();
        if (view == null)
        {
            view = g.AddComponent<SQYGRHowToStrong>();
        }
        if (view.mItemList == null)
        {
            GameObject go = new GameObject("ItemList");
            go.transform.parent = g.transform;
            go.transform.localPosition = Vector3.zero;
            view.mItemList = go.AddComponent<TALVENOScrollView>();
            view.mItemList.I_Lie = 1;
        }
        view.mItemList.csDelegate = view;
        return view;
    }
}
