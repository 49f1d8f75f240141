/*
 * Same scroll-list delegate pattern as the common dungeon list, but fed from getSpecDungoneList.
 * One-time init fetches the list and attaches the scroll view. The scroll view pulls a row count
 * and SQYUIAdventure cells under reuse identifier 1. A tapped row is passed to
 * myOnSelectACellWithDungeons subscribers. Unlike the common list, each row also shows a drop type
 * and always shows its remaining time, and there are no tutorial hooks.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TALVENODungeonsTimeListView : MonoBehaviour, TALVENOScrollDelegate
{
    [SerializeField]
    TALVENOScrollView mDungeonsList;

    DungeonsController dungeonsCtr;
    List<DungeonsUI> sourceDungeons;
    /// <summary>
    /// Set once, so the factory call and Start do not both fetch the list and reassign the
    /// delegate.
    /// </summary>
    bool bInitView = false;
    OnSelectACellWithDungeons onSelectCell;
    public delegate void OnSelectACellWithDungeons (DungeonsUI dungeons);
    public event OnSelectACellWithDungeons myOnSelectACellWithDungeons
    {
        add
        {
            onSelectCell += value;
        }
        remove
        {
            onSelectCell -= value;
        }
    }

    void InitDungeonsListView()
    {
        if (bInitView)
        {
            return;
        }
        bInitView = true;
        dungeonsCtr = onApplicationLaunched.dungeonsController;
        mDungeonsList.csDelegate = this;
        sourceDungeons = dungeonsCtr.getSpecDungoneList();
    }

    void Start()
    {
        InitDungeonsListView();
    }

    /// <summary>
    /// Refetches first, so that AllReset and reloadData rebuild rows from the current data.
    /// </summary>
    public void reloadDungeonsListView()
    {
        sourceDungeons = dungeonsCtr.getSpecDungoneList();
        mDungeonsList.AllReset();
        mDungeonsList.reloadData();
        mDungeonsList.UpdateHeight(true);
    }

    public TALVENOScrollViewCell TALVENOScrollCellWithIndex(TALVENOScrollView scrView, int index)
    {
        // Identifier 1 keeps these cells apart from the common list's pool, which uses 2.
        TALVENOScrollViewCell cell = scrView.getCacheCellsWithIdentifier(1);
        if (cell == null)
        {
            cell = SQYUIAdventure.CreateAdventure();
            cell.identifier = 1;
        }

        SQYUIAdventure cAdventure = cell as SQYUIAdventure;
        DungeonsUI dungeons = sourceDungeons[index];
        cAdventure.Title = dungeons.dungeons.cityname;
        cAdventure.dropType = dungeons.dungeons.droptype;
        // cityType counts from 1 and frames from 0, so cityType 3 shows frame 2.
        cAdventure.curFrame = dungeons.dungeons.cityType - 1;

        // Reused cells keep their old badges, so all flags are cleared before this dungeon's state
        // is applied.
        cAdventure.showClear = false;
        cAdventure.showNew = false;
        cAdventure.showActivity = false;
        cAdventure.showOverTime = false;

        cAdventure.freshState(0, -1, 0);

        // Status 0 or 1 shows New, status 2 shows Clear, and any other status leaves both badges
        // off.
        switch (dungeons.dungeons.status)
        {
            case 0:
                cAdventure.showNew = true;
                break;
            case 2:
                cAdventure.showClear = true;
                break;
            case 1:
                cAdventure.showNew = true;
                break;
            default:
                break;
        }

        // A positive type shows an event badge. Types 1 to 3 choose the label, followed by "*" and
        // the factor, so factor 3 ends in "*3".
        if (dungeons.type > 0)
        {
            cAdventure.showActivity = true;
            switch (dungeons.type)
            {
                case 1:
                    cAdventure.Activity = StringsController.GetString(7) + "*" + dungeons.factor;
                    break;
                case 2:
                    cAdventure.Activity = StringsController.GetString(6) + "*" + dungeons.factor;
                    break;
                case 3:
                    cAdventure.Activity = StringsController.GetString(5) + "*" + dungeons.factor;
                    break;
                default:
                    break;
            }
        }
        // Outside the type check, so every row here shows its time left, event or not.
        cAdventure.showOverTime = true;
        cAdventure.OverTime = dungeons.Time;

        return cell;
    }

    public int NumberOfScrollCells()
    {
        return sourceDungeons.Count;
    }

    /// <summary>
    /// Looks up the row's dungeon by the same index used to build it, and passes it on only if
    /// someone subscribed.
    /// </summary>
    public void selectScrollViewCellAndIndex(TALVENOScrollViewCell aCell, int index)
    {
        DungeonsUI dungeons = sourceDungeons[index];
        if (onSelectCell != null)
        {
            onSelectCell(dungeons);
        }
    }

    public void holdScrollViewCellAndIndex(TALVENOScrollViewCell aCell, int index)
    {

    }

    public void updataShowScrollViewCell(TALVENOScrollViewCell aCell, int index)
    {

    }

    /// <summary>
    /// Instantiates the prefab from TALVENO.YENotLanguageObj and initialises it at once. Returns
    /// null when the resource cannot be loaded.
    /// </summary>
    public static TALVENODungeonsTimeListView CreateTimeDungeonsListView()
    {
        UnityEngine.Object viewObjectResource = TALVENO.YENotLanguageObj("TALVENODungeonsTimeListView");
        if (viewObjectResource != null)
        {
            GameObject viewObject = (GameObject)UnityEngine.Object.Instantiate(viewObjectResource);
            TALVENODungeonsTimeListView dungeonsListView = viewObject.GetComponent<TALVENODungeonsTimeListView>();
            dungeonsListView.InitDungeonsListView();
            return dungeonsListView;
        }
        return null;
    }
}
