/*
 * Builds a help menu and, for each tapped entry, a help page under a parent object, keeping every
 * built scroll view parked at an offset from the parent. A single shared instance stores the views
 * in a nine-slot array indexed by Part6Level values, with a matching array of built flags.
 * CreateView makes the top-level list from the controller's HelpName array and subscribes
 * OnHelpBtnClickIndex. A tap sets the controller's game state, builds that entry's page once,
 * parks it, and then calls the controller's OnHelpBtnClickIndex with the page's position in the
 * switch. ResetPos parks all built views and clears the flags, so later calls build fresh objects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class Part6Index7
{
    /// <summary>
    /// Set by SetParent. CreateView and every tap handler read its transform, so SetParent has to
    /// be called first.
    /// </summary>
    private GameObject ParentObj;

    /// <summary>
    /// Holds the one shared instance; all menus and flags live on it.
    /// </summary>
    private static Part6Index7 me;

    //存储菜单当前状态
    private bool[] bCreate = new bool[9];
    //列表
    private TALVENOScrollView[] menuList = new TALVENOScrollView[9];
    //图标的位置
    private Vector3 v3_InPosition = new Vector3(0, 0, -0.5f);
    /// <summary>
    /// Parking offset added to ParentObj's position for every view built here: 14.5 along x and
    /// -0.5 along z.
    /// </summary>
    private Vector3 v3_OutPosition = new Vector3(14.5f, 0, -0.5f);

    /// <summary>
    /// Creates the shared instance on the first call and returns the same one afterwards.
    /// </summary>
    public static Part6Index7 getInstance()
    {
        if (me == null)
        {
            me = new Part6Index7();
        }
        return me;
    }

    //设置父设备
    public void SetParent(GameObject obj)
    {
        ParentObj = obj;
    }

    //获取List
    public TALVENOScrollView GetScrollList(int index)
    {
        // Returns null for a slot whose view has not been built yet; an index outside 0 to 8
        // throws.
        return menuList[index];
    }

    //创建界面
    public void CreateView()
    {
        // The list is instantiated only while its flag is clear. Everything after this block runs
        // on each call, so a repeat call re-hides, re-measures and re-parks the existing list.
        if (!bCreate[(int)Part6Level.helpIndex0])
        {
            // The PartItem prefab's first child carries the scroll view, and the prefab root
            // becomes a child of ParentObj.
            GameObject List = (GameObject)UnityEngine.Object.Instantiate(TALVENOPart6Controller.getInstance().PartItem);
            List.transform.parent = ParentObj.transform;
            TALVENOScrollView menu = List.transform.GetChild(0).GetComponent<TALVENOScrollView>();
            menuList[(int)Part6Level.helpIndex0] = menu;

            //载入子菜单
            for (int i = 0; i < TALVENOPart6Controller.getInstance().HelpName.Length; i++)
            {
                // Each entry is a copy of the controller's Item prefab, labelled from HelpName in
                // order.
                GameObject obj = (GameObject)UnityEngine.Object.Instantiate(TALVENOPart6Controller.getInstance().Item);
                obj.transform.GetChild(0).GetComponent<MDSQYText>().text = TALVENOPart6Controller.getInstance().HelpName[i];
                // Icons come from consecutive mesh indices starting at 21, one per entry: entry 0
                // gets 21, entry 1 gets 22, and so on.
                obj.transform.GetChild(1).GetChild(0).GetComponent<SQYFBXSprite>().SetMeshWithIndex(21 + i);
                menuList[(int)Part6Level.helpIndex0].AddScrollItem(obj);
                // An entry is placed at the slot the scroll view computes for index i only after
                // it has been added.
                obj.transform.position = menuList[(int)Part6Level.helpIndex0].GetPos(i);
            }
            bCreate[(int)Part6Level.helpIndex0] = true;
        }
        // Hides the list's first child and its descendants on every call.
        menuList[(int)Part6Level.helpIndex0].gameObject.transform.GetChild(0).transform.gameObject.SetActiveRecursively(false);
        // Removing the handler before adding it keeps exactly one subscription, even though this
        // line runs on every CreateView call. Without the removal, each repeat call would add
        // another subscription, and one tap would run the handler several times.
        menuList[(int)Part6Level.helpIndex0].myOnTapDeletate -= OnHelpBtnClickIndex;
        menuList[(int)Part6Level.helpIndex0].myOnTapDeletate += OnHelpBtnClickIndex;
        menuList[(int)Part6Level.helpIndex0].UpdateHeight(true);
        menuList[(int)Part6Level.helpIndex0].transform.parent.position = ParentObj.transform.position + v3_OutPosition;
    }


    ////点击按钮时,对应的索引
    private void OnHelpBtnClickIndex(int index)
    {
        // The game state is offset from Part6Level.BeginHelp by the tapped index; for example,
        // index 2 sets BeginHelp + 2. This runs even when the index matches no case below.
        TALVENOPart6Controller.getInstance().SetGameState((int)Part6Level.BeginHelp + index);
        switch (index)
        {
            // Builds the page in slot helpIndex1 with Part6HelpIndexChildNum.chapter1 rows. Every
            // case below has the same shape and differs only in slot, row count, content animation
            // and the number passed to the controller.
            case (int)Part6HelpIndex.newBeginner:
                if (!bCreate[(int)Part6Level.helpIndex1])
                {
                    // Pages use the HelpParentItem prefab as their container rather than PartItem;
                    // its first child holds the scroll view.
                    GameObject List = (GameObject)UnityEngine.Object.Instantiate(TALVENOPart6Controller.getInstance().HelpParentItem);
                    List.transform.parent = ParentObj.transform;
                    TALVENOScrollView menu = List.transform.GetChild(0).GetComponent<TALVENOScrollView>();
                    menuList[(int)Part6Level.helpIndex1] = menu;
                    //载入子菜单
                    for (int i = 0; i < (int)Part6HelpIndexChildNum.chapter1; i++)
                    {
                        // Only the middle row holds content. With a row count of 5, 5 / 2 is 2, so
                        // row 2 gets the helpchild prefab, and rows 0, 1, 3 and 4 get empty
                        // GameObjects that only take up space in the scroll view. With an even
                        // count such as 4, 4 / 2 is also 2, the later of the two middle rows.
                        GameObject obj;
                        if (i == (int)Part6HelpIndexChildNum.chapter1 / 2)
                        {
                            obj = (GameObject)UnityEngine.Object.Instantiate(PrefabLoader.getPrefab("Pack/helpchild", LoadType.GAMEOBJECT));
                            // The animation plays on the prefab's first child; this page plays
                            // "0001".
                            obj.transform.GetChild(0).GetComponent<TALVENOSprite>().PlayAnim("0001");
                        }
                        else
                            obj = new GameObject();
                        // Rows are added in order, so GetPos(i) gives the slot of the row just
                        // added.
                        menuList[(int)Part6Level.helpIndex1].AddScrollItem(obj);
                        obj.transform.position = menuList[(int)Part6Level.helpIndex1].GetPos(i);
                    }

                    bCreate[(int)Part6Level.helpIndex1] = true;
                }
                // Like the top-level list, the page is re-hidden, re-measured and re-parked on
                // every tap, whether it was just built or already existed.
                menuList[(int)Part6Level.helpIndex1].gameObject.transform.GetChild(0).transform.gameObject.SetActiveRecursively(false);
                menuList[(int)Part6Level.helpIndex1].UpdateHeight(true);
                menuList[(int)Part6Level.helpIndex1].transform.parent.position = ParentObj.transform.position + v3_OutPosition;
                // Control goes to the controller with this page's position, 0, only after the page
                // is in place.
                TALVENOPart6Controller.getInstance().OnHelpBtnClickIndex(0);
                break;
            // Same shape as the case above, with slot helpIndex2, animation "0000" and controller
            // position 1.
            case (int)Part6HelpIndex.onTap:
                if (!bCreate[(int)Part6Level.helpIndex2])
                {
                    GameObject List = (GameObject)UnityEngine.Object.Instantiate(TALVENOPart6Controller.getInstance().HelpParentItem);
                    List.transform.parent = ParentObj.transform;
                    TALVENOScrollView menu = List.transform.GetChild(0).GetComponent<TALVENOScrollView>();
                    menuList[(int)Part6Level.helpIndex2] = menu;
                    //载入子菜单
                    for (int i = 0; i < (int)Part6HelpIndexChildNum.chapter1; i++)
                    {
                        GameObject obj;
                        if (i == (int)Part6HelpIndexChildNum.chapter1 / 2)
                        {
                            obj = (GameObject)UnityEngine.Object.Instantiate(PrefabLoader.getPrefab("Pack/helpchild", LoadType.GAMEOBJECT));
                            obj.transform.GetChild(0).GetComponent<TALVENOSprite>().PlayAnim("0000");
                        }
                        else
                            obj = new GameObject();
                        menuList[(int)Part6Level.helpIndex2].AddScrollItem(obj);
                        obj.transform.position = menuList[(int)Part6Level.helpIndex2].GetPos(i);
                    }
                    bCreate[(int)Part6Level.helpIndex2] = true;
                }
                menuList[(int)Part6Level.helpIndex2].gameObject.transform.GetChild(0).transform.gameObject.SetActiveRecursively(false);
                menuList[(int)Part6Level.helpIndex2].UpdateHeight(true);
                menuList[(int)Part6Level.helpIndex2].transform.parent.position = ParentObj.transform.position + v3_OutPosition;
                TALVENOPart6Controller.getInstance().OnHelpBtnClickIndex(1);
                break;
            // Uses the chapter2 row count instead of chapter1, with slot helpIndex3, animation
            // "0003" and controller position 2.
            case (int)Part6HelpIndex.Powerful:
                if (!bCreate[(int)Part6Level.helpIndex3])
                {
                    GameObject List = (GameObject)UnityEngine.Object.Instantiate(TALVENOPart6Controller.getInstance().HelpParentItem);
                    List.transform.parent = ParentObj.transform;
                    TALVENOScrollView menu = List.transform.GetChild(0).GetComponent<TALVENOScrollView>();
                    menuList[(int)Part6Level.helpIndex3] = menu;
                    //载入子菜单
                    for (int i = 0; i < (int)Part6HelpIndexChildNum.chapter2; i++)
                    {
                        GameObject obj;
                        if (i == (int)Part6HelpIndexChildNum.chapter2 / 2)
                        {
                            obj = (GameObject)UnityEngine.Object.Instantiate(PrefabLoader.getPrefab("Pack/helpchild", LoadType.GAMEOBJECT));
                            obj.transform.GetChild(0).GetComponent<TALVENOSprite>().PlayAnim("0003");
                        }
                        else
                            obj = new GameObject();
                        menuList[(int)Part6Level.helpIndex3].AddScrollItem(obj);
                        obj.transform.position = menuList[(int)Part6Level.helpIndex3].GetPos(i);
                    }
                    bCreate[(int)Part6Level.helpIndex3] = true;
                }
                menuList[(int)Part6Level.helpIndex3].gameObject.transform.GetChild(0).transform.gameObject.SetActiveRecursively(false);
                menuList[(int)Part6Level.helpIndex3].UpdateHeight(true);
                menuList[(int)Part6Level.helpIndex3].transform.parent.position = ParentObj.transform.position + v3_OutPosition;
                TALVENOPart6Controller.getInstance().OnHelpBtnClickIndex(2);
                break;
            // Uses chapter2 rows, slot helpIndex4, animation "0005" and controller position 3.
            case (int)Part6HelpIndex.monsterLine:
                if (!bCreate[(int)Part6Level.helpIndex4])
                {
                    GameObject List = (GameObject)UnityEngine.Object.Instantiate(TALVENOPart6Controller.getInstance().HelpParentItem);
                    List.transform.parent = ParentObj.transform;
                    TALVENOScrollView menu = List.transform.GetChild(0).GetComponent<TALVENOScrollView>();
                    menuList[(int)Part6Level.helpIndex4] = menu;
                    //载入子菜单
                    for (int i = 0; i < (int)Part6HelpIndexChildNum.chapter2; i++)
                    {
                        GameObject obj;
                        if (i == (int)Part6HelpIndexChildNum.chapter2 / 2)
                        {
                            obj = (GameObject)UnityEngine.Object.Instantiate(PrefabLoader.getPrefab("Pack/helpchild", LoadType.GAMEOBJECT));
                            obj.transform.GetChild(0).GetComponent<TALVENOSprite>().PlayAnim("0005");
                        }
                        else
                            obj = new GameObject();
                        menuList[(int)Part6Level.helpIndex4].AddScrollItem(obj);
                        obj.transform.position = menuList[(int)Part6Level.helpIndex4].GetPos(i);
                    }
                    bCreate[(int)Part6Level.helpIndex4] = true;
                }
                menuList[(int)Part6Level.helpIndex4].gameObject.transform.GetChild(0).transform.gameObject.SetActiveRecursively(false);
                menuList[(int)Part6Level.helpIndex4].UpdateHeight(true);
                menuList[(int)Part6Level.helpIndex4].transform.parent.position = ParentObj.transform.position + v3_OutPosition;
                TALVENOPart6Controller.getInstance().OnHelpBtnClickIndex(3);
                break;
            // Uses chapter2 rows, slot helpIndex5, animation "0004" and controller position 4.
            case (int)Part6HelpIndex.chapter1500:
                if (!bCreate[(int)Part6Level.helpIndex5])
                {
                    GameObject List = (GameObject)UnityEngine.Object.Instantiate(TALVENOPart6Controller.getInstance().HelpParentItem);
                    List.transform.parent = ParentObj.transform;
                    TALVENOScrollView menu = List.transform.GetChild(0).GetComponent<TALVENOScrollView>();
                    menuList[(int)Part6Level.helpIndex5] = menu;
                    //载入子菜单
                    for (int i = 0; i < (int)Part6HelpIndexChildNum.chapter2; i++)
                    {
                        GameObject obj;
                        if (i == (int)Part6HelpIndexChildNum.chapter2 / 2)
                        {
                            obj = (GameObject)UnityEngine.Object.Instantiate(PrefabLoader.getPrefab("Pack/helpchild", LoadType.GAMEOBJECT));
                            obj.transform.GetChild(0).GetComponent<TALVENOSprite>().PlayAnim("0004");
                        }
                        else
                            obj = new GameObject();
                        menuList[(int)Part6Level.helpIndex5].AddScrollItem(obj);
                        obj.transform.position = menuList[(int)Part6Level.helpIndex5].GetPos(i);
                    }
                    bCreate[(int)Part6Level.helpIndex5] = true;
                }
                menuList[(int)Part6Level.helpIndex5].gameObject.transform.GetChild(0).transform.gameObject.SetActiveRecursively(false);
                menuList[(int)Part6Level.helpIndex5].UpdateHeight(true);
                menuList[(int)Part6Level.helpIndex5].transform.parent.position = ParentObj.transform.position + v3_OutPosition;
                TALVENOPart6Controller.getInstance().OnHelpBtnClickIndex(4);
                break;
            // Returns to the chapter1 row count, with slot helpIndex6, animation "0002" and
            // controller position 5.
            case (int)Part6HelpIndex.symbol:
                if (!bCreate[(int)Part6Level.helpIndex6])
                {
                    GameObject List = (GameObject)UnityEngine.Object.Instantiate(TALVENOPart6Controller.getInstance().HelpParentItem);
                    List.transform.parent = ParentObj.transform;
                    TALVENOScrollView menu = List.transform.GetChild(0).GetComponent<TALVENOScrollView>();
                    menuList[(int)Part6Level.helpIndex6] = menu;
                    //载入子菜单
                    for (int i = 0; i < (int)Part6HelpIndexChildNum.chapter1; i++)
                    {
                        GameObject obj;
                        if (i == (int)Part6HelpIndexChildNum.chapter1 / 2)
                        {
                            obj = (GameObject)UnityEngine.Object.Instantiate(PrefabLoader.getPrefab("Pack/helpchild", LoadType.GAMEOBJECT));
                            obj.transform.GetChild(0).GetComponent<TALVENOSprite>().PlayAnim("0002");
                        }
                        else
                            obj = new GameObject();
                        menuList[(int)Part6Level.helpIndex6].AddScrollItem(obj);
                        obj.transform.position = menuList[(int)Part6Level.helpIndex6].GetPos(i);
                    }
                    bCreate[(int)Part6Level.helpIndex6] = true;
                }
                menuList[(int)Part6Level.helpIndex6].gameObject.transform.GetChild(0).transform.gameObject.SetActiveRecursively(false);
                menuList[(int)Part6Level.helpIndex6].UpdateHeight(true);
                menuList[(int)Part6Level.helpIndex6].transform.parent.position = ParentObj.transform.position + v3_OutPosition;
                TALVENOPart6Controller.getInstance().OnHelpBtnClickIndex(5);
                break;
            // Uses chapter2 rows in slot helpIndex7, but the middle row comes from the helpchild2
            // prefab and no animation is started on it; the controller position is 6.
            case (int)Part6HelpIndex.event2:
                if (!bCreate[(int)Part6Level.helpIndex7])
                {
                    GameObject List = (GameObject)UnityEngine.Object.Instantiate(TALVENOPart6Controller.getInstance().HelpParentItem);
                    List.transform.parent = ParentObj.transform;
                    TALVENOScrollView menu = List.transform.GetChild(0).GetComponent<TALVENOScrollView>();
                    menuList[(int)Part6Level.helpIndex7] = menu;
                    //载入子菜单
                    for (int i = 0; i < (int)Part6HelpIndexChildNum.chapter2; i++)
                    {
                        GameObject obj;
                        if (i == (int)Part6HelpIndexChildNum.chapter2 / 2)
                        {
                            obj = (GameObject)UnityEngine.Object.Instantiate(PrefabLoader.getPrefab("Pack/helpchild2", LoadType.GAMEOBJECT));
                        }
                        else
                            obj = new GameObject();
                        menuList[(int)Part6Level.helpIndex7].AddScrollItem(obj);
                        obj.transform.position = menuList[(int)Part6Level.helpIndex7].GetPos(i);
                    }
                    bCreate[(int)Part6Level.helpIndex7] = true;
                }
                menuList[(int)Part6Level.helpIndex7].gameObject.transform.GetChild(0).transform.gameObject.SetActiveRecursively(false);
                menuList[(int)Part6Level.helpIndex7].UpdateHeight(true);
                menuList[(int)Part6Level.helpIndex7].transform.parent.position = ParentObj.transform.position + v3_OutPosition;
                TALVENOPart6Controller.getInstance().OnHelpBtnClickIndex(6);
                break;
        }
    }

    /// <summary>
    /// Parks every built view at the offset and clears all nine flags. The views stay in the scene,
    /// so afterwards each CreateView or tap instantiates a new object for its slot and overwrites
    /// the array entry.
    /// </summary>
    public void ResetPos()
    {
        for (int i = 0; i < menuList.Length; i++)
        {
            if (menuList[i] != null)
            {
                // A view's parent is the instantiated prefab root, so moving the parent moves the
                // whole page.
                menuList[i].transform.parent.position = ParentObj.transform.position + v3_OutPosition;
            }
        }
        for (int i = 0; i < bCreate.Length; i++)
        {
            bCreate[i] = false;
        }
    }
}
