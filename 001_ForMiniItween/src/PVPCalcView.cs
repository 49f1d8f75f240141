using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The result of a PVP fight: won or lost, what it changed (score and honour, or friend points for
/// a friend fight), the opponent, and the message the player leaves (MsgID, changed through the
/// message list). Buttons: 1 change the message, 2 the opponent's team, 3 done.
/// </summary>
public class PVPCalcView : MonoBehaviour
{
    public delegate void onClick(int index);
    public onClick OnClick;

    public MDSQYText result;
    public MDSQYText otherName;
    public MDSQYText getScore;
    public MDSQYText getHonor;
    public MDSQYText msgBox;

    private EPVPCalcMsgType mCalcType;
    public EPVPCalcMsgType calcType { get { return mCalcType; } }

    private int mMsgID;
    public int MsgID { get { return mMsgID; } }

    public static PVPCalcView CreateCalcView(bool win)
    {
        return GalbelixLoadPrefab.GetPrefabClass<PVPCalcView>(win ? "PVPCalcWin" : "PVPCalcLose");
    }

    public void InitView(PVPCalcData data)
    {
        if (data == null)
        {
            return;
        }
        bool revenge = data.type == EPVPBattleType.Revenge;
        if (data.win)
        {
            mCalcType = revenge ? EPVPCalcMsgType.RevengeWin : EPVPCalcMsgType.Win;
        }
        else
        {
            mCalcType = revenge ? EPVPCalcMsgType.RevengeLose : EPVPCalcMsgType.Lose;
        }
        if (result != null)
        {
            result.text = data.win ? "WIN" : "LOSE";
        }
        if (otherName != null && data.info != null)
        {
            otherName.text = data.info.ur_name;
        }
        CalcScore change = data.win ? data.winInfo : data.loseInfo;
        if (change != null)
        {
            if (data.type == EPVPBattleType.Friend)
            {
                SetText(getScore, 16669, change.fValue);
                SetText(getHonor, 16668, 0);
            }
            else
            {
                SetText(getScore, 16667, change.score);
                SetText(getHonor, 16668, change.honor);
            }
        }
        // the first message offered for this outcome is the one sent unless another is chosen
        List<PVPCalcMsgData> msgs = PVPDataManager.GetCalcMsgs(mCalcType);
        SetBoxInfo(msgs.Count > 0 ? msgs[0].id : 0);
    }

    private void SetText(MDSQYText label, int stringID, int value)
    {
        if (label != null)
        {
            label.text = StringsController.GetString(stringID).Replace("#", PVPSystem.FillSign(value));
        }
    }

    /// <summary>
    /// Chooses the message left to the opponent.
    /// </summary>
    public void SetBoxInfo(int msgID)
    {
        mMsgID = msgID;
        if (msgBox != null)
        {
            msgBox.text = PVPDataManager.GetCalcMsg(msgID);
        }
    }

    void OnBtnClick(int index)
    {
        if (OnClick != null)
        {
            OnClick(index);
        }
    }
}
