using UnityEngine;

/// <summary>
/// One Kakao friend in the invite list: the friend's nickname and the invite button, which tells
/// myGetGiftWithIndex the row it stands in. Made from the "KKAcceptPresentCellView" prefab.
/// </summary>
public class KKAcceptPresentCellView : TALVENOScrollViewCell
{
	public delegate void OnGetGiftWithIndex(int index);

	public event OnGetGiftWithIndex myGetGiftWithIndex;

	[SerializeField]
	MDSQYText lab_Name;

	int currentIndex;
	string currentName = string.Empty;

	public int currentRow
	{
		get { return currentIndex; }
	}

	public string nickname
	{
		get { return currentName; }
	}

	public void FreshUIWithData(kakaoFriend friend, int index)
	{
		currentIndex = index;
		currentName = friend != null && friend.nickname != null ? friend.nickname : string.Empty;
		if (lab_Name != null)
		{
			UI.SetLabelText(lab_Name, currentName);
		}
	}

	void OnBtnInvite()
	{
		if (myGetGiftWithIndex != null)
		{
			myGetGiftWithIndex(currentIndex);
		}
	}

	public static KKAcceptPresentCellView CreateAPCellView()
	{
		return TALVENO.YEComponent<KKAcceptPresentCellView>("KKAcceptPresentCellView");
	}
}
