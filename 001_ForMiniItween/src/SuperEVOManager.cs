/*
 * Drives the super-evolution screen. It fills a scroll list from SuperEVODataManager. A tap on an
 * entry opens SuperEVOView, and a hold shows the target pet in the shared QGPetInformation panel.
 * currType records which screen is in front; getTitleName and onBack both branch on it, and each
 * transition sets it. Screens swap through EaseEffect, which slides one root out to x 100 and
 * eases the other back to zero, and indexVID links a scroll index to the target ID used for every
 * lookup.
 */
using UnityEngine;
using System.Collections.Generic;
using com.adjust.sdk;
using System.Text;

public class SuperEVOManager : MonoBehaviour {
    /// <summary>
    /// ShowEVO is never set in this class; SuperEVOView.ShowPet sets it once the evolution result
    /// is on screen.
    /// </summary>
    public enum EVOType
    {
        /// <summary>
        /// 超级进化列表
        /// </summary>
        LIST,
        /// <summary>
        /// 进化
        /// </summary>
        VIEW,
        /// <summary>
        /// 目標ペットを表示
        /// </summary>
        ShowTarget,
        /// <summary>
        /// 表示演出
        /// </summary>
        ShowEVO,
    }
    public TALVENOScrollView scroll = null;
    public SuperEVOView view = null;

    GameObject itemTemp;
    public GameObject scrollRoot = null;
    public GameObject viewRoot = null;

    [HideInInspector]
    public EVOType currType = EVOType.LIST;

    private string currentPetName;

    /// <summary>
    /// Maps a scroll item index to that entry's config target_ID. The same ID is the key into
    /// listData and the index into petDataArray. InitData rebuilds it on each call.
    /// </summary>
    private Dictionary<int, int> indexVID = new Dictionary<int, int>();


    private static SuperEVOManager instance;

    public static SuperEVOManager Instance { get { return instance; } }

    /**
     * 设置跟随页面的名字
     */
    public string getTitleName()
    {
        // ShowEVO has no case, so it falls through to the list title along with LIST.
        ESuperEVOStringID nameID = ESuperEVOStringID.ListTitle;
        switch (currType)
        {
            case EVOType.LIST: nameID = ESuperEVOStringID.ListTitle; break;

            case EVOType.VIEW: return view.titleName;

            case EVOType.ShowTarget: return currentPetName;
        }

        return StringsController.GetString((int)nameID);
    }
    /**
     * 点击返回
     */
    public bool onBack()
    {
        // Returns true when there is nothing left to close inside this screen (LIST or an unknown
        // state), so the caller can leave. Returns false after stepping back to the list itself.
        switch (currType)
        {
            case EVOType.LIST: return true;


            case EVOType.VIEW:
                EaseEffect(scrollRoot.gameObject, viewRoot.gameObject);
                currType = EVOType.LIST;
                break;
                /** 如果显示的是需要进化的卡片的信息 */
            case EVOType.ShowTarget:
                SQYUIController.uiCtrlInstance.SetBackgroundActive(true, 0.3f);
                SQYUIController.uiCtrlInstance.SetBottomActive(true);

                EaseEffect(scrollRoot.gameObject, QGPetInformation.me == null ? null : QGPetInformation.me.gameObject);

                if (QGPetInformation.me != null)
                {
                    QGPetInformation.me.destory();
                    ShowOne.soInstance.DeleteShowOne();
                }

                currType = EVOType.LIST;
                break;


            // The consumed pets are gone after an evolution, so the list is rebuilt through
            // InitData instead of simply being shown again.
            case EVOType.ShowEVO:
                view.onBack();
                InitData();
                currType = EVOType.LIST;
                break;

            default:
                return true;
        }
        UpdateTitle();
        return false;
    }

    void Awake()
    {
        instance = this;

        scroll.myOnHoldDelegate += ShowTargetPet;
        scroll.myOnTapDeletate += ClickedItem;
    }

    void Start()
    {
        // Starts the Adjust SDK with automatic start and verbose logging; ClickedItem tracks an
        // event through the same SDK.
        AdjustConfig adjustConfig = new AdjustConfig("{YOUR_ADJUST_APP_TOKEN}", AdjustEnvironment.Production);
        adjustConfig.setStartAutomatically(true);
        adjustConfig.setLogLevel(AdjustLogLevel.Verbose);
        Adjust.start(adjustConfig);


    }


    /***
     * 提取数据
     */
    public void InitData()
    {
        SuperEVODataManager.Instance.InitData();
        scroll.AllReset();
        // The map is replaced rather than cleared. i advances only for items that instantiate with
        // a SuperEVOListItem, so indexes stay contiguous with the GetPos positions. Example: if
        // the second prefab lacks the component, the third entry gets index 1 and GetPos(1).
        indexVID = new Dictionary<int, int>();

        int i = 0;
        if (itemTemp == null)
        {
            itemTemp = GalbelixLoadPrefab.GetPrefab("SuperEVOListItem");
        }

        foreach (SuperEVOItemData item in SuperEVODataManager.Instance.listData.Values)
        {
            GameObject obj = Instantiate(itemTemp) as GameObject;

            if (obj != null)
            {
                SuperEVOListItem listItem = obj.GetComponent<SuperEVOListItem>();
                if (listItem != null)
                {
                    listItem.InitItem(item.targetInfo, item.canEVO);
                    obj.transform.localPosition = scroll.GetPos(i);
                    scroll.AddScrollItem(obj);
                    indexVID.Add(i++, item.config.target_ID);
                }
            }
        }

        // Eases the list root in and the detail view root out.
        EaseEffect(scrollRoot.gameObject, viewRoot.gameObject);
    }


    public void UpdateTitle()
    {
        SQYUIController.uiCtrlInstance.Title_Cur2Sub();
        SQYUIController.uiCtrlInstance.freshCurrentTitleWithHidde();
    }


    private void ShowTargetPet(int index)
    {
        // Checks the hold index against both the list size and the map before looking up pet data.
        if (SuperEVODataManager.Instance.listData != null &&
            SuperEVODataManager.Instance.listData.Count > index)
        {
            if (indexVID.ContainsKey(index))
            {
                ShowTargetPet(onApplicationLaunched.petController.petDataArray[indexVID[index]],
                    SuperEVODataManager.Instance.listData[indexVID[index]].targetInfo);
            }
        }
    }

    private void ShowTargetPet(PetData pData, PetIllustrationsData petIttd)
    {
        // Creates the shared info panel on first use and parents it under the manager.
        if (QGPetInformation.me == null)
        {
            QGPetInformation.CreatePetInfo();
            QGPetInformation.me.transform.parent = this.transform;
        }

        currType = EVOType.ShowTarget;
        // In this state getTitleName returns this name.
        currentPetName = pData.name;

        EaseEffect(QGPetInformation.me.gameObject, scrollRoot.gameObject);
        QGPetInformation.me.updateInfoWithPet(pData, false);
        QGPetInformation.me.CreateBackground(petIttd.describe);

        ShowOne.soInstance.GenerateEnemy(pData.number);
        // Hides the background and bottom bar while the panel is up; the ShowTarget case in onBack
        // turns them back on.
        SQYUIController.uiCtrlInstance.SetBackgroundActive(false, 0.3f);
        SQYUIController.uiCtrlInstance.SetBottomActive(false);
        SQYUIController.uiCtrlInstance.bCanClickButtons = true;
        UpdateTitle();
    }


    private void ClickedItem(int index)
    {
        // Nothing guards this lookup: index must be a key in indexVID, and its target ID must be a
        // key in listData, or it throws.
        view.InitData(SuperEVODataManager.Instance.listData[indexVID[index]]);
        currType = EVOType.VIEW;
        UpdateTitle();
        EaseEffect(viewRoot.gameObject, scrollRoot.gameObject);

		// Records the tap with two analytics calls, one per service.
		GooglePlusAccountManager.doSendPangeaEvent(GooglePlusAccountManager.PANGEA_EVENTS.DT_TAP_EVOLVE, null,null);

        AdjustEvent adjustEvent = new AdjustEvent("YOUR_ADJUST_EVENT_TOKEN");
        Adjust.trackEvent(adjustEvent);
    }


    public static SuperEVOManager CreateSuperEVO()
    {
        // Sets the static Instance from the new object's component; Awake also assigns it when the
        // object wakes.
        GameObject obj = Instantiate(GalbelixLoadPrefab.GetPrefab("SuperEVOManager")) as GameObject;
        if (obj != null)
        {
            instance = obj.GetComponent<SuperEVOManager>();
            return instance;
        }

        return null;
    }


    /// <summary>
    /// Slides outObj 100 units to the right and, 0.1 s later, eases inObj back to the origin.
    /// </summary>
    static void EaseEffect(GameObject inObj, GameObject outObj)
    {
        if (inObj != null)
        {
            SQYUIController.uiCtrlInstance.ObjectEase(outObj, Vector3.right * 100);
        }

        if (outObj != null)
        {
            SQYUIController.uiCtrlInstance.ObjectEaseDelay(inObj, Vector3.zero, 0.1f);
        }
    }

    void OnDestroy()
    {
        // Destroys both the shared panel's GameObject and its component when the manager is
        // destroyed.
        if (QGPetInformation.me != null)
        {
            Destroy(QGPetInformation.me.gameObject);
            Destroy(QGPetInformation.me);
        }
    }
}
