using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The part shared by the heavens and hero dungeon lists (TALVENOAdventureTJPView and
/// TALVENOAdventureYXPView), drawn like the regular dungeon list: one SQYUIAdventure row per open
/// city with its frame and its cleared / new marks, and the event bonus with its remaining time.
/// A tap on a row goes to myOnSelectACellWithDungeons. Each list names its own cell identifier
/// and where its dungeons come from; mDungeonsList is the scroll view (one is made under the view
/// when the prefab has none).
/// </summary>
public abstract class TALVENOAdventureDungeonsListView : MonoBehaviour, TALVENOScrollDelegate
{
    [SerializeField]
    TALVENOScrollView mDungeonsList;

    List<DungeonsUI> sourceDungeons = new List<DungeonsUI>();

    public delegate void OnSelectACellWithDungeons(DungeonsUI dungeons);
    public OnSelectACellWithDungeons myOnSelectACellWithDungeons;

    public List<DungeonsUI> dungeonsList
    {
        get { return sourceDungeons; }
    }

    protected abstract int CellIdentifier { get; }

    protected abstract List<DungeonsUI> LoadDungeons();

    void InitView()
    {
        if (mDungeonsList == null)
        {
            GameObject go = new GameObject("DungeonsList");
            go.transform.parent = transform;
            go.transform.localPosition = Vector3.zero;
            mDungeonsList = go.AddComponent<TALVENOScrollView>();
            mDungeonsList.I_Lie = 1;
        }
        mDungeonsList.csDelegate = this;
    }

    protected void ReloadDungeonsList()
    {
        sourceDungeons = LoadDungeons();
        mDungeonsList.AllReset();
        mDungeonsList.reloadData();
        mDungeonsList.UpdateHeight(true);
    }

    public TALVENOScrollViewCell TALVENOScrollCellWithIndex(TALVENOScrollView scrView, int index)
    {
        TALVENOScrollViewCell cell = scrView.getCacheCellsWithIdentifier(CellIdentifier);
        if (cell == null)
        {
            cell = SQYUIAdventure.CreateAdventure();
            cell.identifier = CellIdentifier;
        }
        SQYUIAdventure cAdventure = cell as SQYUIAdventure;
        DungeonsUI dungeons = sourceDungeons[index];
        cAdventure.Title = dungeons.dungeons.cityname;
        cAdventure.curFrame = dungeons.dungeons.cityType - 1;
        cAdventure.showClear = dungeons.dungeons.status == 2;
        cAdventure.showNew = dungeons.dungeons.status == 0 || dungeons.dungeons.status == 1;
        cAdventure.showActivity = false;
        cAdventure.showOverTime = false;
        if (dungeons.type > 0)
        {
            cAdventure.showActivity = true;
            // Bonus kinds 1, 2, 3 are named by strings 7, 6, 5.
            if (dungeons.type <= 3)
            {
                cAdventure.Activity = StringsController.GetString(8 - dungeons.type) + "*" + dungeons.factor;
            }
            cAdventure.showOverTime = true;
            cAdventure.OverTime = dungeons.Time;
        }
        return cell;
    }

    public int NumberOfScrollCells()
    {
        return sourceDungeons.Count;
    }

    public void selectScrollViewCellAndIndex(TALVENOScrollViewCell aCell, int index)
    {
        if (myOnSelectACellWithDungeons != null)
        {
            myOnSelectACellWithDungeons(sourceDungeons[index]);
        }
    }

    public void holdScrollViewCellAndIndex(TALVENOScrollViewCell aCell, int index)
    {
    }

    public void updataShowScrollViewCell(TALVENOScrollViewCell aCell, int index)
    {
    }

    /// <summary>
    /// Makes the list from the prefab named after it (null when there is no such prefab).
    /// </summary>
    protected static T CreateListView<T>(string prefabName) where T : TALVENOAdventureDungeonsListView
    {
        Object o = TALVENO.YENotLanguageObj(prefabName);
        if (o == null)
        {
            return null;
        }
        GameObject g = Instantiate(o) as GameObject;
        T view = g.GetComponent<T>();
        if (view == null)
        {
            view = g.AddComponent<T>();
        }
        view.InitView();
        return view;
    }
}
