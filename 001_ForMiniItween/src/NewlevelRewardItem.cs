/*
 * Draws one row of the level reward list: level and status text, a claim button, and a horizontal
 * strip of reward icons for monsters, coins and stones. FreshUIWithData rebuilds the whole row on
 * each call, destroying the previous icons before creating new ones, so a recycled row carries
 * nothing over. The row remembers its list index and passes it to subscribers of
 * myGetGiftWithIndex when its button is clicked.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// New level reward item
/// </summary>
public class NewlevelRewardItem : TALVENOScrollViewCell {
    #region Variable

    /// <summary>
    /// Level Title UI
    /// </summary>
    public MDSQYText txtbLv;
    /// <summary>
    /// Reward Title UI
    /// </summary>
    public MDSQYText txtbReward;
    /// <summary>
    /// Reward button
    /// </summary>
    public MDSQYButton btn;
    /// <summary>
    /// Reward Red
    /// </summary>
    public GameObject go_Red;
    /// <summary>
    /// List Panel View
    /// </summary>
    public MDPanelView csPanelView;

    /// <summary>
    /// Record index of the Reward Data collection
    /// </summary>
    private int currentIndex;
    /// <summary>
    /// Icons created by the last FreshUIWithData call, kept so the next call can destroy them.
    /// </summary>
    private List<TALVENOMsRewardView> headViews = new List<TALVENOMsRewardView>();
    TALVENOMsRewardView coinview;
    TALVENOMsRewardView stoneview;
    /// <summary>
    /// The delegate for button event
    /// </summary>
    /// <param name="indexer"> Index of Event Data Collection</param>
    public delegate void OnBtnGetGiftWithIndex(int indexer);
    /// <summary>
    /// Backing delegate for myGetGiftWithIndex; the event exposes only add and remove, so only this
    /// class can raise it.
    /// </summary>
    OnBtnGetGiftWithIndex getGiftHandler;
    /// <summary>
    /// The Button Event
    /// </summary>
    public event OnBtnGetGiftWithIndex myGetGiftWithIndex
    {
        add { getGiftHandler += value; }
        remove { getGiftHandler -= value; }
    }
    #endregion

    void Awake()
    {
        csPanelView.InitPanelView();
        txtbReward.fontSize = 20;
    }

    /// <summary>
    /// Raises the claim event with the index stored by the latest FreshUIWithData call; with no
    /// subscribers the click does nothing.
    /// </summary>
    void onButtonClick()
    {
        if (getGiftHandler != null)
        {
            getGiftHandler(currentIndex);
        }
    }

    /// <summary>
    /// A null item leaves the row as it was. With st equal to 1 the button is hidden and both texts
    /// turn red. Otherwise the button and red marker appear only when the reward level is at most
    /// the player's ur_level; for example, level 10 at player level 12 shows them and level 15 does
    /// not.
    /// </summary>
    public void FreshUIWithData(NewLevelRewardData item, int index)
    {
        if (item != null)
        {
            currentIndex = index;
            go_Red.SetActive(false);
            if (item.st == 1)
            {
                ((Component)btn).gameObject.SetActive(false);
                txtbLv.textColor = Color.red;
                txtbReward.textColor = Color.red;
                txtbLv.text = StringsController.GetString(43);
                txtbReward.text = StringsController.GetString(191);
            }
            else
            {
                if (item.lv <= onApplicationLaunched.playerController.ur_level)
                {
                    ((Component)btn).gameObject.SetActive(true);
                    go_Red.SetActive(true);
                }
                else
                {
                    ((Component)btn).gameObject.SetActive(false);
                }
                txtbLv.textColor = Color.yellow;
                // The level number is followed directly by string 16235, so level 10 gives "10"
                // plus that string with no space.
                txtbLv.text = string.Format("{0}{1}", item.lv, StringsController.GetString(16235));
                txtbReward.textColor = Color.white;
                txtbReward.text = StringsController.GetString(32000);
            }

            int count = item.monsters.Count;
            // The old icons are removed from the panel and destroyed before new ones are built, so
            // coinview and stoneview start each call as null.
            csPanelView.clearHorizontalCell();
            bool hasBox = false;
            bool hasStoneBoxIcon = false;
            foreach (TALVENOMsRewardView view in headViews)
            {
                Object.Destroy(view.gameObject);
            }
            headViews.Clear();
            if (coinview != null)
            {
                Object.Destroy(coinview.gameObject);
                coinview = null;
            }
            if (stoneview != null)
            {
                Object.Destroy(stoneview.gameObject);
                stoneview = null;
            }
            for (int i = 0; i < count; i++)
            {
                NewLevelMonster monster = item.monsters[i];
                // Monster_Num picks the icon kind. 3000 to 4999 is a skill book (headType 3). 1 to
                // 2999 and 5000 to 5999 are looked up as pets: pet type 8 gives headType 1 and any
                // other type gives 2. 6000 and up give 1. Zero, negatives and unknown pet numbers
                // stay 0 and get an icon with no content set. For example, 3500 gives 3 and 7000
                // gives 1.
                int headType = 0;
                if (monster.Monster_Num >= 3000 && monster.Monster_Num < 5000)
                {
                    headType = 3;
                }
                else if (monster.Monster_Num > 0 && monster.Monster_Num < 6000)
                {
                    PetData pData = onApplicationLaunched.petController.getPetDataFromNum(monster.Monster_Num);
                    if (pData != null)
                    {
                        if (pData.type == 8)
                        {
                            // Only the first pet of type 8 gets an icon; later ones are skipped
                            // entirely and add no cell.
                            if (hasStoneBoxIcon)
                            {
                                continue;
                            }
                            hasStoneBoxIcon = true;
                            headType = 1;
                        }
                        else
                        {
                            headType = 2;
                        }
                    }
                }
                else if(monster.Monster_Num >= 6000)
                {
                    headType = 1;
                }
                TALVENOMsRewardView view = TALVENOMsRewardView.CreateMsRewardView(headType);
                headViews.Add(view);
                if (headType == 1)
                {
                    TALVENORewardType type1 = new TALVENORewardType(5, monster.Monster_Num);
                    view.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                    view.FreshUIWithData(type1);
                }
                else if (headType == 2)//PetUI
                {
                    view.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                    view.showPetHeadView(monster.Monster_Num, monster.Monster_Lv);
                }
                else if (headType == 3)
                {
                    view.showSkillBookView(monster.Monster_Num);
                    view.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                }
                // Every icon is parented to the panel at local z -0.3 and appended in order:
                // monsters first, then coin, then stone.
                view.gameObject.transform.parent = csPanelView.transform;
                view.transform.localPosition = new Vector3(0, 0, -0.3f);
                csPanelView.addHorizontalCell(view);
            }

            //Coin reward
            if (item.coin > 0)
            {
                if (coinview == null)
                {
                    coinview = TALVENOMsRewardView.CreateMsRewardView(1);
                }
                coinview.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                TALVENORewardType info = new TALVENORewardType(1, item.coin);
                coinview.FreshUIWithData(info);
                coinview.transform.parent = csPanelView.transform;
                coinview.transform.localPosition = new Vector3(0, 0, -0.3f);
                csPanelView.addHorizontalCell(coinview);
            }

            //Stone reward
            if (item.stone > 0)
            {
                // Unlike the coin icon, the stone icon keeps the scale it was created with.
                if (stoneview == null)
                {
                    stoneview = TALVENOMsRewardView.CreateMsRewardView(1);
                }
                TALVENORewardType info = new TALVENORewardType(3, item.stone);
                stoneview.FreshUIWithData(info);
                stoneview.transform.parent = csPanelView.transform;
                stoneview.transform.localPosition = new Vector3(0, 0, -0.3f);
                csPanelView.addHorizontalCell(stoneview);
            }
            csPanelView.updateUIWithHorizontal();
        }
    }

    /// <summary>
    /// Create the item from its prefab
    /// </summary>
    /// <returns></returns>
    public static NewlevelRewardItem createItem()
    {
        // Returns null when the prefab fails to load, which TALVENOScrollCellWithIndex does not check.
        Object mPrefab = PrefabLoader.getCommonPrefab("Pack/robin/NewLevelReward", LoadType.GAMEOBJECT);
        if (mPrefab != null)
        {
            GameObject go = Instantiate(mPrefab) as GameObject;

            NewlevelRewardItem item = go.GetComponent<NewlevelRewardItem>();
            return item;
        }

        return null;
    }
}
