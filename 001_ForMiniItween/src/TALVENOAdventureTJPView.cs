using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The list of the heavens dungeons (adventure type 2), drawn like the regular dungeon list:
/// one SQYUIAdventure row per open city with its frame and its cleared / new marks, and the event
/// bonus with its remaining time. A tap on a row goes to myOnSelectACellWithDungeons. Made from
/// the "TALVENOAdventureTJPView" prefab, whose mDungeonsList is the scroll view (one is made
/// under the view when the prefab has none).
/// </summary>
public class TALVENOAdventureTJPView : MonoBehaviour, TALVENOScrollDelegate
{
    const int CELL_IDENTIFIER = 3;

    [SerializeField]
    TALVENOScrollView mDungeonsList;

    List<DungeonsUI> sourceDungeons = new List<DungeonsUI>();

    public delegate void OnSelectACellWithDungeons(DungeonsUI dungeons);
    public OnSelectACellWithDungeons myOnSelectACellWithDungeons;

    public List<DungeonsUI> dungeonsList
    {
        get { return sourceDungeons; }
    }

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

    public void reloadTJPDungeonsListView()
    {
        sourceDungeons = onApplicationLaunched.dungeonsController.getCommHeavensDungoneList();
        mDungeonsList.AllReset();
        mDungeonsList.reloadData();
        mDungeonsList.UpdateHeight(true);
    }

    public TALVENOScrollViewCell TALVENOScrollCellWithIndex(TALVENOScrollView scrView, int index)
    {
        TALVENOScrollViewCell cell = scrView.getCacheCellsWithIdentifier(CELL_IDENTIFIER);
        if (cell == null)
        {
            cell = SQYUIAdventure.CreateAdventure();
            cell.identifier = CELL_IDENTIFIER;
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

    public static TALVENOAdventureTJPView CreateTJPDungeonsListView()
    {
        Object o = TALVENO.YENotLanguageObj("TALVENOAdventureTJPView");
        if (o == null)
        {
            return null;
        }
        GameObject g = Instantiate(o) as GameObject;
        TALVENOAdventureTJPView view = g.GetComponent<TALVENOAdventureTJPView>();
        if (view == null)
        {
            view = g.AddComponent<TALVENOAdventureTJPView>();
        }
        view.InitView();
        return view;
    }
}
