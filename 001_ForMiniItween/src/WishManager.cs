/*
 * Drives the wish panel. Showing it requests the wish state from ExcessDataManager, and when a
 * wish is active it also requests the grid list, then fills the cost, gem, remaining-count and
 * time labels. Button 1 checks gems against the cost and then requests a result whose index goes
 * to StartMove, which deducts the cost locally and spins WishGridList to that cell. When the spin
 * ends, ListAnimFinished credits gem rewards locally and shows a reward window. Closing the window
 * leads to RequestList, which refreshes the excess list or reloads the grid. Most state is read
 * through properties from ExcessDataManager.Instance and PlayerController.
 */
using UnityEngine;
using System.Collections.Generic;

public class WishManager : UIExcessBase
{
    public WishGridList list;
    public SXSprite nameSprite;
    public SXSprite startSprite;
    public MDSQYText costText;
    public MDSQYText timeText;
    public MDSQYText gemText;
    public MDSQYText countText;
    public SXSprite refreshSprite;
    public BoxCollider maskCollider;

    /// <summary>
    /// Guards Init so the static labels are set only once per instance.
    /// </summary>
    private bool mInit = false;

    private bool currState { get { return ExcessDataManager.Instance.wishCurrState; } }
    private int currIndex { get; set; }
    private int currCost { get { return ExcessDataManager.Instance.wishCurrCost; } }
    /// <summary>
    /// Reads and writes ur_stone directly, so assigning to currGem changes the player's stored
    /// stone count.
    /// </summary>
    private int currGem
    {
        get {
            return PlayerController.getInstance().ur_stone;
        }
        set
        {
            PlayerController.getInstance().ur_stone = value;
        }
    }
    private int remainCount { get { return ExcessDataManager.Instance.wishCurrRemainCount; } }
    private WishItemData[] listData { get { return ExcessDataManager.Instance.wishListData; } }

    void Start()
    {
    }

    void Init()
    {
        if (!mInit)
        {
            mInit = true;
            if (nameSprite != null)
            {
                nameSprite.setSpriteName(StringsController.GetString(14201));
            }
            if (startSprite != null)
            {
                startSprite.setSpriteName(StringsController.GetString(14204));
            }
            if (refreshSprite != null)
            {
                refreshSprite.setSpriteName(StringsController.GetString(14208));
            }
            if (costText != null)
            {
                costText.text = string.Empty;
            }
            if (countText != null)
            {
                countText.text = string.Empty;
            }
        }
    }

    public override void SetVisible(bool visible)
    {
        // The collider and start button are disabled in both cases; when showing, the start button
        // stays off until OpenWishManager runs.
        ShowCollider(false);
        ShowStart(false);
        
        if (visible)
        {
            Init();
            SetCurrGem(currGem);
            // OpenWishManager runs as the callback of the state request.
            ExcessDataManager.requestWishState(OpenWishManager);
        }
        
        base.SetVisible(visible);
    }

    private bool OpenWishManager()
    {
        ShowStart(currState);
        if (costText != null)
        {
            NGUITools.SetActive(costText.gameObject, currState);
        }
        if (countText != null)
        {
            NGUITools.SetActive(countText.gameObject, currState);
        }

        // When no wish is active, OpenWishList runs at once with whatever listData already holds.
        if (currState)
        {
            ExcessDataManager.requestWishListInfo(OpenWishList);
        }
        else
        {
            OpenWishList();
        }

        InvokeRepeating("UpdateTime", 0, 60);

        return true;
    }

    private bool OpenWishList()
    {
        if (list != null)
        {
            SetCurrCost(currCost);
            SetCurrGem(currGem);
            SetRemainCount(remainCount);
            return list.UpdateGrid(listData);
        }
        return false;
    }

    /// <summary>
    /// Callback of requestWishResult; the returned index is clamped to the grid before the spin.
    /// </summary>
    private void StartMove(int destIndex)
    {
        StatisticCost(currCost);
        if (list != null)
        {
            // The mask collider stays enabled during the spin and is disabled again in
            // ListAnimFinished.
            ShowCollider(true);
            list.OnAnimFinished = ListAnimFinished;
            currIndex = Mathf.Clamp(destIndex, 0, list.count - 1);
            // currGem -= currCost writes the reduced value back to PlayerController before the
            // label shows it; for example, 500 gems at a cost of 100 leave 400.
            SetCurrGem(currGem -= currCost);
            list.PlayAnim(currIndex);
        }
    }

    private void ShowCollider(bool show)
    {
        if (maskCollider != null)
        {
            maskCollider.enabled = show;
        }
    }

    private void ShowStart(bool show)
    {
        if (startSprite != null)
        {
            // A zero-duration ColorTo sets the alpha at once: full when enabled, half when
            // disabled.
            MiniItween.ColorTo(startSprite.gameObject, new V4(1.0f, 1.0f, 1.0f, show ? 1.0f : 0.5f), 0.0f);
            BoxCollider collider = startSprite.GetComponent<BoxCollider>();
            if (collider != null)
            {
                collider.enabled = show;
            }
        }
    }

    private void SetCurrCost(int cost)
    {
        if (costText != null)
        {
            string txt = StringsController.GetString(14202);
            if (txt != null)
            {
                costText.text = txt.Replace("#", cost.ToString());
            }
        }
    }

    private void SetCurrGem(int gem)
    {
        if (gemText != null)
        {
            string txt = StringsController.GetString(14205);
            if (txt != null)
            {
                gemText.text = txt.Replace("#", gem.ToString());
            }
        }
        ExcessManager.UpdatePlayerHeadInfo();
    }

    private void UpdateTime()
    {
        if (ExcessDataManager.Instance.wishState != null)
        {
            SetRemainTime(ExcessDataManager.Instance.wishState.overTime);
        }
    }

    private void SetRemainTime(System.DateTime time)
    {
        if (timeText != null)
        {
            string txt = StringsController.GetString(14207);
            if (txt != null)
            {
                // If DateHelper.ReplaceTime returns an empty string,
                // ExcessManager.UpdateExcessList is called instead of changing the label.
                txt = DateHelper.ReplaceTime(txt, time, false);
                if (!string.IsNullOrEmpty(txt))
                {
                    timeText.text = txt;
                }                
                else
                {
                    ExcessManager.UpdateExcessList();
                }

            }
        }
    }

    private void SetRemainCount(int count)
    {
        if (countText != null)
        {
            string txt = StringsController.GetString(14206);
            if (txt != null)
            {
                countText.text = txt.Replace("#", count.ToString());
            }
        }
    }

    /// <summary>
    /// Only button index 1 is handled; other indices do nothing.
    /// </summary>
    void OnButtonClicked(int index)
    {
        if (index == 1)
        {
            if (currGem < currCost)
            {
                UIPrompt.ShowErrorPrompt(StringsController.GetString(14251), null);
            }
            else
            {
                ShowStart(false);
                ExcessDataManager.requestWishResult(StartMove);
            }
        }
    }

    private void ListAnimFinished()
    {
        ShowCollider(false);
        ShowStart(true);

        // currIndex is the clamped landing index stored by StartMove.
        if (listData != null && listData.Length > currIndex)
        {
            List<TALVENORewardType> rewardlist= new List<TALVENORewardType>();
            string desc = string.Empty;
            WishItemData data = listData[currIndex];
            if (data != null)
            {
                switch (data.type)
                {
                    case ERewardItemType.Gem:
                        // Gems are added to the local count at once, while coins only go into the
                        // reward list; a pet or any other type shows the window with an empty list
                        // and no description.
                        SetCurrGem(currGem += data.value);
                        rewardlist.Add(RewardDataTransform.WithStone(data.value));
                        desc = StringsController.GetString(14255);
                        if (desc != null)
                        {
                            desc = desc.Replace("#", data.value.ToString());
                        }
                        break;
                    case ERewardItemType.Coin:
                        rewardlist.Add(RewardDataTransform.WithCoin(data.value));
                        break;
                    default:
                        break;
                }

                // RequestList runs as the reward window's callback.
                UIPrompt.ShowRewardWindow(StringsController.GetString(14253), desc
                 , StringsController.GetString(14254), rewardlist, RequestList);
            }
        }
    }

    private void RequestList()
    {
        // When remainCount is 1, the excess list is refreshed. Otherwise listData is cleared
        // before the new request, so OpenWishList works only with the data it receives.
        if (remainCount == 1)
        {
            ExcessManager.UpdateExcessList();
        }
        else
        {
            ExcessDataManager.Instance.wishListData = null;
            ExcessDataManager.requestWishListInfo(OpenWishList);
        }
    }

    /// <summary>
    /// Logs a purchase event whose text is string 14241 with # replaced by the cost.
    /// </summary>
    private void StatisticCost(int cost)
    {
        string format = StringsController.GetString(14241);

        TALVENO.logEvent("OnPurchase " + format.Replace("#", cost.ToString()));
    }
}
