
/// <summary>
/// Battle-report list built on UIRankBase. InitWidgets loads the PVPInfoItem prefab, has
/// PVPSaveInformation check its saved reports, and takes their count as the row count. GetItemData
/// hands each row its report by index. Each created cell gets ClickRevenge as its click handler,
/// which passes the report index on through OnClickRevenge.
/// </summary>
public class PVPInformation : UIRankBase 
{
    public delegate void onClickRevenge(int index);
	public onClickRevenge OnClickRevenge;

    protected override void InitWidgets()
    {
        hasPrompt = false;
        if (null == itemTemp)
        {
            itemTemp = GalbelixLoadPrefab.GetPrefab("PVPInfoItem");
        }
        PVPSaveInformation.Instance.CkeckPVPInformation();
        len = PVPSaveInformation.Instance.information.Count;
    }

    protected override void InitData()
    {
    }

    protected override RankItemBaseData GetItemData(int index)
    {
        return PVPSaveInformation.Instance.information[index];
    }

    protected override TALVENOScrollViewCell createScrollViewCell(TALVENOScrollView scrView, int identifier)
    {
        TALVENOScrollViewCell cell = base.createScrollViewCell(scrView, identifier);
        if (null != cell)
        {
            PVPInfoItem item = cell as PVPInfoItem;
            if (null != item)
            {
                item.OnClickItem = ClickRevenge;
            }
        }
        return cell;
    }

    void ClickRevenge(int index)
    {
        if (null != OnClickRevenge)
        {
            OnClickRevenge(index);
        }
    }
}
