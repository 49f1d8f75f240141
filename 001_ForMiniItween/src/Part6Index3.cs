/*
 * Builds the scrolling menus for an adventure screen from data held by the TALVENOPart6Controller
 * singleton, and parks each finished list off screen beside a parent object. CreateView fills slot
 * 0 of menuList with one row per adventure name. A tap there reaches OnAdventureBtnClickIndex1,
 * which builds either the boss floor list (slot 1) or the common floor list (slot 2), once each. A
 * tap on either floor list rebuilds the loot detail list in slot 3 through OnLootBtnClickIndex_1
 * or OnLootBtnClickIndex_2, and CreateShow picks each loot icon by the range its ID falls in. The
 * static bCreate flags record which slots are built and ResetPos clears them; SetParent must run
 * before any list is built, because every build parents to ParentObj and is positioned from it.
 */
using UnityEngine;

/// <summary>
/// Acts as a lazily created singleton that owns the four menu lists and the loot-row helpers; its
/// constructor is public, so it does not stop other instances from being made.
/// </summary>
public class Part6Index3 {
    /// <summary>
    /// Holds one flag per menuList slot, set once that slot's list has been built. It is static, so
    /// every instance of the class shares it, while menuList and the other fields belong to each
    /// instance; in this class only indexes 0 to 3 are read or set individually.
    /// </summary>
    private static bool[] bCreate = new bool[6];

    /// <summary>
    /// Holds the shared instance handed out by getInstance; it stays null until the first call.
    /// </summary>
    static Part6Index3 me = null;

    /// <summary>
    /// Creates the instance on the first call and returns that same object on every later call.
    /// </summary>
    public static Part6Index3 getInstance() {
        if (me == null)
        {
            me = new Part6Index3();
        }
        return me;
    }

    /// <summary>
    /// Does no setup of its own; the lists are built only by CreateView and the tap handlers.
    /// </summary>
    public Part6Index3()
    {
    }

    /// <summary>
    /// Root under which every list prefab is instantiated. It is null until SetParent runs, and
    /// each build and ResetPos dereference it.
    /// </summary>
    private GameObject ParentObj;
    /// <summary>
    /// Root of the most recently built detail list, a copy of PartItem2. Each loot handler
    /// reassigns it whenever it rebuilds.
    /// </summary>
    private GameObject TempAdventure;

    /// <summary>
    /// Row index of the last tapped boss floor, set by OnLootBtnClickIndex_1; it reads 0 until that
    /// handler first runs.
    /// </summary>
    private int AdventureBossIndex;
    /// <summary>
    /// Row index of the last tapped common floor, set by OnLootBtnClickIndex_2; it reads 0 until
    /// that handler first runs.
    /// </summary>
    private int AdventureCommonIndex;

    /// <summary>
    /// Slot 0 holds the adventure names, 1 the boss floors, 2 the common floors and 3 the loot
    /// detail. Each entry is the TALVENOScrollView on a prefab's first child, so its
    /// transform.parent is the prefab root that gets moved.
    /// </summary>
    private TALVENOScrollView[] menuList = new TALVENOScrollView[6];

    private Vector3 v3_InPosition = new Vector3(0.0f, 0.0f, -0.5f);
    /// <summary>
    /// Offset from ParentObj at which built lists are parked: 14.5 units along x and -0.5 on z. A
    /// parent at (2, 0, 0) puts the list root at (16.5, 0, -0.5).
    /// </summary>
    private Vector3 v3_OutPosition = new Vector3(14.5f, 0.0f, -0.5f);

    /// <summary>
    /// Must be called before CreateView, the tap handlers or ResetPos, all of which read
    /// ParentObj.transform.
    /// </summary>
    public void SetParent(GameObject obj)
    {
        ParentObj = obj;
    }

    /// <summary>
    /// Returns null for a slot that has not been built yet, and throws IndexOutOfRangeException for
    /// an index outside 0 to 5.
    /// </summary>
    public TALVENOScrollView GetScrollList(int index)
    {
        return menuList[index];
    }

    /// <summary>
    /// Reports the boss floor shown by the current or most recent boss detail list.
    /// </summary>
    public int GetBossIndex()
    {
        return AdventureBossIndex;
    }

    /// <summary>
    /// Reports the common floor shown by the current or most recent common detail list.
    /// </summary>
    public int GetCommonIndex()
    {
        return AdventureCommonIndex;
    }
    #region 探险
    /// <summary>
    /// Builds the adventure-name list only the first time it runs, while bCreate[0] is false. On
    /// every call it then hides the scroll view's first child, hooks the tap handler, refreshes the
    /// height and parks the list at the off-screen offset.
    /// </summary>
    public void CreateView()
    {
        if (bCreate[0] == false)
        {
            // The PartItem prefab holds the TALVENOScrollView on its first child, and its parent
            // transform is the object that gets moved on and off screen.
            GameObject tmpObj = (GameObject)Object.Instantiate(TALVENOPart6Controller.getInstance().PartItem);
            // Parenting under ParentObj keeps the new list in the same hierarchy that ResetPos and
            // the parking offset use.
            tmpObj.transform.parent = ParentObj.transform;
            // The component is fetched from child 0 because the prefab root itself is only the
            // moving container.
            TALVENOScrollView tmpScrollList = tmpObj.transform.GetChild(0).GetComponent<TALVENOScrollView>();
            menuList[0] = tmpScrollList;

            // Adds one row per entry in AdventureName. An empty array yields an empty list, but
            // slot 0 is still marked as built.
            for (int i = 0; i < TALVENOPart6Controller.getInstance().AdventureName.Length; ++i)
            {
                GameObject item1 = (GameObject)Object.Instantiate(TALVENOPart6Controller.getInstance().Item);
                // In the Item prefab, child 0 carries the label and child 1's first child carries
                // the icon sprite.
                item1.transform.GetChild(0).GetComponent<MDSQYText>().text = TALVENOPart6Controller.getInstance().AdventureName[i];
                // Icons start at mesh index 28 and move up by one per row, so the third name (i =
                // 2) shows mesh 30.
                item1.transform.GetChild(1).GetChild(0).GetComponent<SQYFBXSprite>().SetMeshWithIndex(28 + i);
                menuList[0].AddScrollItem(item1);
                // Each row is placed after it has been added, at the list's own position for row
                // i.
                item1.transform.position = menuList[0].GetPos(i);
            }

            // Once this flag is set, later calls skip the build and reuse the existing rows.
            bCreate[0] = true;
        }

        // Deactivates the first child of the scroll view's object along with everything below it.
        // This line sits outside the build guard, so it runs on every call.
        menuList[0].transform.gameObject.transform.GetChild(0).transform.gameObject.SetActiveRecursively(false);

        // Row 0 of this list leads to the boss floors and row 1 to the common floors.
        menuList[0].myOnTapDeletate += OnAdventureBtnClickIndex1;
        // Recomputes the scrollable height now that the rows are in place.
        menuList[0].UpdateHeight(true);
        // Moves the prefab root, not the scroll view itself, to the parked offset.
        menuList[0].transform.parent.position = ParentObj.transform.position + v3_OutPosition;
    }

    /// <summary>
    /// Handles a tap on the adventure-name list. Row 0 sets game state 40 and row 1 sets 41 (40 +
    /// index); each builds its floor list if it is missing and then passes 0 or 1 to the
    /// controller. Any other row index matches no case and does nothing.
    /// </summary>
    void OnAdventureBtnClickIndex1(int index)
    {
        switch (index)
        {
            case 0:
                {
                    // Because this case only handles index 0, the state set here is always 40.
                    TALVENOPart6Controller.getInstance().SetGameState(40 + index);

                    // Unlike CreateView, the hide, subscribe, height and park steps all sit inside
                    // this guard. A later tap on the same row therefore only sets the state and
                    // calls the controller.
                    if (bCreate[1] == false)
                    {
                        GameObject tmpObj = (GameObject)Object.Instantiate(TALVENOPart6Controller.getInstance().PartItem);
                        tmpObj.transform.parent = ParentObj.transform;
                        TALVENOScrollView tmpScrollList = tmpObj.transform.GetChild(0).GetComponent<TALVENOScrollView>();
                        menuList[1] = tmpScrollList;

                        // Builds one row per boss entry; an empty AdventureBossList gives an empty
                        // list that still counts as built.
                        for (int i = 0; i < TALVENOPart6Controller.getInstance().AdventureBossList.Count; ++i)
                        {
                            // AdventureItem has a different layout from Item: the label is child 0
                            // and the icon sprite is child 1 directly.
                            GameObject item1 = (GameObject)Object.Instantiate(TALVENOPart6Controller.getInstance().AdventureItem);
                            // Floor names longer than ten characters get font size 60; a name of
                            // exactly ten characters keeps the prefab's size.
                            if (TALVENOPart6Controller.getInstance().AdventureBossList[i].floorName.Length > 10)
                            {
                                item1.transform.GetChild(0).GetComponent<MDSQYText>().fontSize = 60;
                            }
                            item1.transform.GetChild(0).GetComponent<MDSQYText>().text = TALVENOPart6Controller.getInstance().AdventureBossList[i].floorName;
                            // cityType is 1-based while the mesh index is 0-based, so cityType 1
                            // selects mesh 0 and cityType 3 selects mesh 2.
                            item1.transform.GetChild(1).GetComponent<SQYFBXSprite>().SetMeshWithIndex(TALVENOPart6Controller.getInstance().AdventureBossList[i].cityType - 1);
                            menuList[1].AddScrollItem(item1);
                            item1.transform.position = menuList[1].GetPos(i);
                        }

                        bCreate[1] = true;

                        menuList[1].transform.gameObject.transform.GetChild(0).transform.gameObject.SetActiveRecursively(false);

                        // Taps on a boss floor go to OnLootBtnClickIndex_1 with that floor's row
                        // index.
                        menuList[1].myOnTapDeletate += OnLootBtnClickIndex_1;
                        menuList[1].UpdateHeight(true);
                        // The list is parked right after it is built; this handler does not move
                        // it anywhere else.
                        menuList[1].transform.parent.position = ParentObj.transform.position + v3_OutPosition;
                    }

                    // This call runs on every tap of row 0, whether or not the list was just
                    // built.
                    TALVENOPart6Controller.getInstance().OnAdventureBtnClickIndex(0);

                    break;
                }
            case 1:
                {
                    // Because this case only handles index 1, the state set here is always 41.
                    TALVENOPart6Controller.getInstance().SetGameState(40 + index);

                    // Follows the same flow as case 0, but uses the common floor list in slot 2
                    // and OnLootBtnClickIndex_2.
                    if (bCreate[2] == false)
                    {
                        GameObject tmpObj = (GameObject)Object.Instantiate(TALVENOPart6Controller.getInstance().PartItem);
                        tmpObj.transform.parent = ParentObj.transform;
                        TALVENOScrollView tmpScrollList = tmpObj.transform.GetChild(0).GetComponent<TALVENOScrollView>();
                        menuList[2] = tmpScrollList;

                        for (int i = 0; i < TALVENOPart6Controller.getInstance().AdventureCommonList.Count; ++i)
                        {
                            GameObject item1 = (GameObject)Object.Instantiate(TALVENOPart6Controller.getInstance().AdventureItem);
                            // The same ten-character rule for font size 60 applies to common floor
                            // names.
                            if (TALVENOPart6Controller.getInstance().AdventureCommonList[i].floorName.Length > 10)
                            {
                                item1.transform.GetChild(0).GetComponent<MDSQYText>().fontSize = 60;
                            }
                            item1.transform.GetChild(0).GetComponent<MDSQYText>().text = TALVENOPart6Controller.getInstance().AdventureCommonList[i].floorName;
                            item1.transform.GetChild(1).GetComponent<SQYFBXSprite>().SetMeshWithIndex(TALVENOPart6Controller.getInstance().AdventureCommonList[i].cityType - 1);
                            menuList[2].AddScrollItem(item1);
                            item1.transform.position = menuList[2].GetPos(i);
                        }

                        bCreate[2] = true;

                        menuList[2].transform.gameObject.transform.GetChild(0).transform.gameObject.SetActiveRecursively(false);

                        // Taps on a common floor go to OnLootBtnClickIndex_2 with that floor's row
                        // index.
                        menuList[2].myOnTapDeletate += OnLootBtnClickIndex_2;
                        menuList[2].UpdateHeight(true);
                        menuList[2].transform.parent.position = ParentObj.transform.position + v3_OutPosition;
                    }

                    // This call runs on every tap of row 1, whether or not the list was just
                    // built.
                    TALVENOPart6Controller.getInstance().OnAdventureBtnClickIndex(1);

                    break;
                }
        }
    }

    #region 活动
    /// <summary>
    /// Builds the loot detail list for the boss floor at index. Any existing detail list is
    /// destroyed first and its flag cleared, so the guarded block below always runs and the list is
    /// rebuilt on every tap, even for the same floor. Ten header rows fill positions 0 to 9, loot
    /// rows follow from position 12, and the method ends by parking the list and passing 2 to the
    /// controller.
    /// </summary>
    void OnLootBtnClickIndex_1(int index)
    {
        if (bCreate[3] != false)
        {
            // The null test uses Unity's overloaded equality on the stored view. Destroy removes
            // the whole prefab root, and Unity carries it out at the end of the frame, so the old
            // objects can still exist while the new list is being built.
            if (menuList[3].gameObject != null)
            {
                Object.Destroy(menuList[3].gameObject.transform.parent.gameObject);
            }
            bCreate[3] = false;
        }

        // The boss detail view sets state 50; the common handler sets 51 instead.
        TALVENOPart6Controller.getInstance().SetGameState(50);

        // After the teardown above this condition is always true; it only keeps the build code
        // inside a block.
        if (bCreate[3] == false)
        {
            // Stored so that GetBossIndex can later report which floor the detail list shows.
            AdventureBossIndex = index;

            // PartItem2 is a different prefab from the floor lists, but it uses the same layout:
            // the scroll view is on child 0.
            TempAdventure = (GameObject)Object.Instantiate(TALVENOPart6Controller.getInstance().PartItem2);
            TempAdventure.transform.parent = ParentObj.transform;
            TALVENOScrollView tmpScrollList = TempAdventure.transform.GetChild(0).GetComponent<TALVENOScrollView>();
            menuList[3] = tmpScrollList;

            // Creates ten header rows. Row 1 holds the introduction text, row 6 the boss card and
            // row 9 a title, and every other row is an empty GameObject that only takes up a
            // position.
            for (int i = 0; i < 10; ++i)
            {
                GameObject item1;
                if (i == 1)
                {
                    item1 = (GameObject)Object.Instantiate(TALVENOPart6Controller.getInstance().LootTitleItem);
                    item1.transform.GetChild(0).GetComponent<MDSQYText>().text = TALVENOPart6Controller.getInstance().AdventureBossList[index].introduce;
                }
                else if (i == 6)
                {

                    // The BossItem card keeps its text fields under child 0 and the monster
                    // portrait anchor at child 1.
                    item1 = (GameObject)Object.Instantiate(TALVENOPart6Controller.getInstance().BossItem);
                    TALVENOPetView petView = TALVENOPetView.CreatePetView();
                    petView.IconID = TALVENOPart6Controller.getInstance().AdventureBossList[index].monsterID;
                    // The portrait is parented first and then given the anchor's world position,
                    // so it sits exactly on the anchor.
                    petView.transform.parent = item1.transform.GetChild(1).gameObject.transform;
                    petView.transform.position = item1.transform.GetChild(1).gameObject.transform.position;

                    // Child indexes 0 to 6 under the card's first child receive the city name,
                    // boss name, floor name, description and the three support texts. Note that
                    // child 1 gets the boss name and child 2 the floor name.
                    item1.transform.GetChild(0).GetChild(0).GetComponent<MDSQYText>().text = TALVENOPart6Controller.getInstance().AdventureBossList[index].cityName;
                    item1.transform.GetChild(0).GetChild(2).GetComponent<MDSQYText>().text = TALVENOPart6Controller.getInstance().AdventureBossList[index].floorName;
                    item1.transform.GetChild(0).GetChild(1).GetComponent<MDSQYText>().text = TALVENOPart6Controller.getInstance().AdventureBossList[index].BossName;
                    item1.transform.GetChild(0).GetChild(3).GetComponent<MDSQYText>().text = TALVENOPart6Controller.getInstance().AdventureBossList[index].description;
                    item1.transform.GetChild(0).GetChild(4).GetComponent<MDSQYText>().text = TALVENOPart6Controller.getInstance().AdventureBossList[index].gssupport;
                    item1.transform.GetChild(0).GetChild(5).GetComponent<MDSQYText>().text = TALVENOPart6Controller.getInstance().AdventureBossList[index].classsupport;
                    item1.transform.GetChild(0).GetChild(6).GetComponent<MDSQYText>().text = TALVENOPart6Controller.getInstance().AdventureBossList[index].teamsupport;
                }
                else if (i == 9)
                {
                    item1 = (GameObject)Object.Instantiate(TALVENOPart6Controller.getInstance().LootTitleItem);
                    // This title takes its type from the first entry of AdventureBossList, not
                    // from the tapped index.
                    item1.transform.GetChild(0).GetComponent<MDSQYText>().text = TALVENOPart6Controller.getInstance().AdventureBossList[0].type;
                }
                else
                {
                    // A bare GameObject is created at the scene root and handed to the list purely
                    // to fill the row.
                    item1 = new GameObject();
                }
                menuList[3].AddScrollItem(item1);
                // The header rows take the plain positions 0 to 9 in order.
                item1.transform.position = menuList[3].GetPos(i);
            }

            // Tracks the next free row position for loot rows. CreateNullGameObject overwrites it
            // on the first pass, so this starting 0 is never used for placement.
            int index2 = 0;

            // number sets how many loot rows are built. The switch covers item slots 1 to 15, so
            // any iteration past the fifteenth leaves name, rarity and ID empty, adds no spacers
            // and places a blank row at index2.
            for (int i = 0; i < TALVENOPart6Controller.getInstance().AdventureBossList[index].number; ++i)
            {
                // BossChildItem keeps the name, rarity and description texts under child 0. Under
                // child 1 it holds the icon anchor at child 0 and the animated sprite at child 1.
                GameObject item1 = (GameObject)Object.Instantiate(TALVENOPart6Controller.getInstance().BossChildItem);

                string name = string.Empty;
                string rarity = string.Empty;
                string description = string.Empty;
                // An ID of 0 is left in place only when no case matches, and in that situation
                // CreateShow is not called.
                int itemid = 0;

                switch (i)
                {
                    case 0:
                        {
                            // The first loot row starts after the ten header rows.
                            // CreateNullGameObject(2, 10) adds two spacers and returns 12, the
                            // item goes to position 12 and index2 becomes 13. The next case
                            // returns 15, so loot rows land at 12, 15, 18 and so on.
                            index2 = CreateNullGameObject(2, 10);
                            name = TALVENOPart6Controller.getInstance().AdventureBossList[index].itemName1;
                            rarity = TALVENOPart6Controller.getInstance().AdventureBossList[index].rarity1;
                            description = TALVENOPart6Controller.getInstance().AdventureBossList[index].itemDescription1;
                            itemid = TALVENOPart6Controller.getInstance().AdventureBossList[index].lootID1;
                            // The icon area is filled from the loot ID before any of the row's
                            // text is written.
                            CreateShow(itemid, item1);

                            break;
                        }
                    case 1:
                        {
                            // Each later slot continues from index2, which is one past the
                            // previous row, so every loot item uses three positions.
                            index2 = CreateNullGameObject(2, index2);
                            name = TALVENOPart6Controller.getInstance().AdventureBossList[index].itemName2;
                            rarity = TALVENOPart6Controller.getInstance().AdventureBossList[index].rarity2;
                            description = TALVENOPart6Controller.getInstance().AdventureBossList[index].itemDescription2;
                            itemid = TALVENOPart6Controller.getInstance().AdventureBossList[index].lootID2;
                            CreateShow(itemid, item1);

                            break;
                        }
                    case 2:
                        {
                            index2 = CreateNullGameObject(2, index2);
                            name = TALVENOPart6Controller.getInstance().AdventureBossList[index].itemName3;
                            rarity = TALVENOPart6Controller.getInstance().AdventureBossList[index].rarity3;
                            description = TALVENOPart6Controller.getInstance().AdventureBossList[index].itemDescription3;
                            itemid = TALVENOPart6Controller.getInstance().AdventureBossList[index].lootID3;
                            CreateShow(itemid, item1);

                            break;
                        }
                    case 3:
                        {
                            index2 = CreateNullGameObject(2, index2);
                            name = TALVENOPart6Controller.getInstance().AdventureBossList[index].itemName4;
                            rarity = TALVENOPart6Controller.getInstance().AdventureBossList[index].rarity4;
                            description = TALVENOPart6Controller.getInstance().AdventureBossList[index].itemDescription4;
                            itemid = TALVENOPart6Controller.getInstance().AdventureBossList[index].lootID4;
                            CreateShow(itemid, item1);

                            break;
                        }
                    case 4:
                        {
                            index2 = CreateNullGameObject(2, index2);
                            name = TALVENOPart6Controller.getInstance().AdventureBossList[index].itemName5;
                            rarity = TALVENOPart6Controller.getInstance().AdventureBossList[index].rarity5;
                            description = TALVENOPart6Controller.getInstance().AdventureBossList[index].itemDescription5;
                            itemid = TALVENOPart6Controller.getInstance().AdventureBossList[index].lootID5;
                            CreateShow(itemid, item1);

                            break;
                        }
                    case 5:
                        {
                            index2 = CreateNullGameObject(2, index2);
                            name = TALVENOPart6Controller.getInstance().AdventureBossList[index].itemName6;
                            rarity = TALVENOPart6Controller.getInstance().AdventureBossList[index].rarity6;
                            description = TALVENOPart6Controller.getInstance().AdventureBossList[index].itemDescription6;
                            itemid = TALVENOPart6Controller.getInstance().AdventureBossList[index].lootID6;
                            CreateShow(itemid, item1);

                            break;
                        }
                    case 6:
                        {
                            index2 = CreateNullGameObject(2, index2);
                            name = TALVENOPart6Controller.getInstance().AdventureBossList[index].itemName7;
                            rarity = TALVENOPart6Controller.getInstance().AdventureBossList[index].rarity7;
                            description = TALVENOPart6Controller.getInstance().AdventureBossList[index].itemDescription7;
                            itemid = TALVENOPart6Controller.getInstance().AdventureBossList[index].lootID7;
                            CreateShow(itemid, item1);

                            break;
                        }
                    case 7:
                        {
                            index2 = CreateNullGameObject(2, index2);
                            name = TALVENOPart6Controller.getInstance().AdventureBossList[index].itemName8;
                            rarity = TALVENOPart6Controller.getInstance().AdventureBossList[index].rarity8;
                            description = TALVENOPart6Controller.getInstance().AdventureBossList[index].itemDescription8;
                            itemid = TALVENOPart6Controller.getInstance().AdventureBossList[index].lootID8;
                            CreateShow(itemid, item1);

                            break;
                        }
                    case 8:
                        {
                            index2 = CreateNullGameObject(2, index2);
                            name = TALVENOPart6Controller.getInstance().AdventureBossList[index].itemName9;
                            rarity = TALVENOPart6Controller.getInstance().AdventureBossList[index].rarity9;
                            description = TALVENOPart6Controller.getInstance().AdventureBossList[index].itemDescription9;
                            itemid = TALVENOPart6Controller.getInstance().AdventureBossList[index].lootID9;
                            CreateShow(itemid, item1);

                            break;
                        }
                    case 9:
                        {
                            index2 = CreateNullGameObject(2, index2);
                            name = TALVENOPart6Controller.getInstance().AdventureBossList[index].itemName10;
                            rarity = TALVENOPart6Controller.getInstance().AdventureBossList[index].rarity10;
                            description = TALVENOPart6Controller.getInstance().AdventureBossList[index].itemDescription10;
                            itemid = TALVENOPart6Controller.getInstance().AdventureBossList[index].lootID10;
                            CreateShow(itemid, item1);

                            break;
                        }
                    case 10:
                        {
                            index2 = CreateNullGameObject(2, index2);
                            name = TALVENOPart6Controller.getInstance().AdventureBossList[index].itemName11;
                            rarity = TALVENOPart6Controller.getInstance().AdventureBossList[index].rarity11;
                            description = TALVENOPart6Controller.getInstance().AdventureBossList[index].itemDescription11;
                            itemid = TALVENOPart6Controller.getInstance().AdventureBossList[index].lootID11;
                            CreateShow(itemid, item1);

                            break;
                        }
                    case 11:
                        {
                            index2 = CreateNullGameObject(2, index2);
                            name = TALVENOPart6Controller.getInstance().AdventureBossList[index].itemName12;
                            rarity = TALVENOPart6Controller.getInstance().AdventureBossList[index].rarity12;
                            description = TALVENOPart6Controller.getInstance().AdventureBossList[index].itemDescription12;
                            itemid = TALVENOPart6Controller.getInstance().AdventureBossList[index].lootID12;
                            CreateShow(itemid, item1);

                            break;
                        }
                    case 12:
                        {
                            index2 = CreateNullGameObject(2, index2);
                            name = TALVENOPart6Controller.getInstance().AdventureBossList[index].itemName13;
                            rarity = TALVENOPart6Controller.getInstance().AdventureBossList[index].rarity13;
                            description = TALVENOPart6Controller.getInstance().AdventureBossList[index].itemDescription13;
                            itemid = TALVENOPart6Controller.getInstance().AdventureBossList[index].lootID13;
                            CreateShow(itemid, item1);

                            break;
                        }
                    case 13:
                        {
                            index2 = CreateNullGameObject(2, index2);
                            name = TALVENOPart6Controller.getInstance().AdventureBossList[index].itemName14;
                            rarity = TALVENOPart6Controller.getInstance().AdventureBossList[index].rarity14;
                            description = TALVENOPart6Controller.getInstance().AdventureBossList[index].itemDescription14;
                            itemid = TALVENOPart6Controller.getInstance().AdventureBossList[index].lootID14;
                            CreateShow(itemid, item1);

                            break;
                        }
                    case 14:
                        {
                            index2 = CreateNullGameObject(2, index2);
                            name = TALVENOPart6Controller.getInstance().AdventureBossList[index].itemName15;
                            rarity = TALVENOPart6Controller.getInstance().AdventureBossList[index].rarity15;
                            description = TALVENOPart6Controller.getInstance().AdventureBossList[index].itemDescription15;
                            itemid = TALVENOPart6Controller.getInstance().AdventureBossList[index].lootID15;
                            CreateShow(itemid, item1);

                            break;
                        }
                }

                // Text is written only when a rarity is present. Otherwise the row keeps its icon
                // but leaves the prefab's text unchanged.
                if (rarity != string.Empty)
                {
                    // The colour starts fully transparent, and a rarity that matches none of the
                    // three names keeps this zero-alpha colour.
                    Color rc = new Color(0.0f, 0.0f, 0.0f, 0.0f);
                    // RarityName[1] gives the opaque colour (1, 190/255 ≈ 0.745, 0), RarityName[0]
                    // gives (1, 104/255 ≈ 0.408, 0), and RarityName[2] gives a grey with every
                    // channel at 155/255 ≈ 0.608. string.Equals compares ordinally, so matching is
                    // exact and case-sensitive.
                    if (string.Equals(rarity, TALVENOPart6Controller.getInstance().RarityName[1]))
                    {
                        rc.a = 1.0f;
                        rc.r = 1.0f;
                        rc.g = 190.0f / 255.0f;
                        rc.b = 0.0f;
                    }
                    else if (string.Equals(rarity, TALVENOPart6Controller.getInstance().RarityName[0]))
                    {
                        rc.a = 1.0f;
                        rc.r = 1.0f;
                        rc.g = 104.0f / 255.0f;
                        rc.b = 0.0f;
                    }
                    else if (string.Equals(rarity, TALVENOPart6Controller.getInstance().RarityName[2]))
                    {
                        rc.a = 1.0f;
                        rc.r = 155.0f / 255.0f;
                        rc.g = 155.0f / 255.0f;
                        rc.b = 155.0f / 255.0f;
                    }


                    ((MDSQYText)item1.transform.GetChild(0).transform.GetChild(0).GetComponent<MDSQYText>()).text = name;
                    ((MDSQYText)item1.transform.GetChild(0).transform.GetChild(1).GetComponent<MDSQYText>()).text = rarity;
                    ((MDSQYText)item1.transform.GetChild(0).transform.GetChild(1).GetComponent<MDSQYText>()).textColor = rc;
                    ((MDSQYText)item1.transform.GetChild(0).transform.GetChild(2).GetComponent<MDSQYText>()).text = description;
                }

                // The row goes to the position that the spacers returned, and the increment leaves
                // index2 one past it for the next CreateNullGameObject call.
                menuList[3].AddScrollItem(item1);
                item1.transform.position = menuList[3].GetPos(index2);
                ++index2;
            }


            // Setting the flag here lets the next tap on either floor list find and destroy this
            // list.
            bCreate[3] = true;
        }

        // Runs after every rebuild: it hides the scroll view's first child, sizes the list for its
        // new row count and parks it off screen.
        menuList[3].transform.gameObject.transform.GetChild(0).transform.gameObject.SetActiveRecursively(false);

        menuList[3].UpdateHeight(true);
        menuList[3].transform.parent.position = ParentObj.transform.position + v3_OutPosition;

        // Passes 2 to the controller for the boss detail list; the common handler passes 3.
        TALVENOPart6Controller.getInstance().OnAdventureBtnClickIndex(2);
    }

    /// <summary>
    /// Adds num empty GameObjects to the detail list in slot 3 and returns index + num, which the
    /// caller uses as the position of the next real row. For example, num = 2 and index = 13 return
    /// 15. Both spacers are given the position GetPos(index + num). menuList[3] must already hold
    /// the new list before this is called.
    /// </summary>
    int CreateNullGameObject(int num,int index)
    {
        for (int i = 0; i < num; ++i)
        {
            GameObject obj = new GameObject();
            menuList[3].AddScrollItem(obj);
            obj.transform.position = menuList[3].GetPos(index + num);
        }
        return index + num;
    }
    #endregion

    #region 普通
    /// <summary>
    /// Common-floor counterpart of OnLootBtnClickIndex_1. It follows the same rebuild-on-every-tap
    /// flow and row layout, but reads AdventureCommonList, stores AdventureCommonIndex, sets state
    /// 51 and passes 3 to the controller.
    /// </summary>
    void OnLootBtnClickIndex_2(int index)
    {
        // Both loot handlers share slot 3 and its flag, so opening a common floor also destroys a
        // boss detail list, and the reverse is true as well.
        if (bCreate[3])
        {
            if (menuList[3].gameObject != null)
            {
                Object.Destroy(menuList[3].gameObject.transform.parent.gameObject);
            }
            bCreate[3] = false;
        }

        TALVENOPart6Controller.getInstance().SetGameState(51);

        if (bCreate[3] == false)
        {
            // Stored so that GetCommonIndex can later report which floor the detail list shows.
            AdventureCommonIndex = index;

            TempAdventure = (GameObject)Object.Instantiate(TALVENOPart6Controller.getInstance().PartItem2);
            TempAdventure.transform.parent = ParentObj.transform;
            TALVENOScrollView tmpScrollList = TempAdventure.transform.GetChild(0).GetComponent<TALVENOScrollView>();
            menuList[3] = tmpScrollList;

            // Builds the same ten header rows as the boss handler, filled from the common entry:
            // introduction at row 1, card at row 6 and title at row 9.
            for (int i = 0; i < 10; ++i)
            {
                GameObject item1;
                if (i == 1)
                {
                    item1 = (GameObject)Object.Instantiate(TALVENOPart6Controller.getInstance().LootTitleItem);
                    item1.transform.GetChild(0).GetComponent<MDSQYText>().text = TALVENOPart6Controller.getInstance().AdventureCommonList[index].introduce;
                }
                else if (i == 6)
                {

                    item1 = (GameObject)Object.Instantiate(TALVENOPart6Controller.getInstance().BossItem);
                    TALVENOPetView petView = TALVENOPetView.CreatePetView();
                    petView.IconID = TALVENOPart6Controller.getInstance().AdventureCommonList[index].monsterID;
                    petView.transform.parent = item1.transform.GetChild(1).gameObject.transform;
                    petView.transform.position = item1.transform.GetChild(1).gameObject.transform.position;

                    item1.transform.GetChild(0).GetChild(0).GetComponent<MDSQYText>().text = TALVENOPart6Controller.getInstance().AdventureCommonList[index].cityName;
                    item1.transform.GetChild(0).GetChild(2).GetComponent<MDSQYText>().text = TALVENOPart6Controller.getInstance().AdventureCommonList[index].floorName;
                    item1.transform.GetChild(0).GetChild(1).GetComponent<MDSQYText>().text = TALVENOPart6Controller.getInstance().AdventureCommonList[index].BossName;
                    item1.transform.GetChild(0).GetChild(3).GetComponent<MDSQYText>().text = TALVENOPart6Controller.getInstance().AdventureCommonList[index].description;
                    item1.transform.GetChild(0).GetChild(4).GetComponent<MDSQYText>().text = TALVENOPart6Controller.getInstance().AdventureCommonList[index].gssupport;
                    item1.transform.GetChild(0).GetChild(5).GetComponent<MDSQYText>().text = TALVENOPart6Controller.getInstance().AdventureCommonList[index].classsupport;
                    item1.transform.GetChild(0).GetChild(6).GetComponent<MDSQYText>().text = TALVENOPart6Controller.getInstance().AdventureCommonList[index].teamsupport;
                }
                else if (i == 9)
                {
                    item1 = (GameObject)Object.Instantiate(TALVENOPart6Controller.getInstance().LootTitleItem);
                    // This title takes its type from the first entry of AdventureCommonList, not
                    // from the tapped index.
                    item1.transform.GetChild(0).GetComponent<MDSQYText>().text = TALVENOPart6Controller.getInstance().AdventureCommonList[0].type;
                }
                else
                {
                    item1 = new GameObject();
                }
                menuList[3].AddScrollItem(item1);
                item1.transform.position = menuList[3].GetPos(i);
            }

            // As in the boss handler, the first case overwrites this starting value before any
            // loot row is placed.
            int index2 = 0;

            // For common floors the switch covers twenty item slots, against fifteen for bosses.
            // Iterations past the twentieth add a blank row at index2 without spacers.
            for (int i = 0; i < TALVENOPart6Controller.getInstance().AdventureCommonList[index].number; ++i)
            {
                GameObject item1 = (GameObject)Object.Instantiate(TALVENOPart6Controller.getInstance().BossChildItem);

                string name = string.Empty;
                string rarity = string.Empty;
                string description = string.Empty;
                int itemid = 0;

                switch (i)
                {
                    case 0:
                        {
                            // Uses the same numbering as the boss list: the first loot row lands
                            // at 12, then 15, 18 and so on.
                            index2 = CreateNullGameObject(2, 10);
                            name = TALVENOPart6Controller.getInstance().AdventureCommonList[index].itemName1;
                            rarity = TALVENOPart6Controller.getInstance().AdventureCommonList[index].rarity1;
                            description = TALVENOPart6Controller.getInstance().AdventureCommonList[index].itemDescription1;
                            itemid = TALVENOPart6Controller.getInstance().AdventureCommonList[index].lootID1;
                            CreateShow(itemid, item1);

                            break;
                        }
                    case 1:
                        {
                            index2 = CreateNullGameObject(2, index2);
                            name = TALVENOPart6Controller.getInstance().AdventureCommonList[index].itemName2;
                            rarity = TALVENOPart6Controller.getInstance().AdventureCommonList[index].rarity2;
                            description = TALVENOPart6Controller.getInstance().AdventureCommonList[index].itemDescription2;
                            itemid = TALVENOPart6Controller.getInstance().AdventureCommonList[index].lootID2;
                            CreateShow(itemid, item1);

                            break;
                        }
                    case 2:
                        {
                            index2 = CreateNullGameObject(2, index2);
                            name = TALVENOPart6Controller.getInstance().AdventureCommonList[index].itemName3;
                            rarity = TALVENOPart6Controller.getInstance().AdventureCommonList[index].rarity3;
                            description = TALVENOPart6Controller.getInstance().AdventureCommonList[index].itemDescription3;
                            itemid = TALVENOPart6Controller.getInstance().AdventureCommonList[index].lootID3;
                            CreateShow(itemid, item1);

                            break;
                        }
                    case 3:
                        {
                            index2 = CreateNullGameObject(2, index2);
                            name = TALVENOPart6Controller.getInstance().AdventureCommonList[index].itemName4;
                            rarity = TALVENOPart6Controller.getInstance().AdventureCommonList[index].rarity4;
                            description = TALVENOPart6Controller.getInstance().AdventureCommonList[index].itemDescription4;
                            itemid = TALVENOPart6Controller.getInstance().AdventureCommonList[index].lootID4;
                            CreateShow(itemid, item1);

                            break;
                        }
                    case 4:
                        {
                            index2 = CreateNullGameObject(2, index2);
                            name = TALVENOPart6Controller.getInstance().AdventureCommonList[index].itemName5;
                            rarity = TALVENOPart6Controller.getInstance().AdventureCommonList[index].rarity5;
                            description = TALVENOPart6Controller.getInstance().AdventureCommonList[index].itemDescription5;
                            itemid = TALVENOPart6Controller.getInstance().AdventureCommonList[index].lootID5;
                            CreateShow(itemid, item1);

                            break;
                        }
                    case 5:
                        {
                            index2 = CreateNullGameObject(2, index2);
                            name = TALVENOPart6Controller.getInstance().AdventureCommonList[index].itemName6;
                            rarity = TALVENOPart6Controller.getInstance().AdventureCommonList[index].rarity6;
                            description = TALVENOPart6Controller.getInstance().AdventureCommonList[index].itemDescription6;
                            itemid = TALVENOPart6Controller.getInstance().AdventureCommonList[index].lootID6;
                            CreateShow(itemid, item1);

                            break;
                        }
                    case 6:
                        {
                            index2 = CreateNullGameObject(2, index2);
                            name = TALVENOPart6Controller.getInstance().AdventureCommonList[index].itemName7;
                            rarity = TALVENOPart6Controller.getInstance().AdventureCommonList[index].rarity7;
                            description = TALVENOPart6Controller.getInstance().AdventureCommonList[index].itemDescription7;
                            itemid = TALVENOPart6Controller.getInstance().AdventureCommonList[index].lootID7;
                            CreateShow(itemid, item1);

                            break;
                        }
                    case 7:
                        {
                            index2 = CreateNullGameObject(2, index2);
                            name = TALVENOPart6Controller.getInstance().AdventureCommonList[index].itemName8;
                            rarity = TALVENOPart6Controller.getInstance().AdventureCommonList[index].rarity8;
                            description = TALVENOPart6Controller.getInstance().AdventureCommonList[index].itemDescription8;
                            itemid = TALVENOPart6Controller.getInstance().AdventureCommonList[index].lootID8;
                            CreateShow(itemid, item1);

                            break;
                        }
                    case 8:
                        {
                            index2 = CreateNullGameObject(2, index2);
                            name = TALVENOPart6Controller.getInstance().AdventureCommonList[index].itemName9;
                            rarity = TALVENOPart6Controller.getInstance().AdventureCommonList[index].rarity9;
                            description = TALVENOPart6Controller.getInstance().AdventureCommonList[index].itemDescription9;
                            itemid = TALVENOPart6Controller.getInstance().AdventureCommonList[index].lootID9;
                            CreateShow(itemid, item1);

                            break;
                        }
                    case 9:
                        {
                            index2 = CreateNullGameObject(2, index2);
                            name = TALVENOPart6Controller.getInstance().AdventureCommonList[index].itemName10;
                            rarity = TALVENOPart6Controller.getInstance().AdventureCommonList[index].rarity10;
                            description = TALVENOPart6Controller.getInstance().AdventureCommonList[index].itemDescription10;
                            itemid = TALVENOPart6Controller.getInstance().AdventureCommonList[index].lootID10;
                            CreateShow(itemid, item1);

                            break;
                        }
                    case 10:
                        {
                            index2 = CreateNullGameObject(2, index2);
                            name = TALVENOPart6Controller.getInstance().AdventureCommonList[index].itemName11;
                            rarity = TALVENOPart6Controller.getInstance().AdventureCommonList[index].rarity11;
                            description = TALVENOPart6Controller.getInstance().AdventureCommonList[index].itemDescription11;
                            itemid = TALVENOPart6Controller.getInstance().AdventureCommonList[index].lootID11;
                            CreateShow(itemid, item1);

                            break;
                        }
                    case 11:
                        {
                            index2 = CreateNullGameObject(2, index2);
                            name = TALVENOPart6Controller.getInstance().AdventureCommonList[index].itemName12;
                            rarity = TALVENOPart6Controller.getInstance().AdventureCommonList[index].rarity12;
                            description = TALVENOPart6Controller.getInstance().AdventureCommonList[index].itemDescription12;
                            itemid = TALVENOPart6Controller.getInstance().AdventureCommonList[index].lootID12;
                            CreateShow(itemid, item1);

                            break;
                        }
                    case 12:
                        {
                            index2 = CreateNullGameObject(2, index2);
                            name = TALVENOPart6Controller.getInstance().AdventureCommonList[index].itemName13;
                            rarity = TALVENOPart6Controller.getInstance().AdventureCommonList[index].rarity13;
                            description = TALVENOPart6Controller.getInstance().AdventureCommonList[index].itemDescription13;
                            itemid = TALVENOPart6Controller.getInstance().AdventureCommonList[index].lootID13;
                            CreateShow(itemid, item1);

                            break;
                        }
                    case 13:
                        {
                            index2 = CreateNullGameObject(2, index2);
                            name = TALVENOPart6Controller.getInstance().AdventureCommonList[index].itemName14;
                            rarity = TALVENOPart6Controller.getInstance().AdventureCommonList[index].rarity14;
                            description = TALVENOPart6Controller.getInstance().AdventureCommonList[index].itemDescription14;
                            itemid = TALVENOPart6Controller.getInstance().AdventureCommonList[index].lootID14;
                            CreateShow(itemid, item1);

                            break;
                        }
                    case 14:
                        {
                            index2 = CreateNullGameObject(2, index2);
                            name = TALVENOPart6Controller.getInstance().AdventureCommonList[index].itemName15;
                            rarity = TALVENOPart6Controller.getInstance().AdventureCommonList[index].rarity15;
                            description = TALVENOPart6Controller.getInstance().AdventureCommonList[index].itemDescription15;
                            itemid = TALVENOPart6Controller.getInstance().AdventureCommonList[index].lootID15;
                            CreateShow(itemid, item1);

                            break;
                        }
                    case 15:
                        {
                            index2 = CreateNullGameObject(2, index2);
                            name = TALVENOPart6Controller.getInstance().AdventureCommonList[index].itemName16;
                            rarity = TALVENOPart6Controller.getInstance().AdventureCommonList[index].rarity16;
                            description = TALVENOPart6Controller.getInstance().AdventureCommonList[index].itemDescription16;
                            itemid = TALVENOPart6Controller.getInstance().AdventureCommonList[index].lootID16;
                            CreateShow(itemid, item1);

                            break;
                        }
                    case 16:
                        {
                            index2 = CreateNullGameObject(2, index2);
                            name = TALVENOPart6Controller.getInstance().AdventureCommonList[index].itemName17;
                            rarity = TALVENOPart6Controller.getInstance().AdventureCommonList[index].rarity17;
                            description = TALVENOPart6Controller.getInstance().AdventureCommonList[index].itemDescription17;
                            itemid = TALVENOPart6Controller.getInstance().AdventureCommonList[index].lootID17;
                            CreateShow(itemid, item1);

                            break;
                        }
                    case 17:
                        {
                            index2 = CreateNullGameObject(2, index2);
                            name = TALVENOPart6Controller.getInstance().AdventureCommonList[index].itemName18;
                            rarity = TALVENOPart6Controller.getInstance().AdventureCommonList[index].rarity18;
                            description = TALVENOPart6Controller.getInstance().AdventureCommonList[index].itemDescription18;
                            itemid = TALVENOPart6Controller.getInstance().AdventureCommonList[index].lootID18;
                            CreateShow(itemid, item1);

                            break;
                        }
                    case 18:
                        {
                            index2 = CreateNullGameObject(2, index2);
                            name = TALVENOPart6Controller.getInstance().AdventureCommonList[index].itemName19;
                            rarity = TALVENOPart6Controller.getInstance().AdventureCommonList[index].rarity19;
                            description = TALVENOPart6Controller.getInstance().AdventureCommonList[index].itemDescription19;
                            itemid = TALVENOPart6Controller.getInstance().AdventureCommonList[index].lootID19;
                            CreateShow(itemid, item1);

                            break;
                        }
                    case 19:
                        {
                            index2 = CreateNullGameObject(2, index2);
                            name = TALVENOPart6Controller.getInstance().AdventureCommonList[index].itemName20;
                            rarity = TALVENOPart6Controller.getInstance().AdventureCommonList[index].rarity20;
                            description = TALVENOPart6Controller.getInstance().AdventureCommonList[index].itemDescription20;
                            itemid = TALVENOPart6Controller.getInstance().AdventureCommonList[index].lootID20;
                            CreateShow(itemid, item1);

                            break;
                        }
                }

                // Follows the same rule as the boss list: text is set only when a rarity string is
                // present.
                if (rarity != string.Empty)
                {
                    Color rc = new Color(0.0f, 0.0f, 0.0f, 0.0f);
                    // Uses the same three colours as the boss list. A rarity matching none of them
                    // keeps the transparent starting colour.
                    if (string.Equals(rarity, TALVENOPart6Controller.getInstance().RarityName[1]))
                    {
                        rc.a = 1.0f;
                        rc.r = 1.0f;
                        rc.g = 190.0f / 255.0f;
                        rc.b = 0.0f;
                    }
                    else if (string.Equals(rarity, TALVENOPart6Controller.getInstance().RarityName[0]))
                    {
                        rc.a = 1.0f;
                        rc.r = 1.0f;
                        rc.g = 104.0f / 255.0f;
                        rc.b = 0.0f;
                    }
                    else if (string.Equals(rarity, TALVENOPart6Controller.getInstance().RarityName[2]))
                    {
                        rc.a = 1.0f;
                        rc.r = 155.0f / 255.0f;
                        rc.g = 155.0f / 255.0f;
                        rc.b = 155.0f / 255.0f;
                    }


                    ((MDSQYText)item1.transform.GetChild(0).transform.GetChild(0).GetComponent<MDSQYText>()).text = name;
                    ((MDSQYText)item1.transform.GetChild(0).transform.GetChild(1).GetComponent<MDSQYText>()).text = rarity;
                    ((MDSQYText)item1.transform.GetChild(0).transform.GetChild(1).GetComponent<MDSQYText>()).textColor = rc;
                    ((MDSQYText)item1.transform.GetChild(0).transform.GetChild(2).GetComponent<MDSQYText>()).text = description;
                }

                // Places the row at the spacer-derived position and advances index2 past it.
                menuList[3].AddScrollItem(item1);
                item1.transform.position = menuList[3].GetPos(index2);
                ++index2;
            }

            // Setting the flag here lets the next tap on either floor list find and destroy this
            // list.
            bCreate[3] = true;
        }

        // Runs after every rebuild to hide the first child, size the list and park it off screen.
        menuList[3].transform.gameObject.transform.GetChild(0).transform.gameObject.SetActiveRecursively(false);

        menuList[3].UpdateHeight(true);
        menuList[3].transform.parent.position = ParentObj.transform.position + v3_OutPosition;

        // Passes 3 to the controller for the common detail list.
        TALVENOPart6Controller.getInstance().OnAdventureBtnClickIndex(3);
    }

    #endregion
    #endregion

    /// <summary>
    /// Maps four specific loot IDs, 6001, 6002, 6003 and 7000, to animation names for the sprite
    /// used by CreateShow. Any other ID returns string.Empty.
    /// </summary>
    string GetAnimationName(int index)
    {
        string name = string.Empty;

        switch (index)
        {
            case 6001:
                {
                    name = "EU-(C23456)-48";
                    break;
                }
            case 6002:
                {
                    name = "EU-(C23456)-47";
                    break;
                }
            case 6003:
                {
                    name = "EU-(C23456)-49";
                    break;
                }
            case 7000:
                {
                    name = "EU-(H0-H10)-29";
                    break;
                }
        }

        return name;
    }

    /// <summary>
    /// Parks every built list at the off-screen offset and clears all six flags. The list objects
    /// are not destroyed: the next CreateView or tap instantiates new ones and overwrites the
    /// matching menuList slots. With bCreate[3] cleared, the next loot tap also skips its Destroy
    /// step.
    /// </summary>
    public void ResetPos()
    {
        for (int i = 0; i < menuList.Length; ++i)
        {
            // Slots that were never built are still null and are skipped.
            if (menuList[i] != null)
            {
                menuList[i].transform.parent.position = ParentObj.transform.position + v3_OutPosition;
            }
        }

        for (int i = 0; i < bCreate.Length; ++i)
        {
            bCreate[i] = false;
        }
    }

    /// <summary>
    /// Chooses the icon for a loot row from its ID. IDs 1 to 3000 or 5000 to 5003 give a pet
    /// portrait, 3104 to 3275 give a skill icon, and 6001 and above give an animation on the sprite
    /// slot. IDs in none of these ranges, such as 0, 3050 or 5500, leave the icon area untouched.
    /// For example, 6002 plays the name that GetAnimationName returns for it, while 6500 passes
    /// string.Empty to PlayAnim.
    /// </summary>
    public void CreateShow(int ID, GameObject obj)
    {
        if ((ID >= 1 && ID <= 3000)
            || (ID >= 5000 && ID <= 5003))
        {
            CreatePet(ID, obj);
        }
        else if (ID >= 3104 && ID <= 3275)
        {
            CreateSkill(ID, obj);
        }
        else if (ID >= 6001)
        {
            // The animation plays on child 1 of the icon area, the same sprite that CreatePet and
            // CreateSkill switch off.
            obj.transform.GetChild(1).transform.GetChild(1).GetComponent<TALVENOSprite>().PlayAnim(GetAnimationName(ID));
        }
    }

    /// <summary>
    /// Creates a pet view for ID and parents it under the icon anchor (obj child 1, then child 0),
    /// copying the anchor's world position. It then deactivates the sibling sprite at child 1 so
    /// that the sprite does not show alongside the portrait.
    /// </summary>
    public void CreatePet(int ID, GameObject obj)
    {
        TALVENOPetView petView = TALVENOPetView.CreatePetView();

        petView.IconID = ID;
        petView.transform.parent = obj.transform.GetChild(1).transform.GetChild(0).gameObject.transform;
        petView.transform.position = obj.transform.GetChild(1).transform.GetChild(0).gameObject.transform.position;

        obj.transform.GetChild(1).transform.GetChild(1).gameObject.SetActiveRecursively(false);
    }

    /// <summary>
    /// Works like CreatePet but creates a skill view. bStarActive is cleared and the icon ID is set
    /// before the view is parented under the anchor, and afterwards the animated sprite slot is
    /// switched off in the same way.
    /// </summary>
    public void CreateSkill(int ID, GameObject obj)
    {
        TALVENOSkillView factiveSkillview = TALVENOSkillView.CreateSkillView();

        factiveSkillview.bStarActive = false;
        factiveSkillview.iconID = ID;
        factiveSkillview.transform.parent = obj.transform.GetChild(1).transform.GetChild(0).gameObject.transform;
        factiveSkillview.transform.position = obj.transform.GetChild(1).transform.GetChild(0).gameObject.transform.position;

        obj.transform.GetChild(1).transform.GetChild(1).gameObject.SetActiveRecursively(false);
    }
}
