/*
 * Fills one mail row in a scrollable list from a RetrieveMsgList record. The row shows a title, a
 * short preview, the time since the mail was added, a sender head icon, an unread marker and a
 * delete button. MailView calls createItemUI both for new rows and for recycled cached rows, so
 * each call rewrites the visible elements. The row keeps its index so a delete tap can hand it
 * back to MailView.DeleteItem.
 */
using UnityEngine;
using System;

public class MailItemCtrl : TALVENOScrollViewCell {

	[SerializeField]
	private MDSQYText txtTitle;
	[SerializeField]
	private MDSQYText txtContent;
	[SerializeField]
	private MDSQYText txtLeftTime;
	[SerializeField]
	private GameObject Go_Status;
	[SerializeField]
	private GameObject go_HeadView;
	private TALVENOHeadView1 _sc_Head;
	[SerializeField]
	private GameObject Go_BtnDelete;

	private int mIndex = -1;

	/// <summary>
	/// Creates the head view on first use, parented under go_HeadView at its local origin; later
	/// calls reuse it, so a recycled row keeps a single head.
	/// </summary>
	private TALVENOHeadView1 Sc_Head{
		get{
			if (_sc_Head == null) {
				_sc_Head = TALVENOHeadView1.CreateHeadView ();
				_sc_Head.transform.parent = go_HeadView.transform;
				_sc_Head.transform.localPosition = Vector3.zero;
			}
			return _sc_Head;
		}
	}



	public void createItemUI(RetrieveMsgList msg, int index, int type, int showDelete)
	{
		if (msg != null)
		{
			if(!string.IsNullOrEmpty(msg.title)){
				txtTitle.text =msg.title;
			}
			else
			if (type == 1)
            {
                txtTitle.text = StringsController.GetString(67);
            }
            else
            {
				string str = StringsController.GetString(68);
				str = str.Replace("#",msg.send_from);
				txtTitle.text = str;
            }

			if(!string.IsNullOrEmpty(msg.message)){
				// A 25-character message shows its first 18 characters followed by "..."; a
				// message of exactly 18 characters is shown in full.
				if(msg.message.Length > 18){
					txtContent.text = msg.message.Substring(0,18) + "...";
				}else{
					txtContent.text = msg.message;
				}
			}
			else{
				txtContent.text = string.Empty;
			}

			int days = 0;
			int hours = 0;
			int minutes = 0;
			DateTime now = AdjustLocalTime.getServerTimeNow();
			DateTime addTime = DateHelper.UnixTimeStampToDateTime(msg.addtime,false);
			// Only the largest non-zero unit is shown. For example, 1 day 5 hours gives "1 " plus
			// string 53, 3 hours 20 minutes gives "3 " plus string 52, and 45 seconds gives "0 "
			// plus string 51. If addtime is after server time by under an hour, minutes are
			// negative and the final branch is taken.
			TimeSpan elapsed = now - addTime;
			days = elapsed.Days;
			hours = elapsed.Hours;
			minutes = elapsed.Minutes;
			if(days > 0){
				txtLeftTime.text = Convert.ToString(days) + " " + StringsController.GetString(53);
			}
			else if(hours > 0){
				txtLeftTime.text = Convert.ToString(hours) + " " + StringsController.GetString(52);
			}
			else if(minutes >= 0){
				txtLeftTime.text = Convert.ToString(minutes) + " " + StringsController.GetString(51);
			}
			else
			{
				txtLeftTime.text = "0 " + StringsController.GetString(53);
			}
			Sc_Head.vipICON = 0;

            switch (type)
            {
                case 0:
					// A send_icon of zero or less is replaced by 1 and written back into msg, so
					// the record itself changes.
					msg.send_icon = msg.send_icon > 0 ? msg.send_icon : 1;
					Sc_Head.headICON = msg.send_icon;
					Sc_Head.freshHeadViewWithFbID(msg.id3 );
					Sc_Head.headICON = msg.send_icon;
                    break;
                case 1:
					Sc_Head.headICON = 0;
                    break;
            }
			if(msg.read_status == 1)
			{
				Go_Status.SetActiveRecursively(false);
			}
			else
			{
				Go_Status.SetActiveRecursively(true);
			}

			//Delete button
			if(showDelete == 1)
			{
				// With deletes enabled, type 1 rows offer deletion only once read and type 0 rows
				// always do. A showDelete other than 0 or 1, or any other type, leaves the button
				// as the row's previous use left it.
				if(type == 1 && msg.read_status == 1)
					Go_BtnDelete.SetActiveRecursively(true);
				else if(type == 1 && msg.read_status != 1)
					Go_BtnDelete.SetActiveRecursively(false);
				if(type == 0)
					Go_BtnDelete.SetActiveRecursively(true);
			}
			else if(showDelete == 0)
				Go_BtnDelete.SetActiveRecursively(false);

			mIndex = index;
		}
	}

	void OnBtnDelete()
	{
		if(MailView.self != null)
		{
			MailView.self.DeleteItem(mIndex);
		}
	}
}
