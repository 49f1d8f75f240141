/*
 * Simple prompt popup. SetVisible picks the icon sprite and message for the given EPromptIcon and
 * sets the localized confirm label; Close destroys the popup.
 */
using UnityEngine;

public class RecruitPrompt : MonoBehaviour {

    public SXSprite icon;
    public MDSQYText info;
    public MDSQYText sure;

    void Start() { }

    /// <summary>
    /// Only CantInvite and Finished change the icon and message. NONE or any other flag leaves
    /// whatever the prefab already shows, while the confirm label is set in every case.
    /// </summary>
    public void SetVisible(EPromptIcon flag = EPromptIcon.NONE) {
        SetIcon(flag);
        SetInfo(flag);
        if (sure != null) {
            sure.text = StringsController.GetString((int)ERecruitStringID.BtnPromptSure);
        }
    }

    private void SetIcon(EPromptIcon flag) {
        if (icon != null) {
            string str = null;
            switch (flag) {
                case EPromptIcon.CantInvite:
                    str = StringsController.GetString((int)ERecruitStringID.TextPromptPic0);
                    break;
                case EPromptIcon.Finished:
                    str = StringsController.GetString((int)ERecruitStringID.TextPromptPic1);
                    break;
            }

            // An empty or missing lookup result leaves the current sprite in place.
            if (!string.IsNullOrEmpty(str)) {
                icon.setSpriteName(str);
            }
        }
    }

    private void SetInfo(EPromptIcon flag) {
        if (info != null) {
            string str = null;
            switch (flag) {
                case EPromptIcon.CantInvite:
                    str = StringsController.GetString((int)ERecruitStringID.TextPromptInfo0);
                    break;
                case EPromptIcon.Finished:
                    str = StringsController.GetString((int)ERecruitStringID.TextPromptInfo1);
                    break;
            }

            if (!string.IsNullOrEmpty(str)) {
                // As with the icon, an empty lookup leaves the existing message text.
                info.text = str;
            }
        }
    }

    private void Close() {
        GameObject.Destroy(gameObject);
    }
}
