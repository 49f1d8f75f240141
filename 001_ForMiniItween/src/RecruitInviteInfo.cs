/*
 * Invite inbox panel. Each time it is shown, it rebuilds a scroll list of cards from the invite
 * list held by RecruitDataManager, or shows a placeholder picture when no card was made. Tapping a
 * card opens a RecruitInviteDeal popup. Its Agree choice sends an accept request, whose success
 * prompt starts a slot-machine egg lottery and then a spoils view. Reject removes the invite
 * locally, redraws the list and sends a decline request. SQYUIController touch input is disabled
 * from the lottery start until its completion callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class RecruitInviteInfo : UIRecruitBase {

    public MDSQYText title;
    public TALVENOScrollView list;
    private GameObject itemTemplate;
    private RecruitInviteDeal deal;
    private GameObject dealTemp;
    public GameObject pic;

    /// <summary>
    /// After InitList this holds the same list object as
    /// RecruitDataManager.Instance.recruitInvite.list, so removals there show up here. Tap and deal
    /// indices refer to positions in this list.
    /// </summary>
    private List<RecruitInviteData> listItems = new List<RecruitInviteData>();

    private ShowSpoils spoils;

    void Start() {
        // Scroll-view taps arrive here with the tapped item's index; list must be assigned before
        // Start.
        list.myOnTapDeletate += new TALVENOScrollView.OnTapDelegate(OnItemClicked);
    }

    public override void SetVisible(bool visible, Transform trans) {

        if (visible) {
            // The picture is hidden first and shown again by InitList only if no card gets added.
            ShowPic(false);

            if (title != null) {
                title.text = StringsController.GetString((int)ERecruitStringID.TextInviteTitle);
            }

            InitList();
        }

        base.SetVisible(visible, trans);
    }

    public void ShowPic(bool isShow) {

        if (pic != null) {
            NGUITools.SetActive(pic.gameObject, isShow);
        }
    }

    private void InitList() {

        if (list != null) {

            bool isShowPic = true;

            // The list is reset before rebuilding, because cards are re-added for every entry each
            // time the panel is shown.
            list.AllReset();

            // A missing recruitInvite leaves listItems null, so no cards are built and the
            // placeholder shows.
            listItems = RecruitDataManager.Instance.recruitInvite == null ? null : RecruitDataManager.Instance.recruitInvite.list;

            if (listItems != null) {

                if (itemTemplate == null) {
                    // The card prefab is loaded once and kept for later rebuilds.
                    itemTemplate = GalbelixLoadPrefab.GetPrefab("RecruitInviteInfoItem");
                }

                for (int i = 0; i < listItems.Count; i++) {
                    //create item
                    GameObject item = Instantiate(itemTemplate) as GameObject;

                    if (item != null) {

                        RecruitInviteInfoItem tempItem = item.GetComponent<RecruitInviteInfoItem>();

                        if (tempItem != null) {
                            tempItem.SetInviteInfo(listItems[i]);
                            // Card i is placed at the scroll view's slot for i, which keeps tap
                            // indices aligned with listItems.
                            item.transform.localPosition = list.GetPos(i);
                            list.AddScrollItem(item);
                            isShowPic = false;
                        }
                    }
                }
            }

            // isShowPic stays true only when no card was added, for example with an empty or null
            // list.
            ShowPic(isShowPic);
        }
    }

    private void OnItemClicked(int index) {

        if (dealTemp == null) {
            dealTemp = GalbelixLoadPrefab.GetPrefab("RecruitInviteDeal");
        }

        // The popup prefab is loaded before the bounds checks run; an out-of-range index opens
        // nothing.
        if (index < 0 || index >= listItems.Count || dealTemp == null) {
            return;
        }

        GameObject temp = Instantiate(dealTemp) as GameObject;

        if (temp != null) {

            RecruitInviteDeal tempDeal = temp.GetComponent<RecruitInviteDeal>();

            if (tempDeal != null) {
                // InviteDeal receives the same index back, so it can look up the record in
                // listItems.
                tempDeal.OnInviteDeal = new RecruitInviteDeal.onInviteDeal(InviteDeal);
                tempDeal.SetDealInfo(index, listItems[index]);
            }
        }
    }

    private void InviteDeal(int pos, ERecruitDealType type) {

        // Only type values 0 to 3 and positions inside listItems pass this check. Of those, only
        // Agree and Reject act; other types fall through the switch.
        if (type < 0 || (int)type > 3 || pos < 0 || listItems == null || pos >= listItems.Count) {
            return;
        }

        RecruitInviteData data = listItems[pos];

        if (data != null) {
            switch (type) {
                case ERecruitDealType.Agree:
                    AgreeInvite(data);
                    break;
                case ERecruitDealType.Reject:
                    RejectInvite(data);
                    break;
            }
        }
    }

    private void AgreeInvite(RecruitInviteData _data) {
        List<int> args = new List<int>();
        args.Add(_data.playerID);
        // Accept request arguments are [playerID, 1]; DealResponse handles the reply.
        args.Add(1);

        RecruitDataManager.RequestRecruitInviteDeal(DealResponse, args);
    }

    private void DetailInvite(RecruitInviteData _data) {
        //do nothing
    }

    //reject remove data.
    private void RejectInvite(RecruitInviteData _data) {
        // The record is removed from the manager's list before InitList reads that list back, so
        // the card disappears before the request is sent.
        RecruitDataManager.Instance.recruitInvite.list.Remove(_data);

        List<int> args = new List<int>();
        args.Add(_data.playerID);
        // Decline request arguments are [playerID, 0].
        args.Add(0);
        InitList();

        // The request is sent with a null callback, so the decline reply is not handled here.
        RecruitDataManager.RequestRecruitInviteDeal(null, args);
    }

    private void DealResponse() {

        // The success prompt appears only when the reply exists, reports a true state and carries
        // a pet list; otherwise nothing happens. Dismissing the prompt runs StartLottery.
        if (RecruitDataManager.Instance.recruitInviteDeal != null && RecruitDataManager.Instance.recruitInviteDeal.state && RecruitDataManager.Instance.recruitInviteDeal.petList != null) {

            UIPrompt.ShowErrorPrompt(StringsController.GetString((int)ERecruitStringID.TextInviteSuccess), StartLottery);
        }
    }

    private void StartLottery() {
        TALVENO.logEvent ("Mission BuildRelationships");

        // Touch stays off until LotteryDone turns it back on.
        SQYUIController.CanTouch = false;
        RecruitSystem.Instance.MoveSubWindow(true, false, false);
        RecruitSystem.Instance.MoveSubWindow(false, false, false);

        SlotMachine.EggType[] egg = new SlotMachine.EggType[3];

        // Only the first pet in the reply decides the egg type shown.
        PetData tempData = onApplicationLaunched.petController.getPetDataFromNum(RecruitDataManager.Instance.recruitInviteDeal.petList[0].pet_num);

        // One random slot of the three gets the pet's egg type; for example, Random.value 0.5
        // gives slot 1. The other two slots keep the enum's default value.
        egg[(int)(Random.value * 3)] = GameUtils.toEggType(tempData.rarity);

        spoils = this.gameObject.GetComponent<ShowSpoils>();

        if (spoils!=null) {
            spoils.initialize(RecruitDataManager.Instance.recruitInviteDeal.petList);
        }

        SlotMachine.Instance.SetFinal(egg[0], egg[1], egg[2], SlotMachine.MachineType.FriendPointEgg);
        // LotteryDone is subscribed after SetFinal, and it re-enables touch when called.
        SlotMachine.Instance.myDelegateFunc += LotteryDone;
    }

    private void LotteryDone() {
        SQYUIController.CanTouch = true;

        if (spoils != null) {
            // The spoils view opens only when a ShowSpoils component was found on this object.
            RecruitSystem.Instance.currMode = ERecruitMode.Egg;
            spoils.showSingleSpoil(true);
        }
    }

    public void OnBack() {
        // Expects spoils to have been set by an earlier StartLottery.
        spoils.close();
        RecruitSystem.UpdateHeadView();

        SQYUIController.uiCtrlInstance.Title_Position(1);
        SQYUIController.uiCtrlInstance.SetTopInfoActive(false);
    }
}
