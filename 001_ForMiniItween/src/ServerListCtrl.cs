/*
 * Builds a pop-up server list in a scroll view and acts as that view's delegate. Its rows are a
 * heading, rows of logged servers, a second heading, then rows of all servers, with two servers
 * per row. getInstance makes the one instance from a prefab and calls init. init keeps at most the
 * first two logged servers, adds a stat-8 placeholder when there are none, counts the rows and
 * reloads the view. TALVENOScrollCellWithIndex supplies each row's cell, from Create when new or
 * through FleshUI when reused; both map a row index to a heading or data row the same way. A click
 * on a cell reaches OnBtnClick, which passes the server on through onClick and shrinks and
 * destroys the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class ServerListCtrl : MonoBehaviour, TALVENOScrollDelegate {
    [SerializeField]
    private GameObject pb_ServerItem;
    [SerializeField]
    private TALVENOScrollView scrView;

    private List<PartitionServer> ServerList = new List<PartitionServer>();
    private List<PartitionServer> LoggedSeverList = new List<PartitionServer>();

    /// <summary>
    /// Cells by row index, read by FleshUI. Create appends each new cell, and reused cells are
    /// written at their row index.
    /// </summary>
    List<ServerItemCtrl> cellList = new List<ServerItemCtrl>();
    PartitionServer selectedPartitionServer;

    private const int BTN_SHOW_SERVER_LIST = 0;

    public delegate void mFunc(PartitionServer server);
    public event mFunc onClick; 	//Raised with the chosen server before the list closes.

    private void OnButtonClick(int index) {
        switch(index) {
            case BTN_SHOW_SERVER_LIST:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Total rows including the two heading rows, returned by NumberOfScrollCells.
    /// </summary>
    private int mItemCount;
    /// <summary>
    /// Never assigned, so it stays 0 and the logged-servers heading is always row 0.
    /// </summary>
    private int mLoggerItemIndex;
    /// <summary>
    /// Row of the second heading; rows between 0 and it show logged servers, rows after it show the
    /// full list.
    /// </summary>
    private int mServerListIndex = -1;
    private const int SHOW_LOGGEDSERVER_COUNT = 2;

    /// <summary>
    /// The scroll view returns a cached cell if it has one. The cached cell is then refreshed
    /// through cellList by index, so it is first stored in cellList at that index.
    /// </summary>
    public TALVENOScrollViewCell TALVENOScrollCellWithIndex(TALVENOScrollView scrView, int index) {
        TALVENOScrollViewCell ret;	//UI项
        ret = scrView.getCacheCellsWithIdentifier(ServerItemCtrl.SERVRE_LIST);
        if(ret == null) {
            ret = Create(index);
            ret.identifier = ServerItemCtrl.SERVRE_LIST;	//设置可重用标识
        } else {
            ServerItemCtrl cachedCell = (ServerItemCtrl)ret;
            cachedCell.index = index;
            // Pads with nulls so the assignment below is in range when the cached cell's index
            // lies past the end of cellList.
            while(cellList.Count <= index) {
                cellList.Add(null);
            }
            cellList[index] = cachedCell;
            ret = FleshUI(index);
        }

        return ret;
    }

    public int NumberOfScrollCells() {
        return mItemCount;
    }

    public void selectScrollViewCellAndIndex(TALVENOScrollViewCell aCell, int index) {}	//选中cell时触发
    public void holdScrollViewCellAndIndex(TALVENOScrollViewCell aCell, int index) {}	//手指按下cell时
    public void updataShowScrollViewCell(TALVENOScrollViewCell aCell, int index) {}		//用于刷新cell时总会触发

    /// <summary>
    /// With 1 logged server and 5 servers there is 1 logged row, so mServerListIndex is 2. Adding 3
    /// server rows and 2 headings gives 6 rows, where rows 3 to 5 show servers 0-1, 2-3 and 4.
    /// </summary>
    private void howManyItem() {
        mItemCount = 0;
        if(LoggedSeverList != null) {
            // Two servers per row, rounding up: 3 servers need 3/2 + 3%2 = 2 rows.
            mItemCount += LoggedSeverList.Count / 2 + LoggedSeverList.Count % 2;
        }
        // Plus one because the first heading sits at row 0, before the logged rows.
        mServerListIndex = mItemCount + 1;

        if(ServerList != null) {
            mItemCount += ServerList.Count / 2 + ServerList.Count % 2;
        }

        //已登陆和列表二格
        mItemCount += 2;
    }

    private ServerItemCtrl Create(int index) {
        GameObject serverItem = Instantiate(pb_ServerItem) as GameObject;
        ServerItemCtrl serverCell = serverItem.GetComponent<ServerItemCtrl>();
        serverCell.index = index;
        // Subscribed once when the cell is made; a reused cell keeps this subscription.
        serverCell.onClick += OnBtnClick;

        if(index == mLoggerItemIndex) {
            serverCell.createItemUI(ServerItemCtrl.LOGGED_SERVER);
        } else if(index == mServerListIndex) {
            serverCell.createItemUI(ServerItemCtrl.SERVRE_LIST);
        } else {
            if(index < mServerListIndex) {
                // Row 1 becomes logged row 0, since row 0 is the heading.
                serverCell.createItemUI(LoggedSeverList, selectedPartitionServer, index - 1);
            }
            if(index > mServerListIndex) {
                // With mServerListIndex 2, row 4 becomes server row 1, which shows servers 2 and
                // 3.
                serverCell.createItemUI(ServerList, selectedPartitionServer, index - mServerListIndex - 1);
            }
        }

        cellList.Add(serverCell);

        return serverCell;
    }

    private ServerItemCtrl FleshUI(int index) {
        ServerItemCtrl serverCell = cellList[index];
        if(index == mLoggerItemIndex) {
            serverCell.createItemUI(ServerItemCtrl.LOGGED_SERVER);
        } else if(index == mServerListIndex) {
            serverCell.createItemUI(ServerItemCtrl.SERVRE_LIST);
        } else {
            if(index < mServerListIndex) {
                serverCell.createItemUI(LoggedSeverList, selectedPartitionServer, index - 1);
            }
            if(index > mServerListIndex) {
                serverCell.createItemUI(ServerList, selectedPartitionServer, index - mServerListIndex - 1);
            }
        }

        return serverCell;
    }

    private void init(List<PartitionServer> allSerList, List<PartitionServer> loggedSerList, PartitionServer selected) {
        scrView.csDelegate = this;

        ServerList = allSerList;
        // When the caller's logged list has at most two entries, that list object itself is kept,
        // so the placeholder below is added to it.
        if(loggedSerList != null) {
            if(loggedSerList.Count > SHOW_LOGGEDSERVER_COUNT) {
                LoggedSeverList.Add(loggedSerList[0]);
                LoggedSeverList.Add(loggedSerList[1]);
            } else {
                LoggedSeverList = loggedSerList;
            }
        }

        // A placeholder with stat 8 keeps the logged section one row tall; its side is hidden and
        // ignores clicks.
        if(LoggedSeverList.Count == 0) {
            PartitionServer emptyServer = new PartitionServer();
            emptyServer.name = string.Empty;
            emptyServer.url = string.Empty;
            emptyServer.stat = 8;
            LoggedSeverList.Add(emptyServer);
        }

        selectedPartitionServer = selected;
        // The row count is set before the reload, since NumberOfScrollCells reports mItemCount.
        howManyItem();
        scrView.b_MoveEnable = false;
        scrView.AllReset();
        scrView.reloadData();

        scrView.UpdateHeight(true);
    }


    #region singleton class
    private static ServerListCtrl _ctrl = null;
    /// <summary>
    /// Later calls return the existing list and ignore their arguments. Once the list destroys
    /// itself, Unity's overloaded comparison makes _ctrl equal null, so the next call builds a new
    /// one.
    /// </summary>
    public static ServerListCtrl getInstance(List<PartitionServer> allSerList, List<PartitionServer> loggedSerList, PartitionServer selected, GameObject prefab) {
        if(_ctrl == null) {
            GameObject _infoItem = Instantiate(prefab) as GameObject;
            _ctrl = _infoItem.GetComponent<ServerListCtrl>();

            _ctrl.init(allSerList, loggedSerList, selected);
        }
        return _ctrl;
    }
    #endregion

    private void onBtnEnd() {
        // Shrinks the list to zero scale over 0.25 seconds, then destroys it from the tween's
        // callback.
        MiniItween play = MiniItween.ScaleTo(this.gameObject, Vector3.zero, 0.25f);
        play.myDelegateFunc += destory;

    }

    private void destory() {
        Destroy(this.gameObject);
    }

    private void OnBtnClick(PartitionServer server) {
        // When no one has subscribed or the server is null, nothing happens and the list stays
        // open.
        if(onClick != null) {
            if(server != null) {
                onClick(server);
                onBtnEnd();
            }
        }

    }
}
