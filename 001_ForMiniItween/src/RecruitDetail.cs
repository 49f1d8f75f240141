using UnityEngine;

/// <summary>
/// The player's own recruit standing: the senior who recruited the player
/// (RecruitDataManager.recruitInviting), or, before that, the invite rewards the player can look
/// forward to. A tap opens the invite rewards with the senior.
/// </summary>
public class RecruitDetail : UIRecruitBase
{
    public RecruitPlayerGridInfo senior;
    public MDSQYText info;

    public override void SetVisible(bool visible, Transform trans)
    {
        if (visible)
        {
            RecruitPlayerGridData data = RecruitDataManager.Instance.recruitInviting;
            bool invited = RecruitDataManager.Instance.recruitState != null
                && RecruitDataManager.Instance.recruitState.state != ERecruitInvite.Invite;
            if (senior != null)
            {
                NGUITools.SetActive(senior.gameObject, invited && data != null);
                if (invited && data != null)
                {
                    senior.OnItemClicked = OnClickedSenior;
                    senior.SetPlayerInfo(data);
                }
            }
            if (info != null)
            {
                info.text = StringsController.GetString((int)(invited ? ERecruitStringID.TextRewardInvite : ERecruitStringID.TextInviteDefault));
            }
        }
        base.SetVisible(visible, trans);
    }

    public void SetCollider(bool enable)
    {
        if (senior != null && senior.collider != null)
        {
            senior.collider.enabled = enable;
        }
    }

    private void OnClickedSenior(int pos)
    {
        RecruitPlayerGridData data = RecruitDataManager.Instance.recruitInviting;
        RecruitRewardDetail detail = RecruitSystem.Instance.CreateRewardDetail();
        if (detail != null)
        {
            detail.ShowReward(true, data == null ? -1 : data.playerID);
        }
    }
}
