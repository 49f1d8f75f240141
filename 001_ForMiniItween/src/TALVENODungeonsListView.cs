/*
 * Fills a scroll list with the common dungeon list and reports which dungeon the player picks.
 * InitDungeonsListView runs once, either from the factory or from Start; it makes this component
 * the scroll view's delegate and takes the list from the dungeons controller. The scroll view then
 * asks for the row count and for each row, and each row is built on a reused SQYUIAdventure cell.
 * Row taps and tutorial help taps both go to the subscribers of myOnSelectACellWithDungeons.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TALVENODungeonsListView : MonoBehaviour, TALVENOScrollDelegate
{
    [SerializeField]
    TALVENOScrollView mDungeonsList;

    /// <summary>
    /// Set on first init and reused by reloadDungeonsListView, so a reload before init has no
    /// controller to read from.
    /// </summary>
    DungeonsController dungeonsCtr;
    List<DungeonsUI> sourceDungeons;
    /// <summary>
    /// Guards init so that the factory call and Unity's Start do not both run it.
    /// </summary>
    bool bInitView = false;
    /// <summary>
    /// Backing delegate for the public event; it stays null until something subscribes, so each
    /// caller checks it before invoking.
    /// </summary>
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
        // The flag is set before the work, so an exception later in init still stops a second
        // attempt.
        bInitView = true;
        dungeonsCtr = onApplicationLaunched.dungeonsController;
        mDungeonsList.csDelegate = this;
        sourceDungeons = dungeonsCtr.getCommDungoneList();
    }

    void Start()
    {
        InitDungeonsListView();
    }

    /// <summary>
    /// Fetches the list again first, so that the reset and reload that follow count and build rows
    /// from the new data.
    /// </summary>
    public void reloadDungeonsListView()
    {
        sourceDungeons = dungeonsCtr.getCommDungoneList();
        mDungeonsList.AllReset();
        mDungeonsList.reloadData();
        mDungeonsList.UpdateHeight(true);
    }

    public TALVENOScrollViewCell TALVENOScrollCellWithIndex(TALVENOScrollView scrView, int index)
    {
        // Reuse identifier 2 keeps these cells in their own pool; the time-limited list uses 1.
        TALVENOScrollViewCell cell = scrView.getCacheCellsWithIdentifier(2);
        if (cell == null)
        {
            cell = SQYUIAdventure.CreateAdventure();
            cell.identifier = 2;
        }

        // The cell may have come from the cache, so every badge flag is cleared below before the
        // flags for this dungeon are applied.
        SQYUIAdventure cAdventure = cell as SQYUIAdventure;
        DungeonsUI dungeons = sourceDungeons[index];
        cAdventure.Title = dungeons.dungeons.cityname;

        // cityType counts from 1 and frames count from 0, so cityType 1 picks frame 0.
        cAdventure.curFrame = dungeons.dungeons.cityType - 1;

        cAdventure.showClear = false;
        cAdventure.showNew = false;
        cAdventure.showActivity = false;
        cAdventure.showOverTime = false;

        // Status 0 and 1 both show the New badge, status 2 shows Clear, and any other value shows
        // no badge.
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

        // Type 0 means no event. Types 1 to 3 pick a label and append the multiplier, so factor 2
        // gives the label followed by "*2". Any type above 0 also shows the time left.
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
            cAdventure.showOverTime = true;
            cAdventure.OverTime = dungeons.Time;

        }

        // On the three tutorial steps checked here, only the cell for the matching cityid (1, 2 or
        // 5) gets the help marker, and its help tap is routed to OnBtnHelpCell.
        if (TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_DungonsUINew1
            && dungeons.dungeons.cityid == 1)
        {
            cAdventure.showHelpWithIndex(index);
            cAdventure.myHelpWithIndex += this.OnBtnHelpCell;
        }
        else if (TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_Part1Main2
            && dungeons.dungeons.cityid == 2)
        {
            cAdventure.showHelpWithIndex(index);
            cAdventure.myHelpWithIndex += this.OnBtnHelpCell;
        }
        else if (TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_TryDungeons
            && dungeons.dungeons.cityid == 5)
        {
            cAdventure.showHelpWithIndex(index);
            cAdventure.myHelpWithIndex += this.OnBtnHelpCell;
        }

        return cell;
    }

	/// <summary>
	/// Handles a tap on a tutorial help marker. Subscribers get the same dungeon as a normal tap,
	/// but only when there is at least one subscriber.
	/// </summary>
	void OnBtnHelpCell (SQYUIAdventure cell, int index)
	{
		DungeonsUI dungeons = sourceDungeons[index];
		if (onSelectCell != null)
		{
            // Moves the tutorial on from the first step to its next step before the selection is
            // passed on.
            if (TALVENOHelpManager.self.helpIndex == TALVENO_HELP_STATE.HS_DungonsUINew1)
            {
                TALVENOHelpManager.self.helpIndex = TALVENO_HELP_STATE.HS_DungonsUINew11;
            }
			onSelectCell(dungeons);
		}
	}

    public int NumberOfScrollCells()
    {
        return sourceDungeons.Count;
    }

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
    /// Loads the prefab with TALVENO.YENotLanguageObj, instantiates it and runs init at once, so
    /// the list is ready before Start. Returns null when the resource is not found.
    /// </summary>
    public static TALVENODungeonsListView CreateDungeonsListView()
    {
        UnityEngine.Object viewObjectResource = TALVENO.YENotLanguageObj("TALVENODungeonsListView");
        if (viewObjectResource != null)
        {
            GameObject viewObject = (GameObject)UnityEngine.Object.Instantiate(viewObjectResource);
            TALVENODungeonsListView dungeonsListView = viewObject.GetComponent<TALVENODungeonsListView>();
            dungeonsListView.InitDungeonsListView();
            return dungeonsListView;
        }
        return null;
    }
}
