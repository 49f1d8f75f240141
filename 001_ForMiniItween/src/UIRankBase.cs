/*
 * Serves a ranked list to a TALVENOScrollView by acting as its delegate. The view asks
 * NumberOfScrollCells for a row count and TALVENOScrollCellWithIndex for each row, and it reports
 * taps and holds back through selectScrollViewCellAndIndex and holdScrollViewCellAndIndex.
 * Subclasses supply itemTemp, _type and len, and they provide row data through GetItemData. When
 * hasPrompt is true, the last of the len rows is a prompt cell instead of a ranked item. New cells
 * are built only when the view's per-identifier cache has none to reuse.
 */
using UnityEngine;

public abstract class UIRankBase : MonoBehaviour, TALVENOScrollDelegate
{
    /// <summary>
    /// These identifiers key the scroll view's cell cache, so item cells and prompt cells are
    /// pooled apart and a cached prompt is not handed back for an item row.
    /// </summary>
    protected const int itemIdentifier = 1;
    protected const int promptIdentifier = 2;

    public delegate void onClickItem(int index);
    public onClickItem OnClickItem;

    public delegate void onHoldItem(int index);
    public onHoldItem OnHoldItem;

    public TALVENOScrollView list;
    protected GameObject itemTemp;
    /// <summary>
    /// Because this field is static, the prompt template is loaded by the first Awake and then
    /// shared by every instance of every subclass.
    /// </summary>
    protected static GameObject promptItemTemp;

    protected ERankType _type;
    /// <summary>
    /// Total row count given to the scroll view, including the prompt row when hasPrompt is true.
    /// </summary>
    protected int len;

    protected bool hasPrompt = true;

    protected abstract void InitWidgets();
    protected abstract RankItemBaseData GetItemData(int index);
    protected abstract void InitData();

    private void Awake()
    {
        // Registers this object as the source the scroll view queries for counts, cells and tap
        // events.
        list.csDelegate = this;

        if (promptItemTemp == null)
        {
            promptItemTemp = GalbelixLoadPrefab.GetPrefab("RankPromptItemTemp");
        }

        InitWidgets();
    }

	public virtual void SetVisible(bool visible)
	{
        Vector3 pos = transform.localPosition;
	    // Hiding moves the panel sideways to local x 100 and leaves it active; only the visible
	    // branch brings it back to 0.
	    pos.x = 100;

        if (visible)
        {
            // The list is reset and reloaded before InitData runs, so the reload still sees the
            // len that was set before InitData.
            list.AllReset();
            list.UpdataCells();
            list.reloadData();

            InitData();

            pos.x = 0;
        }

        transform.localPosition = pos;
	}

    /// <summary>
    /// Reuses a cached cell for the identifier if one exists. Otherwise it instantiates itemTemp
    /// for items, or asks RankPromptItem for a prompt matching _type, and it tags the new cell with
    /// the identifier so the cell goes back to the right cache.
    /// </summary>
    protected virtual TALVENOScrollViewCell createScrollViewCell(TALVENOScrollView scrView, int identifier)
    {
        TALVENOScrollViewCell cell = scrView.getCacheCellsWithIdentifier(identifier);
        if (cell == null)
        {
            if (identifier == itemIdentifier)
            {                
                GameObject obj = Instantiate(itemTemp) as GameObject;
                if (obj != null)
                {
                    cell = obj.GetComponent<TALVENOScrollViewCell>();
                }
            }
            else if (identifier == promptIdentifier)
            {
                cell = RankPromptItem.CreateRankPrompt(_type);
            }

            // Throws if the item template lacks an TALVENOScrollViewCell or the identifier is neither
            // 1 nor 2, because cell is still null here.
            cell.identifier = identifier;
        }
        
        return cell;
    }

    public TALVENOScrollViewCell TALVENOScrollCellWithIndex(TALVENOScrollView scrView, int index)
    {
        TALVENOScrollViewCell cell = null;
        // Example with len 11: when hasPrompt is true, indices 0 to 9 are items and index 10 is
        // the prompt; when it is false, all 11 rows are items.
        if (len - (hasPrompt ? 1 : 0) > index)
        {
            cell = createScrollViewCell(scrView, itemIdentifier);

            // A cell that is not a RankItemBase is returned without data.
            RankItemBase item = cell as RankItemBase;
            if(item!=null){
                item.Index = index;
                item.InitItem(GetItemData(index), 0);
            }
        }
        else if (hasPrompt)
        {
            cell = createScrollViewCell(scrView, promptIdentifier);
        }

        return cell;
    }

    public int NumberOfScrollCells()
    {
        return this.len;
    }

    /// <summary>
    /// Taps and holds are forwarded only when a handler is attached; otherwise they are ignored.
    /// </summary>
    public void selectScrollViewCellAndIndex(TALVENOScrollViewCell aCell, int index)
    {
        if (OnClickItem!=null)
        {
            OnClickItem(index);
        }
    }

    public void holdScrollViewCellAndIndex(TALVENOScrollViewCell aCell, int index)
    {
        if (OnHoldItem != null)
        {
            OnHoldItem(index);
        }
    }

    public void updataShowScrollViewCell(TALVENOScrollViewCell aCell, int index)
    {
        // Refreshes a reused item cell for its new index using the same item range as
        // TALVENOScrollCellWithIndex; prompt cells are left untouched.
        if (aCell != null && aCell as RankItemBase)
        {
            if (len - (hasPrompt ? 1 : 0) > index)
            {
                RankItemBase item = aCell as RankItemBase;
                item.Index = index;
                item.InitItem(GetItemData(index), 0);
            }
        }
    }
}
