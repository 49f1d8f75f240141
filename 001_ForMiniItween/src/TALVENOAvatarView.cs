using UnityEngine;

/// <summary>
/// One head in the change-avatar list: the head icon (IconId, an achievement id), a lock over it
/// while the head is not yet earned (bLock) and the frame of the chosen head (bSelect). Made from
/// the "TALVENOAvatarView" prefab.
/// </summary>
public class TALVENOAvatarView : TALVENOScrollViewCell
{
	[SerializeField]
	GameObject go_Lock;
	[SerializeField]
	GameObject go_Select;

	int _iconId;
	bool _lock;
	bool _select;

	public int IconId
	{
		get { return _iconId; }
		set { _iconId = value; }
	}

	public bool bLock
	{
		get { return _lock; }
		set
		{
			_lock = value;
			if (go_Lock != null)
			{
				go_Lock.SetActive(value);
			}
		}
	}

	public bool bSelect
	{
		get { return _select; }
		set
		{
			_select = value;
			if (go_Select != null)
			{
				go_Select.SetActive(value);
			}
		}
	}

	public static TALVENOAvatarView CreateAvatarView()
	{
		return TALVENO.YEComponent<TALVENOAvatarView>("TALVENOAvatarView");
	}
}
