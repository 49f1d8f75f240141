/*
 * Action popup for one invite. A caller either passes an invite record, which fills localized
 * button labels, the sender's card and the message, or passes a string array, which supplies
 * custom labels and hides the card. When a button fires, the stored position is handed back
 * through OnInviteDeal, and then the popup destroys itself.
 */
using UnityEngine;

public class RecruitInviteDeal : MonoBehaviour {

    public RecruitInviteInfoItem player;
    public MDSQYText info;
    public Transform root;

    /// <summary>
    /// Index of the invite in the caller's list. It stays -1 until a SetDealInfo overload runs and
    /// is echoed back unchanged on click.
    /// </summary>
    private int mPos = -1;

    public MDSQYText agree;
    public MDSQYText detail;
    public MDSQYText reject;
    public MDSQYText cancel;

    void Start() { }

    public delegate void onInviteDeal(int pos, ERecruitDealType type);

    public onInviteDeal OnInviteDeal;

    public void SetDealInfo(int pos, RecruitInviteData _info) {

        // A null record leaves the popup untouched, including mPos.
        if (_info == null) {
            return;
        }

        mPos = pos;
        SetText();

        SetPlayerInfo(_info);
        SetInfo(_info.info);
    }

    private void SetText() {

        if (agree != null) {
            agree.text = StringsController.GetString((int)ERecruitStringID.BtnInviteAgree);
        }

        if (cancel != null) {
            cancel.text = StringsController.GetString((int)ERecruitStringID.BtnCancel);
        }

        if (detail != null) {
            detail.text = StringsController.GetString((int)ERecruitStringID.BtnInviteDetail);
        }

        if (reject != null) {
            reject.text = StringsController.GetString((int)ERecruitStringID.BtnInviteReject);
        }
    }

    private void SetPlayerInfo(RecruitInviteData _info) {
        if (player != null) {
            player.SetInviteInfo(_info);
        }
    }

    private void SetInfo(string _info) {

        if (info != null) {
            info.text = _info;
        }
    }

    private void ButtonClick(int index) {

        if (OnInviteDeal != null) {
            // The button index is cast straight to ERecruitDealType, so the order of button
            // indices must match that enum's values.
            OnInviteDeal((mPos), (ERecruitDealType)index);
        }

        // The popup is destroyed even when no handler is attached, so each popup handles exactly
        // one choice.
        GameObject.Destroy(gameObject);
    }

    public void SetDealInfo(int pos, string[] str) {

        mPos = pos;
        SetText(str);

        // This overload has no player record, so the card is hidden and the root is placed 2.5
        // units up.
        NGUITools.SetActive(player.gameObject, false);
        root.localPosition = Vector3.up * 2.5f;
    }

    private void SetText(string[] str) {

        // Labels map by position: [0] agree, [1] reject, [2] cancel, [3] detail. A shorter or null
        // array leaves the remaining labels as they were.
        if (agree != null && str != null && str.Length > 0) {
            agree.text = str[0];
        }

        if (reject != null && str != null && str.Length > 1) {
            reject.text = str[1];
        }

        if (cancel != null && str != null && str.Length > 2) {
            cancel.text = str[2];
        }

        if (detail != null && str != null && str.Length > 3) {
            detail.text = str[3];
        }
    }
}
