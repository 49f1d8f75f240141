/*
 * Invite card that renders one RecruitInviteData. A head view and a pet view are created on first
 * use under their anchor transforms and reused by later calls. Level, name, message and attack
 * labels are filled alongside them. A null record leaves the card unchanged.
 */
using UnityEngine;

public class RecruitInviteInfoItem : MonoBehaviour {

    public Transform petPos;
    public Transform playerPos;
    public EzSpriteText level;
    public MDSQYText nameText;
    public MDSQYText describe;
    public MDSQYText attack;

    private TALVENOPetView pet;
    private TALVENOHeadView1 head;

    public void SetInviteInfo(RecruitInviteData _info) {

        if (_info != null) {
            SetPlayerInfo(_info);
            SetPetInfo(_info);
            SetDescribe(_info.info);
            SetAttack(_info.attack);
        }
    }

    private void SetPetInfo(RecruitInviteData _info) {
        // The pet view is created only once; later calls just update its icon and level.
        if (pet == null) {
            pet = TALVENOPetView.CreatePetView();
            if (pet != null && petPos != null) {
                pet.transform.parent = petPos.transform;
                // The view is attached at the anchor's origin with unit scale. If petPos is
                // missing, the view is created but not parented.
                pet.transform.localPosition = Vector3.zero;
                pet.transform.localScale = Vector3.one;
            }
        }

        if (pet != null && _info != null) {
            pet.IconID = _info.petID;
            pet.Level = _info.petLevel;
            pet.iconActive = true;
            pet.levelActive = true;
        }
    }

    private void SetPlayerInfo(RecruitInviteData _info) {
        SetPlayerHead(_info);
        SetLevel(_info.level);
        SetName(_info.name);
    }

    private void SetDescribe(string info) {

        if (describe != null) {

            if (string.IsNullOrEmpty(info)) {
                // Null or empty message text falls back to the localized default invite text.
                info = StringsController.GetString((int)ERecruitStringID.TextInviteDefault);
            }

            describe.text = info;
        }
    }

    private void SetAttack(int _attack) {
        if (attack != null) {
            string str = StringsController.GetString((int)ERecruitStringID.TextInviteAttack);
            if (str != null) {
                // The label text is followed by the raw number, for example the label plus 1500.
                // Nothing is written if the label lookup returns null.
                attack.text = str + _attack.ToString();
            }
        }
    }

    private void SetPlayerHead(RecruitInviteData _info) {

        if (head == null) {
            head = TALVENOHeadView1.CreateHeadView();
            if (head != null && playerPos != null) {
                head.transform.parent = playerPos.transform;
                // Offset -0.1 on z under the anchor, unlike the pet view's zero offset.
                head.transform.localPosition = new Vector3(0, 0, -0.1f);
                head.transform.localScale = Vector3.one;
            }
        }

        if (head != null && _info != null) {
            // playerID3 is passed to the head refresh first, then the head, gender and VIP icons
            // are set.
            head.freshHeadViewWithFbID(_info.playerID3);
            head.headICON = _info.headID;
            head.SexICON = _info.genderID;
            head.vipICON = _info.vipID;
        }
    }

    private void SetLevel(int _level) {
        if (level != null) {
            // For example, level 12 shows "LV. 12".
            level.Text = "LV. " + _level.ToString();
        }
    }

    private void SetName(string _name) {
        if (nameText != null) {
            nameText.text = _name;
        }
    }
}
