/*
 * Lists the PVPDataManager.rankConfig entries in a TALVENOScrollView, acting as its delegate. The
 * view asks NumberOfScrollCells for the row count and TALVENOScrollCellWithIndex for each row.
 * Each row either reuses a cached cell or instantiates the PVPRankDetailItem prefab, then is
 * filled from its config entry. Awake registers the delegate and loads the prefab, so ShowView
 * must come after it.
 */
using UnityEngine;

public class PVPRankDetail : MonoBehaviour, TALVENOScrollDelegate
{
    /// <summary>
    /// All rows share this one identifier, so any cached cell can be reused for any row.
    /// </summary>
    private const int identifier = 1;
    protected GameObject itemTemp;
	public TALVENOScrollView list;
    public MDSQYText rank;
    public MDSQYText honor;
    public MDSQYText prompt;

    private void Awake()
	{
		// Must run before the list asks for cells, or the list has no source.
		list.csDelegate = this;

        if (null == itemTemp)
        {
            itemTemp = GalbelixLoadPrefab.GetPrefab("PVPRankDetailItem");
        }
	}
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

    public bool ShowView()
    {
        // The list is reset, its cells updated and then its data reloaded, in that order. The
        // captions and the honor prompt are filled afterwards.
        list.AllReset();
        list.UpdataCells();
        list.reloadData();
        UpdateInfo();
        return true;
    }

    void UpdateInfo()
    {
        if (null != rank)
        {
            rank.text = StringsController.GetString(16742);
        }
        if (null != honor)
        {
            honor.text = StringsController.GetString(16743);
        }
        if (null != prompt)
        {
            string temp = StringsController.GetString(16642);
            if (!string.IsNullOrEmpty(temp))
            {
                // Reads baseInfo.honor, so baseInfo must be set by then.
                prompt.text = temp.Replace("#", PVPDataManager.Instance.baseInfo.honor.ToString());
            }
        }
    }

    PVPRankConfig GetItemData(int index)
    {
        // An index past the end, or a null config list, gives null, and the row then has no cell.
        if (null != PVPDataManager.rankConfig && PVPDataManager.rankConfig.Count > index)
        {
            return PVPDataManager.rankConfig[index];
        }
        return null;
    }

    protected virtual TALVENOScrollViewCell createScrollViewCell(TALVENOScrollView scrView)
    {
        TALVENOScrollViewCell cell = scrView.getCacheCellsWithIdentifier(identifier);
        if (null == cell)
        {
            GameObject item = MonoBehaviour.Instantiate(itemTemp) as GameObject;
            if (null != item)
            {
                cell = item.GetComponent<TALVENOScrollViewCell>();
            }
            // The identifier is set only on freshly made cells, so they go back into the same
            // cache.
            cell.identifier = identifier;
        }
        return cell;
    }

    #region TALVENOScrollDelegate

    public TALVENOScrollViewCell TALVENOScrollCellWithIndex(TALVENOScrollView scrView, int index)
    {
        TALVENOScrollViewCell cell = null;

        PVPRankConfig config = GetItemData(index);
        if (null != config)
        {
            cell = createScrollViewCell(scrView);
            PVPRankDetailItem item = cell as PVPRankDetailItem;
            if (null != item)
            {
                // A cell that is not a PVPRankDetailItem is returned without being filled.
                item.InitItem(config);
            }
        }

        return cell;
    }

    public int NumberOfScrollCells()
    {
        if (null != PVPDataManager.rankConfig)
        {
            return PVPDataManager.rankConfig.Count;
        }
        return 0;
    }

    public void selectScrollViewCellAndIndex(TALVENOScrollViewCell aCell, int index)
    {

    }

    public void holdScrollViewCellAndIndex(TALVENOScrollViewCell aCell, int index)
    {

    }

    public void updataShowScrollViewCell(TALVENOScrollViewCell aCell, int index)
    {
    }

    #endregion
}
