using UnityEngine;

/// <summary>
/// A row of the friend applications: the player who applied, with accept and refuse buttons that
/// hand the application to myConfirm (true accepts).
/// </summary>
public class AddFriendItemCtrl : TALVENOScrollViewCell
{
    public delegate void ConfirmApply(ApplyList apply, bool ok);
    public event ConfirmApply myConfirm;

    public MDSQYText lab_name;
    public MDSQYText lab_level;
    public TALVENOHeadView1 head;

    private ApplyList mApply;

    public void createItemUI(ApplyList apply)
    {
        FreshUI(apply);
    }

    public void FreshUI(ApplyList apply)
    {
        mApply = apply;
        if (apply == null)
        {
            return;
        }
        if (lab_name != null)
        {
            lab_name.text = apply.ur_name;
        }
        if (lab_level != null)
        {
            lab_level.text = "LV." + apply.ur_level;
        }
        if (head != null)
        {
            head.headICON = apply.ur_icon;
        }
    }

    void OnBtnAgree()
    {
        if (myConfirm != null)
        {
            myConfirm(mApply, true);
        }
    }

    void OnBtnRefuse()
    {
        if (myConfirm != null)
        {
            myConfirm(mApply, false);
        }
    }
}
