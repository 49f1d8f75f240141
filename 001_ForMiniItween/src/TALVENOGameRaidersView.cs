using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The raiders guide: one row per row of the raiders table (raider), by its title. A tap on a
/// row (a cell named after it) opens it on the menu part that holds the view (its SelectRaiders: Part6 when the view is
/// under it, otherwise Part1). Made from the "TALVENOGameRaidersView" prefab, whose mRaidersList
/// is the scroll view (one is made under the view when the prefab has none).
/// </summary>
public class TALVENOGameRaidersView : MonoBehaviour, TALVENOScrollDelegate
{
    [SerializeField]
    TALVENOScrollView mRaidersList;

    List<Raiders> raidersList = new List<Raiders>();

    public List<Raiders> RaidersList
    {
        get { return raidersList; }
    }

    /// <summary>
    /// Reads the raiders table and lays out its rows.
    /// </summary>
    void InitView()
    {
        if (mRaidersList == null)
        {
            GameObject go = new GameObject("RaidersList");
            go.transform.parent = transform;
            go.transform.localPosition = Vector3.zero;
            mRaidersList = go.AddComponent<TALVENOScrollView>();
            mRaidersList.I_Lie = 1;
        }
        raidersList.Clear();
        TextAsset text = PrefabLoader.unPackLoader(PlayerPrefs.GetString("AssetText") + "raider") as TextAsset;
        if (text != null)
        {
            foreach (string line in TableReader.Lines(text.bytes))
            {
                raidersList.Add(JsonFx.Json.JsonReader.Deserialize<Raiders>(line));
            }
        }
        mRaidersList.csDelegate = this;
        mRaidersList.AllReset();
        mRaidersList.reloadData();
        mRaidersList.UpdateHeight(true);
    }

    public TALVENOScrollViewCell TALVENOScrollCellWithIndex(TALVENOScrollView scrView, int index)
    {
        TALVENOScrollViewCell cell = scrView.getCacheCellsWithIdentifier(0);
        if (cell == null)
        {
            cell = new GameObject("Raiders").AddComponent<TALVENOScrollViewCell>();
        }
        cell.name = raidersList[index].King_Title == null ? string.Empty : raidersList[index].King_Title;
        return cell;
    }

    public int NumberOfScrollCells()
    {
        return raidersList.Count;
    }

    public void selectScrollViewCellAndIndex(TALVENOScrollViewCell aCell, int index)
    {
        Raiders raiders = raidersList[index];
        TALVENOPart6Controller part6 = transform.parent == null ? null : transform.parent.GetComponent<TALVENOPart6Controller>();
        if (part6 != null)
        {
            part6.SelectRaiders(raiders);
        }
        else if (TALVENOPart1Controller.part1Instance != null)
        {
            TALVENOPart1Controller.part1Instance.SelectRaiders(raiders);
        }
    }

    public void holdScrollViewCellAndIndex(TALVENOScrollViewCell aCell, int index)
    {
    }

    public void updataShowScrollViewCell(TALVENOScrollViewCell aCell, int index)
    {
    }

    public static TALVENOGameRaidersView CreateGRView()
    {
        TALVENOGameRaidersView view = TALVENO.YEComponent<TALVENOGameRaidersView>("TALVENOGameRaidersView");
        if (view == null)
        {
            return null;
        }
        view.InitView();
        return view;
    }
}
