/*
 * Shows one row of the recruit reward list. InitItemInfo replaces the row's item icons with new
 * ones built from the reward data and spaced along the row, then SetLevelInfo sets the level text
 * and a state badge. The stored level and state decide whether tapping receive raises
 * OnClickedReceive, which happens only in the GreaterLevelDontUse state.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 招募奖励条目
/// </summary>
public class RecruitRewardItem : TALVENOScrollViewCell
{
    /// <summary>
    /// Row origin; items are placed along x from here.
    /// </summary>
    public Transform startPos;
    private TALVENOPetView pet;
    private GameObject gemTemplate;
    private GameObject coinTemplate;
    private GameObject petPackageTemplate;

    public MDSQYText level;
    public GameObject levelState;

    /// <summary>
    /// Row width used with gridWidth by CalcPos to spread the items.
    /// </summary>
    public float width = 9.2f;

    public float gridWidth = 2.3f;
    private GameObject scanTemp;
    private GameObject lessLevelTemp;
    private GameObject greaterLevelUsedTemp;
    private GameObject greaterLevelDontUseTemp;

    /// <summary>
    /// Receives the row's level when a claimable row is tapped.
    /// </summary>
    public onClickedReceive OnClickedReceive;

    public delegate void onClickedReceive(int level);

    /// <summary>
    /// Kept from the last SetLevelInfo call for OnClieckReceive.
    /// </summary>
    private int mLevel;
    private int mLevelState;

    /// <summary>
    /// Item objects this row owns; they are destroyed and rebuilt on each InitItemInfo.
    /// </summary>
    private List<GameObject> mItems = new List<GameObject>();

	// Use this for initialization
	void Start () {
	
	}
    
    /// <summary>
    /// 初始化物品条目
    /// </summary>
    /// <param name="data"></param>
    public void InitItemInfo(RecruitRewardData data)
    {
        // Null data leaves the row as it was, old items included.
        if (data == null)
            return;

        // 创建物品并设置位置
        for (int i = 0; i < mItems.Count; i++)
        {
            if (mItems[i] != null)
                Destroy(mItems[i]);
        }
        mItems.Clear();
        // Types CreateItem does not know give null and are skipped, but they still count toward
        // the spacing in CalcPos.
        for (int i = 0; i < data.items.Length; i ++)
        {
            GameObject item = CreateItem(data.items[i]);
            if (item != null)
            {
                item.transform.parent = this.transform;
                item.transform.localPosition = CalcPos(data.items.Length, i);
                mItems.Add(item);
            }
        }

        SetLevelInfo(data.level, data.levleState);
    }

    /// <summary>
    /// 计算每一项的位置
    /// </summary>
    /// <param name="count"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    private Vector3 CalcPos(int count, int index)
    {
        Vector3 pos = startPos.localPosition;
        // Centres count slots across width. With width 9.2 and gridWidth 2.3, two items sit at
        // offsets 2.3 and 4.6 and four at 0 to 6.9. Five or more start left of startPos; with five
        // the first is at -1.15.
        pos.x += ((width - gridWidth * count) / 2 + index * gridWidth); 
        return pos;
    }

    /// <summary>
    /// 创建物品项目
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    private GameObject CreateItem(RecruitRewardItemData data)
    {
        if (data == null)
            return null;

        GameObject item = null;

        // Coin and Gem copy the amount into RewardItemCount, Pet builds a pet view with the icon
        // id, and PetPackage is a plain prefab copy. Coin, Gem and PetPackage templates are loaded
        // once per row.
        switch ((ERewardItemType)data.type)
        {
            // 钱币减免
            case ERewardItemType.Coin:
                if (coinTemplate == null)
                {
                    coinTemplate = GalbelixLoadPrefab.GetPrefab("RewardItem_Coin");
                }
                item = Instantiate(coinTemplate) as GameObject;
                if (item != null)
                {
                    RewardItemCount count = item.GetComponent<RewardItemCount>();
                    if (count != null)
                    {
                        count.SetCount(data.num);
                    }
                }
                break;
            // 钻石减免
            case ERewardItemType.Gem:
                if (gemTemplate == null)
                {
                    gemTemplate = GalbelixLoadPrefab.GetPrefab("RewardItem_Gem");
                }
                item = Instantiate(gemTemplate) as GameObject;
                if (item != null)
                {
                    RewardItemCount count = item.GetComponent<RewardItemCount>();
                    if (count != null)
                    {
                        count.SetCount(data.num);
                    }
                }
                break;
            // 妖精
            case ERewardItemType.Pet:
                // The pet field keeps only the latest pet view made.
                pet = TALVENOPetView.CreatePetView();
                if (pet != null)
                {
                    pet.IconID = data.iconID;
                    pet.iconActive = true;
                    item = pet.gameObject;
                }
                break;
            // 妖精礼包
            case ERewardItemType.PetPackage:
                if (petPackageTemplate == null)
                {
                    petPackageTemplate = GalbelixLoadPrefab.GetPrefab("RewardItem_PetPackage");
                }
                item = Instantiate(petPackageTemplate) as GameObject;
                break;
        }

        return item;
    }

    /// <summary>
    /// 等级检测
    /// </summary>
    /// <param name="_level"></param>
    /// <param name="_levelState"></param>
    private void SetLevelInfo(int _level, int _levelState)
    {
        // With either UI reference missing nothing changes, including the stored level and state.
        if (level == null || levelState == null)
            return;

        mLevel = _level;
        mLevelState = _levelState;

        // 销毁当前的图片 

        if (levelState.transform.childCount > 0)
        {
            // Only the first badge child is removed; Destroy is deferred to the end of the frame.
            Destroy(levelState.transform.GetChild(0).gameObject);
        }
        // The badge is clickable only in the GreaterLevelDontUse state.
        levelState.collider.enabled = false;
        string levelString = null;
        GameObject template = null;
        switch ((int)_levelState)
        {
            case (int)ERecruitLevelState.Scan:
                {
                    levelString = StringsController.GetString(16044);
                    template = GalbelixLoadPrefab.GetPrefab("RecruitRewardScanTemp");
                }
                break;
            case (int)ERecruitLevelState.GreaterLevelDontUse:
                {
                    levelString = StringsController.GetString(16046);
                    template = GalbelixLoadPrefab.GetPrefab("RecruitRewardGreaterLevelDontUseTemp");
                    levelState.collider.enabled = true;
                }
                break;
            case (int)ERecruitLevelState.GreaterLevelUsed:
                {
                    levelString = StringsController.GetString(16045);
                    template = GalbelixLoadPrefab.GetPrefab("RecruitRewardGreaterLevelUsedTemp");
                }
                break;
            case (int)ERecruitLevelState.LessLevel:
                {
                    levelString = StringsController.GetString(16047);
                    template = GalbelixLoadPrefab.GetPrefab("RecruitRewardLessLevelTemp");
                }
                break;
            // NearLevel reuses the LessLevel text and badge.
            case (int)ERecruitLevelState.NearLevel:
                {
                    levelString = StringsController.GetString(16047);
                    template = GalbelixLoadPrefab.GetPrefab("RecruitRewardLessLevelTemp");
                }
                break;
        }

        // A state outside the listed cases adds no badge and leaves the text unchanged.
        if (template != null)
        {
            template = Instantiate(template) as GameObject;
            if (template != null)
            {
                template.transform.parent = levelState.transform;
                template.transform.localPosition = Vector3.zero;
            }
        }

        // 设置字符串
        if (levelString != null)
        {
            // Every '#' in the text is replaced by the level, so at level 15 each '#' becomes
            // "15".
            level.text = levelString.Replace(@"#", _level.ToString());
        }
    }

    /// <summary>
    /// 点击领取按钮
    /// </summary>
    private void OnClieckReceive()
    {
        if (OnClickedReceive != null)
        {
            // Only GreaterLevelDontUse raises the event, passing the level stored by SetLevelInfo.
            switch (mLevelState)
            {
                case (int)ERecruitLevelState.GreaterLevelDontUse:
                    OnClickedReceive(mLevel);
                    break;
                default:
                    break;
            }
        }
    }
}
