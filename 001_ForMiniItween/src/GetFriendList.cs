/*
 * Builds the friend picker from a prefab and acts as delegate for its TALVENOScrollView.
 * createInstance spawns the prefab, records the view in the static self and calls FreshList, which
 * fetches the friends and then resets and reloads the scroll view. The scroll view then asks for
 * the count and for cells by index. A tap closes any open FriendTeamView before opening one for
 * the picked friend, and OnBtnOther tears both down.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The friend picker of the friend screen: the player's friends, one FriendItemCtrl row each; a
/// pick shows that friend's team. OnBtnOther closes it. The view open is self.
/// </summary>
public class GetFriendList : MDBaseAlertView, TALVENOScrollDelegate
{
    public static GetFriendList self;

    public TALVENOScrollView scrView;

    private List<FriendList> friends = new List<FriendList>();
    private GameObject itemTemp;

    public static GetFriendList createInstance()
    {
        GameObject prefab = PrefabLoader.getPrefab("Pack/quavedex/FriendView/GetFriendList", LoadType.GAMEOBJECT) as GameObject;
        if (prefab == null)
        {
            return null;
        }
        GameObject go = Instantiate(prefab) as GameObject;
        GetFriendList view = go.GetComponent<GetFriendList>();
        if (view != null)
        {
            self = view;
            view.FreshList();
        }
        return view;
    }

    public void FreshList()
    {
        onApplicationLaunched.playerController.friendCtrl.getFriendList(out friends);
        // A null result becomes an empty list, so friends.Count in NumberOfScrollCells and the
        // index checks never dereference null.
        if (friends == null)
        {
            friends = new List<FriendList>();
        }
        if (scrView != null)
        {
            scrView.csDelegate = this;
            scrView.AllReset();
            scrView.reloadData();
        }
    }

    public override void OnBtnOther()
    {
        if (FriendTeamView._fdteam != null)
        {
            FriendTeamView._fdteam.destory();
        }
        // Clears self only when it still points here, so closing an older view does not wipe a
        // newer one.
        if (self == this)
        {
            self = null;
        }
        base.OnBtnOther();
        Destroy(gameObject);
    }

    public TALVENOScrollViewCell TALVENOScrollCellWithIndex(TALVENOScrollView sView, int index)
    {
        // Reuses cached cells tagged with identifier 2, the same tag new rows get below, so reuse
        // only returns FriendItem rows.
        FriendItemCtrl item = sView.getCacheCellsWithIdentifier(2) as FriendItemCtrl;
        if (item == null)
        {
            if (itemTemp == null)
            {
                // The row prefab is loaded once and kept in itemTemp for later cells.
                itemTemp = PrefabLoader.getPrefab("Pack/quavedex/FriendView/FriendItem", LoadType.GAMEOBJECT) as GameObject;
            }
            GameObject go = Instantiate(itemTemp) as GameObject;
            item = go == null ? null : go.GetComponent<FriendItemCtrl>();
            if (item == null)
            {
                return null;
            }
            item.identifier = 2;
        }
        item.FreshUIWith(friends[index]);
        return item;
    }

    public int NumberOfScrollCells()
    {
        return friends.Count;
    }

    public void selectScrollViewCellAndIndex(TALVENOScrollViewCell aCell, int index)
    {
        if (index < 0 || index >= friends.Count)
        {
            return;
        }
        if (FriendTeamView._fdteam != null)
        {
            FriendTeamView._fdteam.destory();
        }
        FriendTeamView.getInstance(friends[index]);
    }

    public void holdScrollViewCellAndIndex(TALVENOScrollViewCell aCell, int index)
    {
    }

    public void updataShowScrollViewCell(TALVENOScrollViewCell aCell, int index)
    {
        FriendItemCtrl item = aCell as FriendItemCtrl;
        if (item != null && index < friends.Count)
        {
            item.FreshUIWith(friends[index]);
        }
    }
}
