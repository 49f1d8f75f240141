using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The activities screen: the list of the activities that are on (ExcessDataManager.excessList)
/// and, once one is picked, its own view (WishManager, BlessingManager, ConventionManager) in its
/// place. Made from the "ExcessManager" prefab; each activity view from the prefab of its name.
/// </summary>
public class ExcessManager : MonoBehaviour
{
    private static ExcessManager mInstance;

    private List<EExcessType> mList = new List<EExcessType>();
    private Dictionary<EExcessType, UIExcessBase> mViews = new Dictionary<EExcessType, UIExcessBase>();
    private UIExcessBase mCurrent;
    private EExcessType mCurrentType;
    private bool mVisible;

    /// <summary>
    /// The activities listed, in the server's order.
    /// </summary>
    public List<EExcessType> list
    {
        get { return mList; }
    }

    /// <summary>
    /// The activity view shown, or null while the list is shown.
    /// </summary>
    public UIExcessBase current
    {
        get { return mCurrent; }
    }

    public bool visible
    {
        get { return mVisible; }
    }

    void Awake()
    {
        mInstance = this;
    }

    void OnDestroy()
    {
        if (mInstance == this)
        {
            mInstance = null;
        }
    }

    public static ExcessManager CreateExcessManager()
    {
        return TALVENO.YEComponent<ExcessManager>("ExcessManager");
    }

    /// <summary>
    /// Showing fills the list again; hiding hides the activity shown too.
    /// </summary>
    public void SetVisible(bool visible)
    {
        mVisible = visible;
        if (visible)
        {
            FreshList();
            if (mCurrent != null)
            {
                mCurrent.SetVisible(true);
            }
        }
        else if (mCurrent != null)
        {
            mCurrent.SetVisible(false);
        }
    }

    void FreshList()
    {
        mList.Clear();
        List<ExcessListItemData> data = ExcessDataManager.Instance.excessList;
        if (data != null)
        {
            foreach (ExcessListItemData item in data)
            {
                if (item != null && !mList.Contains(item.type))
                {
                    mList.Add(item.type);
                }
            }
        }
    }

    /// <summary>
    /// Tap on the index-th activity of the list.
    /// </summary>
    public void OnClickItem(int index)
    {
        if (index >= 0 && index < mList.Count)
        {
            ShowExcessView(mList[index]);
        }
    }

    /// <summary>
    /// Opens the view of one activity; an activity with no view of its own leaves the list shown.
    /// </summary>
    public void ShowExcessView(EExcessType type)
    {
        UIExcessBase view;
        if (!mViews.TryGetValue(type, out view) || view == null)
        {
            view = CreateExcessView(type);
            if (view == null)
            {
                return;
            }
            view.transform.parent = transform;
            mViews[type] = view;
        }
        if (mCurrent != null && mCurrent != view)
        {
            mCurrent.SetVisible(false);
        }
        mCurrent = view;
        mCurrentType = type;
        mVisible = true;
        mCurrent.SetVisible(true);
    }

    static UIExcessBase CreateExcessView(EExcessType type)
    {
        switch (type)
        {
            case EExcessType.Wish:
                return CreateView<WishManager>("WishManager");
            case EExcessType.Blessing:
                return CreateView<BlessingManager>("BlessingManager");
            case EExcessType.Convention:
                return CreateView<ConventionManager>("ConventionManager");
        }
        return null;
    }

    static T CreateView<T>(string prefab) where T : UIExcessBase
    {
        return TALVENO.YEComponent<T>(prefab);
    }

    /// <summary>
    /// Back to the list from an activity; false when the list is already shown.
    /// </summary>
    public bool CloseExcessView()
    {
        if (mCurrent == null)
        {
            return false;
        }
        mCurrent.SetVisible(false);
        mCurrent = null;
        FreshList();
        return true;
    }

    /// <summary>
    /// Title bar text: the activity shown, or the activities list.
    /// </summary>
    public string getTitleName()
    {
        if (mCurrent != null)
        {
            switch (mCurrentType)
            {
                case EExcessType.Wish:
                    return StringsController.GetString(14201);
                case EExcessType.Blessing:
                    return StringsController.GetString(14304);
                case EExcessType.Convention:
                    return StringsController.GetString(14401);
            }
        }
        return StringsController.GetString(5);
    }

    /// <summary>
    /// An activity ended (its time ran out, or its last use was taken): asks the server again
    /// which activities are on and goes back to the list.
    /// </summary>
    public static void UpdateExcessList()
    {
        ExcessDataManager.requestExcessList();
        if (mInstance != null)
        {
            mInstance.CloseExcessView();
        }
    }

    /// <summary>
    /// The gems or power changed: the player's bar shows the new values.
    /// </summary>
    public static void UpdatePlayerHeadInfo()
    {
        if (SQYUIPlayer.playerInstanse != null)
        {
            SQYUIPlayer.playerInstanse.freshPlayerInfo();
        }
    }
}
