/*
 * Shows the PVP shop as a scroll list and supplies its cells. The cell count and order come from
 * the ids in the manager's shopInfo. Each id is looked up in PVPSaveInformation's saved shop items
 * to fill a reused or new PVPShopItem cell. Taps and holds on cells, and buy clicks routed from
 * each cell, are passed out through the three index callbacks.
 */
using UnityEngine;

public class PVPShop : MonoBehaviour, TALVENOScrollDelegate {

    public delegate void onClickItem(int index);
    public delegate void onHoldItem(int index);
    public delegate void onClickBuy(int index);

    public onClickItem OnClickItem;

    public onHoldItem OnHoldItem;

    public onClickBuy OnClickBuy;

    protected GameObject itemTemp;

    public TALVENOScrollView list;

    public MDSQYText honor;

    public MDSQYText coin;

    private const int identifier = 1;

    /// <summary>
    /// The list must have its delegate before it asks for cells. The cell prefab is loaded once and
    /// cloned for each new cell.
    /// </summary>
    void Awake()
    {
        list.csDelegate = this;
        if (itemTemp == null)
        {
            itemTemp = GalbelixLoadPrefab.GetPrefab("PVPShopItem");
        }
    }

    /// <summary>
    /// Only showing does work here: the list is reset and reloaded, and the honor and coin labels
    /// are refreshed. Hiding does nothing.
    /// </summary>
    public void SetVisible(bool visible)
    {
        if (visible)
        {
            list.AllReset();
            list.UpdataCells();
            list.reloadData();
            UpdateInfo();
        }
    }

    public void UpdateInfo() {
        if (honor != null) {
            string hString = StringsController.GetString(16642);
            if (!string.IsNullOrEmpty(hString)) {
                honor.text = hString.Replace("#", PVPDataManager.Instance.baseInfo.honor.ToString());
            }
        }

        if (coin != null) {
            string cString = StringsController.GetString(16643);
            if (!string.IsNullOrEmpty(cString)) {
                coin.text = cString.Replace("#", onApplicationLaunched.playerController.ur_coin.ToString());
            }
        }
    }

    /// <summary>
    /// Maps a list index to a shop id, then to the saved item. An index past the id list, or an id
    /// with no saved item, gives null.
    /// </summary>
    private PVPShopItemData GetItemData(int index)
    {
        PVPShopData data = PVPDataManager.Instance.shopInfo;
        if ((data != null) && (data.items != null) && (data.items.Count > index))
        {
            return PVPSaveInformation.Instance.GetShopItem(data.items[index]);
        }
        return null;
    }

    /// <summary>
    /// 兑换
    /// </summary>
    private void OnBuyClick(int index)
    {
        if (OnClickBuy != null)
            OnClickBuy(index);
    }

    protected virtual TALVENOScrollViewCell createScrollViewCell(TALVENOScrollView scrView)
    {
        // A cached cell with the same identifier is reused before a new one is instantiated.
        TALVENOScrollViewCell cell = scrView.getCacheCellsWithIdentifier(identifier);
        if (cell == null)
        {
            GameObject temp = Instantiate(itemTemp) as GameObject;
            if (temp != null)
            {
                cell = temp.GetComponent<TALVENOScrollViewCell>();
            }

            // If the prefab has no TALVENOScrollViewCell, cell is null here and this line throws.
            cell.identifier = identifier;
        }
        return cell;
    }

    public TALVENOScrollViewCell TALVENOScrollCellWithIndex(TALVENOScrollView scrView, int index)
    {
        // When the index has no data, null is returned and no cell is created.
        TALVENOScrollViewCell cell = null;
        PVPShopItemData data = GetItemData(index);
        if (data != null)
        {
            cell = createScrollViewCell(scrView);
            PVPShopItem pCell = cell as PVPShopItem;
            if (pCell != null)
            {
                // The cell's buy button reports back through OnBuyClick, which forwards to
                // OnClickBuy.
                pCell.OnClickItem = OnBuyClick;
                pCell.Index = index;
                pCell.InitItem(data);
            }
        }
        return cell;
    }

    public int NumberOfScrollCells()
    {
        int total = 0;

        PVPShopData data = PVPDataManager.Instance.shopInfo;
        if ((data != null) && (data.items != null))
        {
            total = data.items.Count;
        }
        return total;
    }

    public void selectScrollViewCellAndIndex(TALVENOScrollViewCell aCell, int index)
    {
        if (OnClickItem != null)
            OnClickItem(index);
    }

    public void holdScrollViewCellAndIndex(TALVENOScrollViewCell aCell, int index)
    {
        if (OnHoldItem != null)
            OnHoldItem(index);
    }

    /// <summary>
    /// A reused PVPShopItem is rebound to its new index; other cell types are ignored.
    /// </summary>
    public void updataShowScrollViewCell(TALVENOScrollViewCell aCell, int index)
    {
        if ((aCell != null) && (aCell is PVPShopItem))
        {
            PVPShopItemData data = GetItemData(index);
            if (data != null)
            {
                PVPShopItem pCell = aCell as PVPShopItem;
                pCell.Index = index;
                pCell.InitItem(data);
            }
        }
    }
}
