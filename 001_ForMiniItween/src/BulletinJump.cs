using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The notice board: one picture per bulletin (BulletinData), each opening what it points at when
/// tapped (a link, a dungeon list, a screen of the menu). Made from "Pack/fhjPrefabs/BulletinJump".
/// </summary>
public class BulletinJump : MonoBehaviour
{
    private List<BulletinInfoItem> mItems = new List<BulletinInfoItem>();

    /// <summary>
    /// The bulletins shown, without the ones that could not be read.
    /// </summary>
    public List<BulletinInfoItem> items
    {
        get { return mItems; }
    }

    public void ShowView(List<BulletinInfoItem> data)
    {
        mItems.Clear();
        if (data == null)
        {
            return;
        }
        foreach (BulletinInfoItem item in data)
        {
            if (item != null && !item.error)
            {
                mItems.Add(item);
            }
        }
    }

    /// <summary>
    /// Tap on the index-th bulletin shown.
    /// </summary>
    public void OnClickItem(int index)
    {
        if (index < 0 || index >= mItems.Count)
        {
            return;
        }
        List<BulletinInfoItem> all = BulletinData.Instance.data;
        int dataIndex = all == null ? -1 : all.IndexOf(mItems[index]);
        if (dataIndex >= 0)
        {
            BulletinData.Instance.ClickItem(dataIndex);
        }
    }
}
