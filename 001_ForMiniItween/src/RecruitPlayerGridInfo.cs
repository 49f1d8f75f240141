/*
 * One slot in a recruit player grid. SetPlayerInfo stores the slot position and then asks SetMask
 * whether the slot is usable. Only a usable slot gets its head view, gift marker and name/level
 * label filled, and starts a once-a-minute timer refresh. A masked slot shows a localized sprite
 * and caption instead and hides the children of hideRoot. Clicks report the stored position
 * through OnItemClicked.
 */
using UnityEngine;
using System;

public class RecruitPlayerGridInfo : MonoBehaviour {

    public delegate void onItemClicked(int playerID);

    public Transform playerPos;
    public QuarternSXSprite mask;
    public MDSQYText maskText;
    public GameObject gift;
    public MDSQYText info;
    public MDSQYText time;

    public GameObject hideRoot;

    public onItemClicked OnItemClicked;

    private TALVENOHeadView1 head;
    private DateTime endTime;
    /// <summary>
    /// Slot position taken from the data; it stays -1 if no data was ever given.
    /// </summary>
    private int mIndex = -1;

    void Start() {
    }

    public void SetPlayerInfo(RecruitPlayerGridData _info) {

        if (_info != null) {
            // The position is stored even when the mask then rejects the slot, so a DontUse slot,
            // whose collider stays on, still carries its position.
            mIndex = _info.pos;
        }
        if (_info != null && SetMask((ERecruitInviteMask)_info.maskState)) {
            SetPlayerHead(_info.headID, _info.genderID, _info.vipID);
            SetGift(_info.giftState == 1);
            SetInfo(_info.name, _info.level);

            endTime = _info.endTime;
            // UpdateTime runs immediately and then every 60 seconds.
            InvokeRepeating("UpdateTime", 0, 60);
        }
    }

    private void SetPlayerHead(int headID, int genderID, int vipID) {
        if (head == null) {
            head = TALVENOHeadView1.CreateHeadView();
            if (head != null && playerPos != null) {
                head.transform.parent = playerPos.transform;
                head.transform.localPosition = new Vector3(0, 0, -0.1f);
                head.transform.localScale = Vector3.one;
            }
        }

        if (head != null) {
            head.headICON = headID;
            head.SexICON = genderID;
            head.vipICON = vipID;
        }
    }

    private void SetInfo(string _name, int level) {
        if (info != null) {
            // The name is shortened to a width of 10 units. For example, "Alexander" at level 7
            // becomes "Alexander/LV7" with no cut.
            info.text = GetName(_name, 10) + "/LV" + level.ToString();
        }
    }

    private bool SetMask(ERecruitInviteMask _mask) {
        // result stays true if mask or maskText is unassigned, so the slot is then treated as
        // usable whatever the state.
        bool result = true;

        if (mask != null && maskText != null) {

            // Defaults set before the switch: mask shown, collider on, caption hidden. Each case
            // overrides what it needs.
            NGUITools.SetActive(mask.gameObject, true);
            collider.enabled = true;
            NGUITools.SetActive(maskText.gameObject, false);

            string str = null;
            string text = string.Empty;

            switch (_mask) {
                case ERecruitInviteMask.Disable:
                    str = StringsController.GetString((int)ERecruitStringID.TextMaskUnOpen);
                    text = StringsController.GetString((int)ERecruitStringID.TextMaskUnOpenInfo);
                    collider.enabled = false;
                    result = false;
                    break;

                case ERecruitInviteMask.Inviteing:
                    str = StringsController.GetString((int)ERecruitStringID.TextMaskReject);
                    text = StringsController.GetString((int)ERecruitStringID.TextMaskRejectInfo);
                    collider.enabled = false;
                    result = false;
                    break;

                // DontUse still rejects the slot but leaves the collider enabled, unlike Disable
                // and Inviteing.
                case ERecruitInviteMask.DontUse:
                    str = StringsController.GetString((int)ERecruitStringID.TextMaskUnUse);
                    text = StringsController.GetString((int)ERecruitStringID.TextMaskUnUseInfo);
                    result = false;
                    break;

                case ERecruitInviteMask.Hide:
                default:
                    // Hide and any unlisted value hide the mask and keep the slot usable.
                    NGUITools.SetActive(mask.gameObject, false);
                    break;
            }

            if (!string.IsNullOrEmpty(str)) {
                mask.setSpriteName(str);
            }

            if (!string.IsNullOrEmpty(text)) {
                // The caption is shown only when the state supplied non-empty text.
                NGUITools.SetActive(maskText.gameObject, true); ;
                maskText.text = text;
            }
        }

        if (hideRoot != null) {
            // Children under hideRoot are active only for a usable slot.
            NGUITools.SetActiveChildren(hideRoot, result);
        }

        return result;
    }

    private void SetGift(bool show) {
        if (gift != null) {
            NGUITools.SetActive(gift, show);
        }
    }

    /// <summary>
    /// Truncates a name by display width: characters with a code above 256 count as 2 and others as
    /// 1. A name shorter than len/2 characters returns at once. Otherwise, at the first character
    /// that pushes the total past len, the name is cut to i - 1 characters plus "...". For example,
    /// with len 10 and 12 ASCII letters the total passes 10 at i = 10, giving the first 9 letters
    /// followed by "...". Null or empty input is returned as is.
    /// </summary>
    private string GetName(string _name, int len) {

        if (!string.IsNullOrEmpty(_name)) {
            int length = 0;

            if (_name.Length < len / 2) {
                return _name;
            }

            for (int i = 0; i < _name.Length; i++) {

                if (_name[i] > 256) {
                    length++;
                }

                length++;

                if (length > len) {
                    _name = _name.Substring(0, i - 1);
                    _name += "...";
                    break;
                }
            }
        }

        return _name;
    }

    private void UpdateTime() {
        ShowTime(endTime);
    }

    private void ShowTime(DateTime _endTime) {
    }

    private void OnClickedItem() {
        if (OnItemClicked != null) {
            // Passes the stored slot position, not a player identifier.
            OnItemClicked(mIndex);
        }
    }
}
