using UnityEngine;

/// <summary>
/// The bar above a mail list (friend mail, type 0, or system mail, type 1): how many mails the
/// list holds and how many are unread (updateUI), and the delete button, which puts the list in
/// delete mode (each row gets its delete button) and takes it out again. OnBtnDeleteReset leaves
/// delete mode when the player goes back from the list. One bar (self), on the friend screen.
/// </summary>
public class DeleteInfo : MonoBehaviour
{
	public static DeleteInfo self;

	[SerializeField]
	MDSQYText lab_Count;

	int mType;
	int mTotal;
	int mUnread;
	bool b_DeleteMode;

	public int mailType
	{
		get { return mType; }
	}

	public int totalCount
	{
		get { return mTotal; }
	}

	public int unreadCount
	{
		get { return mUnread; }
	}

	public bool deleteMode
	{
		get { return b_DeleteMode; }
	}

	void Awake()
	{
		self = this;
	}

	void OnDestroy()
	{
		if (self == this)
		{
			self = null;
		}
	}

	public void updateUI(int type)
	{
		mType = type;
		MailController mailController = onApplicationLaunched.mailController;
		mTotal = mailController.getAllMail(type).Count;
		mUnread = mailController.getUnreadMailCount(type);
		if (lab_Count != null)
		{
			UI.SetLabelText(lab_Count, mUnread + "/" + mTotal);
		}
	}

	void OnBtnDelete()
	{
		b_DeleteMode = !b_DeleteMode;
		if (MailView.self == null)
		{
			return;
		}
		if (b_DeleteMode)
		{
			MailView.self.ShowDeleteBtn();
		}
		else
		{
			MailView.self.HideDeleteBtn();
		}
	}

	public void OnBtnDeleteReset()
	{
		if (b_DeleteMode)
		{
			b_DeleteMode = false;
			if (MailView.self != null)
			{
				MailView.self.HideDeleteBtn();
			}
		}
	}
}
