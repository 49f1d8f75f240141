using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The row of activity icons on the main view: ResetPos takes them all away, ShowView puts one in
/// the next free place (left to right, in the order shown). A tap on an icon opens its screen on
/// the menu (wish: main button 16, day mission: 15).
/// </summary>
public class MainViewExcessManager : MonoBehaviour
{
    public enum EShowViewType
    {
        Wish,
        DayMission,
    }

    /// <summary>
    /// Distance between two icons.
    /// </summary>
    public float f_Gap = 1.2f;

    public GameObject go_Wish;
    public GameObject go_DayMission;

    private List<EShowViewType> mShown = new List<EShowViewType>();

    /// <summary>
    /// The icons shown, in their order.
    /// </summary>
    public List<EShowViewType> shown
    {
        get { return mShown; }
    }

    public void ResetPos()
    {
        mShown.Clear();
        if (go_Wish != null)
        {
            go_Wish.SetActive(false);
        }
        if (go_DayMission != null)
        {
            go_DayMission.SetActive(false);
        }
    }

    /// <summary>
    /// Puts the icon in the next place; an icon already shown keeps its place.
    /// </summary>
    public void ShowView(EShowViewType type)
    {
        if (mShown.Contains(type))
        {
            return;
        }
        GameObject icon = type == EShowViewType.Wish ? go_Wish : go_DayMission;
        if (icon != null)
        {
            icon.SetActive(true);
            icon.transform.localPosition = new Vector3(mShown.Count * f_Gap, 0, 0);
        }
        mShown.Add(type);
    }

    /// <summary>
    /// Tap on the index-th icon shown.
    /// </summary>
    public void OnClickIcon(int index)
    {
        if (index < 0 || index >= mShown.Count)
        {
            return;
        }
        switch (mShown[index])
        {
            case EShowViewType.Wish:
                TALVENOPart1Controller.part1Instance.OnBtnMainView(16);
                break;
            case EShowViewType.DayMission:
                TALVENOPart1Controller.part1Instance.OnBtnMainView(15);
                break;
        }
    }
}
