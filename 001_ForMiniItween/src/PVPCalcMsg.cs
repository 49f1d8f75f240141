using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The list of messages the player can leave the opponent after a PVP battle: those the PVPCalcMsg
/// table offers for the result (PVPDataManager.GetCalcMsgs). ShowView opens it for the result and
/// the message chosen so far; a tap on a message (OnBtnItem with its place in the list) hands its
/// id to OnClickItem and closes the list, as does OnBtnClose without a choice.
/// Made from the "PVPCalcMsg" prefab (GalbelixLoadPrefab) under the result view.
/// </summary>
public class PVPCalcMsg : MonoBehaviour
{
	public delegate void ClickItem(int msgID);

	public ClickItem OnClickItem;

	EPVPCalcMsgType mType;
	int mSelectID;
	List<int> mMsgIDs = new List<int>();
	List<string> mMsgTexts = new List<string>();

	public EPVPCalcMsgType calcType
	{
		get { return mType; }
	}

	public int selectID
	{
		get { return mSelectID; }
	}

	public List<int> msgIDs
	{
		get { return mMsgIDs; }
	}

	public List<string> msgTexts
	{
		get { return mMsgTexts; }
	}

	public void ShowView(EPVPCalcMsgType type, int msgID)
	{
		mType = type;
		mSelectID = msgID;
		mMsgIDs.Clear();
		mMsgTexts.Clear();
		foreach (PVPCalcMsgData msg in PVPDataManager.GetCalcMsgs(type))
		{
			mMsgIDs.Add(msg.id);
			mMsgTexts.Add(msg.txt);
		}
		gameObject.SetActive(true);
	}

	public void OnBtnItem(int index)
	{
		if (index < 0 || index >= mMsgIDs.Count)
		{
			return;
		}
		mSelectID = mMsgIDs[index];
		if (OnClickItem != null)
		{
			OnClickItem(mSelectID);
		}
		Destroy(gameObject);
	}

	void OnBtnClose()
	{
		Destroy(gameObject);
	}
}
