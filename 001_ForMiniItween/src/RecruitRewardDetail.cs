/*
 * Reward detail panel for invite or gift rewards. ShowReward records the mode and player and sets
 * a localized title and description. For a player ID other than -1, it requests that player's gift
 * list before building rows. InitList reads the static reward table, overlays the player's
 * per-level states, and reloads a scroll view that pulls rows through the TALVENOScrollDelegate
 * methods. Claiming a row requests the invite or gift reward and shows it. Closing that window
 * refreshes the head view and re-runs ShowReward.
 */
using UnityEngine;
using System.Collections.Generic;

public class RecruitRewardItemData {

    public int type;
    public int iconID;
    public int num;
}

public class RecruitRewardData {

    public int level;
    public int levleState;
    /// <summary>
    /// Per-level state: RecruitRewardDataReader resets it to 5, and the player's gift list may
    /// overwrite it.
    /// </summary>
    public RecruitRewardItemData[] items;
}

public class RecruitRewardDetail : MonoBehaviour, TALVENOScrollDelegate {

    public MDSQYText title;
    public BanTextView describe;
    public TALVENOScrollView list;
    private GameObject itemTemplate;

    private List<RecruitRewardData> data = new List<RecruitRewardData>();

    private bool mInvite;
    private int mPlayerID = -1;

    /// <summary>
    /// Cache identifier used to reuse reward cells in the scroll view.
    /// </summary>
    private const int rewardIdentifier = 1;

    void Start() { }

    void Awake() {
        // Awake runs before Start, so the scroll view has its data source before any reload; list
        // must be assigned in the prefab.
        list.csDelegate = this;
    }

    public void ShowReward(bool invite, int playerID) {

        RecruitSystem.Instance.currMode = ERecruitMode.Reward;

        mPlayerID = playerID;
        mInvite = invite;

        if (title != null) {
            title.text = StringsController.GetString(mInvite ? (int)ERecruitStringID.TitleRewardInvite : (int)ERecruitStringID.TitleRewardGift);
        }

        if (describe != null) {
            describe.targetString = StringsController.GetString(mInvite ? (int)ERecruitStringID.TextRewardInvite : (int)ERecruitStringID.TextRewardGift);
        }

        if (playerID != -1) {
            List<int> args = new List<int>();
            args.Add(mPlayerID);
            // The second argument is 1 for invite rewards and 2 for gift rewards, and InitList
            // runs as the reply callback.
            args.Add(mInvite ? 1 : 2);
            RecruitDataManager.RequestRecruitGiftList(InitList, args);
        } else {
            // Without a player (-1), the list is built straight from the static table.
            InitList();
        }
    }

    public ERecruitStringID getTitleName() {
        return mInvite ? ERecruitStringID.BtnRewardInviteDetail : ERecruitStringID.BtnRewardInviteGift;
    }

    private void InitList() {

        // data is replaced wholesale; the scroll view is reset only when both list and data exist.
        data = ReadRecruitRewardData(mInvite);

        if (list != null && data != null) {
            list.AllReset();
            list.UpdataCells();
            list.reloadData();
        }
    }

    private RecruitRewardItem CreateRewardItem() {
        RecruitRewardItem item = null;

        if (itemTemplate == null) {
            itemTemplate = GalbelixLoadPrefab.GetPrefab("RecruitRewardItem");
        }

        if (itemTemplate != null) {
            GameObject temp = Instantiate(itemTemplate) as GameObject;

            if (temp != null) {
                item = temp.GetComponent<RecruitRewardItem>();

                if (item != null) {
                    // Each new cell reports claims to OnClickedItem with the level it shows.
                    item.OnClickedReceive = OnClickedItem;
                }
            }
        }

        return item;
    }

    private List<RecruitRewardData> ReadRecruitRewardData(bool invite) {

        Dictionary<int, RecruitRewardData> dic = RecruitRewardDataReader.Read(invite);

        List<RecruitRewardData> tempList = new List<RecruitRewardData>();

        // The overlay writes into the reader's shared dictionary entries before rows are picked.
        RequestDataWithPlayer(dic);

        // Rows are taken in descending level order: 60, 50, 40, 30, 20. Levels missing from the
        // table, or outside these five values, are skipped. For example, a table with levels 20,
        // 40, 45 and 60 yields rows 60, 40, 20.
        for (int i = 60; i >= 20; i -= 10) {
            if (dic.ContainsKey(i)) {
                tempList.Add(dic[i]);
            }
        }

        return tempList;
    }

    private void SetDescribe(bool invite) {
        if (describe != null) {
            describe.targetString = StringsController.GetString(invite ? (int)ERecruitStringID.TextRewardInvite : (int)ERecruitStringID.TextRewardGift);
        }
    }

    private void OnClickedItem(int level) {

        List<int> args = new List<int>();
        args.Add(mPlayerID);
        // Arguments are [playerID, level]; the mode decides which request is sent, and ShowGift
        // handles the reply either way.
        args.Add(level);

        if (mInvite) {
            RecruitDataManager.RequestRecruitGetInviteGift(ShowGift, args);
        } else {
            RecruitDataManager.RequestRecruitGetGift(ShowGift, args);
        }
    }

    private void ShowGift() {
        // The reward window opens only if a claim reply is present; closing it calls
        // ShowGiftClose.
        if (RecruitDataManager.Instance.recruitGetGift != null) {
            UIPrompt.ShowRewardWindow(StringsController.GetString((int)ERecruitStringID.TextClickedTitle), StringsController.GetString((int)ERecruitStringID.TextClickedInfo), StringsController.GetString((int)ERecruitStringID.TextClickedTips), RecruitDataManager.Instance.recruitGetGift.reward, ShowGiftClose);
        }
    }

    private void ShowGiftClose() {
        RecruitSystem.UpdateHeadView();
        // Re-running ShowReward fetches the gift list again, so claimed levels show their new
        // state.
        ShowReward(mInvite, mPlayerID);
    }

    private void RequestDataWithPlayer(Dictionary<int, RecruitRewardData> temp) {

        if (temp != null) {

            // An ID of 0 or below skips the overlay and rows keep state 5. ShowReward still sends
            // a request for 0, because it only tests for -1.
            if (mPlayerID <= 0) {
                return;
            }

            if (RecruitDataManager.Instance.recruitGiftList != null && RecruitDataManager.Instance.recruitGiftList.levelDict != null) {

                // Only levels that exist in the table take the reply's state; extra levels in
                // levelDict are ignored.
                foreach (KeyValuePair<int, int> key in RecruitDataManager.Instance.recruitGiftList.levelDict) {

                    if (temp.ContainsKey(key.Key)) {
                        temp[key.Key].levleState = key.Value;
                    }
                }
            }
        }
    }

    #region TALVENOScrollDelegate
    public TALVENOScrollViewCell TALVENOScrollCellWithIndex(TALVENOScrollView scrView, int index) {

        // A cached cell with identifier 1 is reused when available; otherwise a new one is built
        // from the prefab, which may come back null.
        TALVENOScrollViewCell cell = scrView.getCacheCellsWithIdentifier(rewardIdentifier);

        if (cell == null) {
            cell = CreateRewardItem();
        }

        // Indices at or past data.Count return the cell without filling it.
        if (index < data.Count && cell is RecruitRewardItem) {
            RecruitRewardItem tempReward = cell as RecruitRewardItem;
            tempReward.InitItemInfo(data[index]);
        }

        return cell;
    }

    public int NumberOfScrollCells() {
        // The row count follows data, which InitList replaces.
        return data.Count;
    }

    public void selectScrollViewCellAndIndex(TALVENOScrollViewCell aCell, int index) {
        //do nothing
    }

    public void holdScrollViewCellAndIndex(TALVENOScrollViewCell aCell, int index) {
        //do nothing
    }

    public void updataShowScrollViewCell(TALVENOScrollViewCell aCell, int index) {
        // Refills a reused cell with the row now shown at that index.
        if (aCell != null && index < data.Count && aCell is RecruitRewardItem) {
            RecruitRewardItem tempReward = aCell as RecruitRewardItem;
            tempReward.InitItemInfo(data[index]);
        }
    }
    #endregion
}
