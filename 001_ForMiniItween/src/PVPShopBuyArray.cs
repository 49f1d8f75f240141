/*
 * Shows a buy dialog for one PVP shop item: its name, its used/total purchase count, a horizontal
 * panel of the rewards in its param list, a description and a price. When no purchases are left,
 * the dialog switches to one centered cancel button, hides the coin icon and shows a different
 * text. ClickedBuy reports the index through OnClicked and then destroys the dialog.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PVPShopBuyArray : MonoBehaviour {

    public delegate void onClicked(int index, int count);

    public onClicked OnClicked;

    public MDSQYText title;

    public MDSQYText price;

    public MDSQYText count;

    public MDSQYText sure;

    public MDSQYText cancel;

    public GameObject cancelRoot;

    public GameObject sureRoot;

    public GameObject coin;

    public MDPanelView petPanel;

    public MDSQYText describe;

    /// <summary>
    /// The count text turns this colour once the purchase limit is reached.
    /// </summary>
    private Color red = new Color(0.9f, 0.2f, 0.2f);

    private Color white = new Color(1f, 1f, 1f);

    // Use this for initialization
    void Start () {
        if (sure != null) {
            sure.text = StringsController.GetString(16732);
        }

        if (cancel != null) {
            cancel.text = StringsController.GetString(16733);
        }
    }

    // Update is called once per frame
    void Update () {
	
	}

    public void ShowList(PVPShopItemData _data)
    {
        if (_data != null)
        {
            string pString = string.Empty;
            if (title != null)
            {
                title.text = _data.name;
            }

            SetBuyCount(_data.usedCount, _data.totalCount);

            List<int> param = _data.param;
            if (param != null)
            {
                petPanel.InitPanelView();
                petPanel.clearHorizontalCell();
                for (int i = 0; i < param.Count; i++)
                {
                    int inx = param[i];
                    // Values strictly between 3000 and 5000 are drawn as skills, using the skill's
                    // needid as the icon or -1 when the skill is not found. Every other value
                    // becomes a reward view, so 3500 is a skill and 5000 is a reward.
                    if ((inx > 3000) && (inx < 5000))
                    {
                        TALVENOSkillView sView = TALVENOSkillView.CreateSkillView();
                        if (sView != null)
                        {
                            sView.transform.parent = petPanel.transform;
                            sView.transform.localPosition = Vector3.zero;
                            sView.transform.localScale = Vector3.one * 1.05f;
                            skill ski = onApplicationLaunched.skillController.getSkill(inx);
                            if (ski != null) { sView.iconID = ski.needid; }
                            else { sView.iconID = -1; }
                            petPanel.addHorizontalCell(sView);
                        }
                    }
                    else
                    {
                        TALVENOMsRewardView mView = TALVENOMsRewardView.CreateMsRewardView(2);
                        if (mView != null)
	                    {
                            mView.FreshUIWithData(inx, -1);
                            mView.transform.parent = petPanel.transform;
		                    mView.transform.localPosition = Vector3.zero;
		                    mView.transform.localScale = Vector3.one;
                            petPanel.addHorizontalCell(mView);
	                    }
                    }
                }
            }
            // Runs even when param is null, so the panel layout is refreshed either way.
            petPanel.updateUIWithHorizontal();

            if (describe != null) {
                // With purchases left, '@' gets the name of the player's honor level, '#' the
                // total and '$' the used count. The text stays as it was if the template is empty,
                // levelInfo is null or the level is not found.
                if (_data.totalCount > _data.usedCount) {
                    pString = StringsController.GetString(16734);
                    if (!string.IsNullOrEmpty(pString) && PVPDataManager.levelInfo != null) {
                        int level = PVPDataManager.GetHonorLevel(PVPDataManager.Instance.baseInfo.score);
                        PVPLevelInfo lInfo = null;
                        if (PVPDataManager.levelInfo.TryGetValue(level, out lInfo)) {
                            pString = pString.Replace("@", lInfo.name);
                            pString = pString.Replace("#", _data.totalCount.ToString());
                            pString = pString.Replace("$", _data.usedCount.ToString());
                            describe.text = pString;
                        }
                    }
                } else {
                    // Sold out: the early return skips the coin and price setup below, so the
                    // price label keeps its previous text.
                    OneButtom();
                    describe.text = StringsController.GetString(16776);
                    NGUITools.SetActive(coin, false);
                    return;
                }
            }

            // The coin icon and the choice of price template both follow useCoin.
            NGUITools.SetActive(coin, _data.useCoin);
            // 价格
            if (price != null)
            {
                pString = StringsController.GetString(_data.useCoin ? 16648 : 16646);
                if (!string.IsNullOrEmpty(pString))
                {
                    price.text = pString.Replace("#", _data.price.ToString());
                }
            }
        }
    }

    private void SetBuyCount(int used, int totle)
    {
        if (count != null)
        {
            // A used count above the limit raises the shown limit, so 3 used of 2 shows 3/3 in
            // red.
            if (used > totle) { totle = used; }
            count.text = used.ToString() + "/" + totle.ToString();
            count.textColor = totle <= used ? red : white;
        }
    }

    private void OneButtom()
    {
        // Acts only when both label references are set. It then hides the confirm button and moves
        // the cancel button to x = 0.
        if (sure != null && cancel != null)
        {
            NGUITools.SetActive(sureRoot, false);
            Vector3 pos = cancelRoot.transform.localPosition;
            pos.x = 0;
            cancelRoot.transform.localPosition = pos;
        }
    }

    private void ClickedBuy(int index)
    {
        if (OnClicked != null) {
            OnClicked(index, 1);	// count永远是1
        }
        // The dialog removes itself after reporting the purchase.
        Destroy(gameObject);
    }
}
